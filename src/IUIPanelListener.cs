/// <summary>
/// 子界面事件监听
/// </summary>
public interface IUIPanelListener
{
    void OnPanelCreate();

    void OnPanelDisplay();

    /// <summary>
    /// Overload for a panel shown with data.
    /// </summary>
    void OnPanelDisplay(object data);

    void OnPanelRefersh();

    void OnPanelShut();
}

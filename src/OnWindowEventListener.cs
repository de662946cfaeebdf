/// <summary>
/// 窗口事件监听
/// </summary>
public interface OnWindowEventListener
{
    void OnCreateEvent();

    /// <summary>
    /// Enable and disable pair with the window being shown and hidden.
    /// </summary>
    void OnWindowEanbleEvent();

    void OnWindowDisableEvent();

    void OnRefershEvent();
}

/// <summary>
/// 子界面创建时显示或关闭；窗口再次显示时重新显示DefaultDisplay的子界面
/// </summary>
public enum PanelDisplayType
{
    DefaultDisplay,
    DefaultShut
}

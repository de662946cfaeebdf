/// <summary>
/// 窗口创建时的摆放样式
/// </summary>
public enum WindowType
{
    DefaultDisplay,
    DefaultBlank,
    DisplayTop
}

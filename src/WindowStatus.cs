/// <summary>
/// 窗口状态：一个窗口从关闭开始，Display后为显示（默认隐藏的窗口在预制体里关掉Canvas）
/// </summary>
public enum WindowStatus
{
    Close,
    Display
}

/// <summary>
/// 子界面状态：从关闭开始；Shut与Close同为关闭
/// </summary>
public enum PanelStatus
{
    Close,
    Show,
    Shut = Close
}

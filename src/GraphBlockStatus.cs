/// <summary>
/// 编辑器块的状态：Fixed 已放进脚本，Drag 正在拖动，Preview 半透明的预览，Prepare 拖动中且已放好预览
/// </summary>
public enum GraphBlockStatus
{
    Fixed,
    Drag,
    Preview,
    /// <summary>
    /// Set on enter, back to Drag on exit.
    /// </summary>
    Prepare
}

/// <summary>
/// 按钮触发方式：DRAG为按住滑入也触发
/// </summary>
public enum TriggerType
{
    DRAG
}

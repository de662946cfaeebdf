/// <summary>
/// 接收器按同一频道触发器的状态决定开关的规则
/// </summary>
public enum ReceiveStatus
{
    /// <summary>
    /// Each rule comes in an active and an unactive form.
    /// </summary>
    SingleActive,
    AllActive,
    SingleUnactive,
    AllUnactive,
    AnyActive,
    AnyUnactive
}

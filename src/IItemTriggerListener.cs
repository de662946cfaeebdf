/// <summary>
/// 触发器：按频道TriggerID向接收器广播开关状态
/// </summary>
public interface IItemTriggerListener
{
    int TriggerID { get; }

    bool Status { get; }
}

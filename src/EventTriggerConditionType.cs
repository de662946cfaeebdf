/// <summary>
/// 事件的触发条件
/// </summary>
public enum EventTriggerConditionType
{
}

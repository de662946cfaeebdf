/// <summary>
/// 节点类型，按名字保存在NodeData.nodeType
/// </summary>
public enum EventUnitType
{
    /// <summary>
    /// Root is the first member, so a default EventUnitType value is Root.
    /// </summary>
    Root,
    Paket,
    Condition,
    Cycle,
    BreakCycle,
    Option,
    ShowContext,
    SwitchOperation,
    VariableInput,
    VariableOperation,
    Wait
}

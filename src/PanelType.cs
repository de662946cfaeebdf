/// <summary>
/// 子界面的后退栈规则
/// </summary>
public enum PanelType
{
    Default,
    SingleTop,
    SingleBack,
    Base
}

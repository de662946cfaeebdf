/// <summary>
/// 变量比较操作，按名字保存
/// </summary>
public enum VariableCompareOperation
{
    /// <summary>
    /// Stored by name: members may be reordered, never renamed.
    /// </summary>
    Equal,
    Greater,
    Less,
    GreaterOrEqual,
    LessOrEqual,
    Unequal
}

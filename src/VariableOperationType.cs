/// <summary>
/// 变量运算，按整数保存：顺序不能改
/// </summary>
public enum VariableOperationType
{
    /// <summary>
    /// Stored as int: SetValue is 0, Modulo 5; append only.
    /// </summary>
    SetValue,
    Addition,
    Substraction,
    Multiplication,
    Division,
    Modulo
}

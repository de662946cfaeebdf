/// <summary>
/// 默认中文文本表（Resources/Table/defaultCNTable）的一行
/// </summary>
public class defaultCNTable : TextInfo
{
}

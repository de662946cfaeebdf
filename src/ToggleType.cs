/// <summary>
/// 选择框组的选择方式
/// </summary>
public enum ToggleType
{
    Multiterm,
    Radio,
    CheckBox
}

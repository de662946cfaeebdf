/// <summary>
/// UI显示类型
/// </summary>
public enum DisplayMode
{
}

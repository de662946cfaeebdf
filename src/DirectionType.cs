/// <summary>
/// 扩展按钮的方向
/// </summary>
public enum DirectionType
{
    Up,
    Down,
    Left,
    Right
}

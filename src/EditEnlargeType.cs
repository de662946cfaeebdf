/// <summary>
/// 网格扩展方式：Restrict每个方向最多screenSclae屏，Free总共最多screenSclae*screenSclae屏
/// </summary>
public enum EditEnlargeType
{
    Restrict,
    Free
}

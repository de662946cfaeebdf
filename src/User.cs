/// <summary>
/// 用户
/// </summary>
public class User
{
}

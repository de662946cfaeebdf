/// <summary>
/// 玩家关卡
/// </summary>
public class UserLevel
{
    public string levelName;
    public string levelUser;
    public string levelURL;
}

/// <summary>
/// 玩家关卡
/// </summary>
public class UserLevel
{
    public string levelName;
    public string levelUser;
    public string levelURL;
    public XUserLevelVo levelVo;//列表中的关卡，开始时记为所玩的关卡
}

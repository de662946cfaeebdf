/// <summary>
/// 已上传关卡
/// </summary>
public class UserLevelVo
{
    public int levelId;
    public string levelName;
}

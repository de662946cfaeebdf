/// <summary>
/// 排行榜上的一行：设计者或关卡（字段顺序即服务器回包顺序）
/// </summary>
public class UserPriseVO
{
    public int userId;
    public string userNikename;
    public string gameName;//关卡名
    public string gamePraise;//点赞数
    public string gameTread;//差评数
    public int levelNum;//关卡数
}

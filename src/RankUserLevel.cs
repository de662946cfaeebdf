/// <summary>
/// 排行榜上某玩家的关卡（字段顺序即服务器回包顺序）
/// </summary>
public class RankUserLevel
{
    public string gameName;
    public int praiseNum;//点赞数
    public int treatNum;//差评数
    public string url;//关卡文件地址
}

/// <summary>
/// 关卡动态：关注的玩家发布的关卡，也用于个人主页的关卡和收藏（字段顺序即服务器回包顺序）
/// </summary>
public class LevelDynamicsVo
{
    public int isIndex;//动态id：评论据此读写
    public int lid;//关卡id
    public string headid;//作者头像序号
    public string name;//作者
    public string levelName;
    public string levelurl;
    public int jackpot;
    public int playedcount;
    public int praise;
    public int textNum;//评论数
    public string createTime;
}

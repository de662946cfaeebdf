/// <summary>
/// 玩家：关注列表和排行榜的一行（字段顺序即服务器回包顺序）
/// </summary>
public class GameUserVo
{
    /// <summary>
    /// Reordering or adding fields changes how replies are read.
    /// </summary>
    public int id;
    public string name;
    public string heard;//头像序号
    public int num;//排行数值：金币数、设计关卡数或游玩次数
}

/// <summary>
/// 关注的玩家（字段顺序即服务器回包顺序）
/// </summary>
public class XPlayerVo
{
    public int uid;
    public string head;
    public string username;
}

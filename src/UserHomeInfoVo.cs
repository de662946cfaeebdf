/// <summary>
/// 玩家主页（字段顺序即服务器回包顺序）
/// </summary>
public class UserHomeInfoVo
{
    /// <summary>
    /// Values fill in declaration order, so reordering fields shifts every later value.
    /// </summary>
    public int userId;
    public string name;
    public string headid;//头像序号
    public int fansNum;
    public int followNum;
    public int designNum;
    public int levelpassNum;
    public int isDynamics;//0：已关注
}

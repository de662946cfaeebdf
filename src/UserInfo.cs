/// <summary>
/// 账号登录的用户信息（字段顺序即服务器回包顺序）
/// </summary>
public class UserInfo
{
    public int id;
    public string username;
    public string heard;//头像序号
    public int gold;
    public int officialNum;//已通过的官方关卡数
}

/// <summary>
/// 玩家的成就进度（字段顺序即服务器回包顺序）
/// </summary>
public class NetAchevement
{
    public int achId;
    public int plan;//进度
    public int state;//1：已领取
}

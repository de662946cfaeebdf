/// <summary>
/// 邮件附带的奖励物品
/// </summary>
public class EmailReward
{
    public int iconId;//物品id
    public int num;

    public EmailReward(int iconId, int num)
    {
        this.iconId = iconId;
        this.num = num;
    }

    public EmailReward()//读回包时用
    {
    }
}

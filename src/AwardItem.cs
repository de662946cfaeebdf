/// <summary>
/// 领到的奖励：物品id和数量
/// </summary>
public class AwardItem
{
    public int id;
    public int number;
}

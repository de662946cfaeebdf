/// <summary>
/// 排行榜
/// </summary>
public class RankList
{
}

/// <summary>
/// 游戏中心：从排行榜试玩的关卡（RankUserLevel随UIMainRankWindow加入）
/// </summary>
public partial class GameCenter
{
    public RankUserLevel testGameRank;
}

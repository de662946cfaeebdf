/// <summary>
/// 游戏中心：正在编辑或游玩的网络关卡（XUserLevelVo、XLevelDetailsVo在XUIPanelUserInfomation.cs中）
/// </summary>
public partial class GameCenter
{
    public XUserLevelVo currentNetlevelItem;
    public XUserLevelVo userLevelVo;
    public XLevelDetailsVo xLevelDetailsVo;

    public void PutPalyerLevel(XUserLevelVo level)
    {
        userLevelVo = level;
    }

    /// <summary>
    /// 从关卡详情进入的关卡：没有userLevelVo，结算时用关卡详情的ID
    /// </summary>
    public void PutPalyerLevelID(XLevelDetailsVo levelDetails)
    {
        xLevelDetailsVo = levelDetails;
        userLevelVo = null;
    }
}

/// <summary>
/// 玩家信息（字段顺序即服务器回包顺序）
/// </summary>
public class XUserInfoData
{
    public int id;
    public string head;//头像序号[,头像框]
    public string username;
    public string playSynopais;//简介
    public int chanllageGrade;//挑战评级
    public int uploadGrade;//创作评级
    public int subscribeNum;//关注数
    public int fanNum;//粉丝数
    public int praiseNum;//获赞数
    public int chanllangeNUm;//挑战次数
    public int levelPassed;//通关次数
    public int uploadNum;//上传关卡数
    public int isSub;//是否已关注
    public int money_one;//金币
    public int officialNum;//已通过的官方关卡数
}

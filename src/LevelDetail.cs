using System.Collections.Generic;

/// <summary>
/// 已上传关卡的详情（字段顺序即服务器回包顺序）
/// </summary>
public class LevelDetail
{
    public int praise;
    public int tread;
    public int jackpot;
    public int playLevelNum;//游玩次数
    public int state;//0：等待结算 1：可领取 2：已领取
    public List<CommentDyLVo> list = new List<CommentDyLVo>();//评论
}

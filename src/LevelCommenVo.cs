using System.Collections.Generic;

/// <summary>
/// 关卡的评论和评价（字段顺序即服务器回包顺序）
/// </summary>
public class LevelCommenVo
{
    public int state;//0：未评论未评价 1：已评价 2：已评论 3：都已做过
    public int praise;
    public int tread;
    public List<CommentDyLVo> comments = new List<CommentDyLVo>();
}

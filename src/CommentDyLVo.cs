/// <summary>
/// 一条评论（字段顺序即服务器回包顺序）
/// </summary>
public class CommentDyLVo
{
    public string avatar;//头像序号
    public string name;
    public string createTime;
    public string commentText;
}

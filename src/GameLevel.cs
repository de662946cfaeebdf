namespace HEngine
{
    /// <summary>
    /// 我上传的关卡（服务器回包）
    /// </summary>
    public class GameLevel
    {
    }
}

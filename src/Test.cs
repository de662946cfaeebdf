namespace HotFix_Project
{
    /// <summary>
    /// 动态页的好友数据（热更工程里的类，还没有字段）
    /// </summary>
    public class Test
    {
    }
}

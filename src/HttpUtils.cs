/// <summary>
/// 网络数据工具
/// </summary>
public static class HttpUtils
{
    /// <summary>
    /// 把回包字节按字段顺序解析进对象
    /// </summary>
    public static void PacketBytes2Object(byte[] bytes, object obj)
    {
        MessageData.CreateMessage(bytes).Pakcet2Object(obj);
    }
}

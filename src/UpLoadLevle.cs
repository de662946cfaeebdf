/*
 * Request body for uploading a level: name, id, uploader, jackpot and map bytes.
 */
using System.Collections.Generic;

/// <summary>
/// 上传关卡的请求体（字段顺序即发给服务器的顺序）
/// </summary>
public class UpLoadLevle
{
    public string LName;
    public string LUUID;
    public int uid;
    public string UserName;
    public int jackpot;//奖池，上传时从金币扣除
    public List<byte> mapbytes = new List<byte>();
}

/*
 * Loads every text asset under the Resources "Message" folder the first time the class is used,
 * parses each one into a layout and stores it under its message name. A lookup of a name that was
 * not loaded returns null. Calling Init again keeps the layout first stored for a name.
 */
using UnityEngine;

public class MessageLoader
{


    static DataBuffer dataBuffer;

    static MessageLoader()
    {
        dataBuffer = new DataBuffer();
        Init();
    }

    /// <summary>
    /// 加载数据并解析
    /// </summary>
    public static void Init()
    {

        //读取Resource目录下的所有Message文件
        TextAsset[] strs = Resources.LoadAll<TextAsset>("Message");
        foreach (TextAsset asset in strs)
        {
            MessageCacheType messageType = MessageParser.ParseSingleContent(asset.text);
            dataBuffer.PutMessageStruct(messageType.messageName, messageType);

        }


    }

    /// <summary>
    /// 获取信息体
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static MessageCacheType GetMessgeStruct(string name)
    {
        return dataBuffer.GetMessageStruct(name);
    }
}

/*
 * Stores message layouts by message name in a public dictionary. The first layout put under a name
 * is kept and later puts under that name are ignored. A lookup of an unknown name returns null
 * rather than throwing, and a separate check reports whether a name is present.
 */
using System.Collections.Generic;

public class DataBuffer
{

    public Dictionary<string, MessageCacheType> mBuffer = new Dictionary<string, MessageCacheType>();

    /// <summary>
    /// 放入信息数据
    /// </summary>
    /// <param name="key"></param>
    /// <param name="mStruct"></param>
    public void PutMessageStruct(string key, MessageCacheType mStruct)
    {
        if (!mBuffer.ContainsKey(key))
        {
            mBuffer.Add(key, mStruct);
        }
    }

    /// <summary>
    /// 获取信息体
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public MessageCacheType GetMessageStruct(string key)
    {
        MessageCacheType mStruct = null;
        if (mBuffer.ContainsKey(key))
        {
            mStruct = mBuffer[key];
        }
        return mStruct;
    }

    public bool HasMessageStruct(string name)
    {
        return mBuffer.ContainsKey(name);
    }
}

/*
 * Abstract base for message structures whose fields are read and written by name. Each typed Get
 * and Put pair is left to subclasses, which keep values in the shared datas dictionary. The base
 * holds only that state and messageType, and declares accessors for scalars, strings, lists and
 * nested MessageStruct fields.
 */
using System.Collections.Generic;

/// <summary>
/// 消息结构体基类：按名字存取字段值，字段的类型由messageType（消息体定义）约束
/// </summary>
public abstract class AMessageStruct
{
    //消息体定义（字段名 -> 类型）
    public MessageCacheType messageType;

    //字段值（字段名 -> 值）
    protected Dictionary<string, object> datas = new Dictionary<string, object>();

    public AMessageStruct()
    {
    }

    public abstract bool GetBool(string name);

    public abstract byte GetByte(string name);

    public abstract float GetFloat(string name);

    public abstract int GetInt(string name);

    /// <summary>
    /// Short fields are typed as ushort, so they hold unsigned values from 0 to 65535.
    /// </summary>
    public abstract ushort GetShort(string name);

    public abstract string GetString(string name);

    public abstract List<T> GetList<T>(string name);

    public abstract object GetList(string name);

    public abstract MessageStruct GetMessageStruce(string name);

    public abstract void PutBool(string name, bool value);

    public abstract void PutByte(string name, byte value);

    public abstract void PutFloat(string name, float value);

    public abstract void PutInt(string name, int value);

    public abstract void PutShort(string name, ushort value);

    public abstract void PutString(string name, string value);

    public abstract void PutList<T>(string name, List<T> value);

    public abstract void PutMessageStruct(string name, MessageStruct mb);
}

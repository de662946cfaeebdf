/*
 * Holds the field values of one message, keyed by parameter name and checked against its
 * MessageCacheType layout. Every typed Get and Put first checks that the parameter exists and that
 * its declared type name matches, and throws MessageParserException otherwise. Nested structs and
 * arrays are checked for existence only. The values sit in the inherited datas map, which
 * MessageBundle reads when encoding and fills when decoding.
 */
using System.Collections;
using System.Collections.Generic;
using XLua;
[CSharpCallLua]
public class MessageStruct : AMessageStruct
{

    public MessageStruct(MessageCacheType type) : base()
    {
        this.messageType = type;
    }

    /// <summary>
    /// Existence is checked first, so a missing name reports that the parameter does not exist
    /// rather than failing in the type lookup.
    /// </summary>
    private void CheckParameterType(string type, string name)
    {
        CheckParameterExist(name);
        if (!this.messageType.HasType(name, type))
        {
            throw new MessageParserException("参数类型不一致，" + type);
        }
    }
    private void CheckParameterExist(string name)
    {
        if (!this.messageType.HasParameter(name))
        {
            throw new MessageParserException("参数不存在，" + name);
        }

    }
    public override bool GetBool(string name)
    {
        CheckParameterType("bool", name);
        // A parameter that is declared but was never put fails in the datas lookup.
        return (bool)datas[name];
    }

    public override byte GetByte(string name)
    {
        CheckParameterType("byte", name);
        return (byte)datas[name];
    }

    public override float GetFloat(string name)
    {
        CheckParameterType("float", name);
        return (float)datas[name];
    }

    public override int GetInt(string name)
    {
        CheckParameterType("int", name);
        return (int)datas[name];
    }

    /// <summary>
    /// Copies the stored items into a new List&lt;T&gt;; each item is cast to T, so the wrong T
    /// throws InvalidCastException.
    /// </summary>
    public override List<T> GetList<T>(string name)
    {
        CheckParameterType("List", name);
        System.Collections.IEnumerable v = datas[name] as System.Collections.IEnumerable;

        List<T> list = new List<T>();
        foreach (T item in v){
            list.Add(item);
        }
        return list;
    }

    public override ushort GetShort(string name)
    {
        CheckParameterType("short", name);
        // Short values are stored as ushort, so they are unboxed as ushort.
        return (ushort)datas[name];
    }

    public override string GetString(string name)
    {
        CheckParameterType("string", name);
        return (string)datas[name];
    }

    /// <summary>
    /// A Put replaces a value already present and adds it otherwise.
    /// </summary>
    public override void PutBool(string name, bool value)
    {
        CheckParameterType("bool", name);
        if (datas.ContainsKey(name))
        {
            datas[name] = value;
        }
        else
        {
            datas.Add(name, value);
        }
    }

    public override void PutByte(string name, byte value)
    {
        CheckParameterType("byte", name);
        if (datas.ContainsKey(name))
        {
            datas[name] = value;
        }
        else
        {
            datas.Add(name, value);
        }
    }

    public override void PutFloat(string name, float value)
    {
        CheckParameterType("float", name);
        if (datas.ContainsKey(name))
        {
            datas[name] = value;
        }
        else
        {
            datas.Add(name, value);
        }
    }

    public override void PutInt(string name, int value)
    {
        CheckParameterType("int", name);
        if (datas.ContainsKey(name))
        {
            datas[name] = value;
        }
        else
        {
            datas.Add(name, value);
        }
    }

    public override void PutList<T>(string name, List<T> value)
    {
        CheckParameterType("List", name);
        if (datas.ContainsKey(name))
        {
            datas[name] = value;
        }
        else
        {
            datas.Add(name, value);
        }
    }

    public override void PutShort(string name, ushort value)
    {
        CheckParameterType("short", name);
        if (datas.ContainsKey(name))
        {
            datas[name] = value;
        }
        else
        {
            datas.Add(name, value);
        }
    }

    public override void PutString(string name, string value)
    {
        CheckParameterType("string", name);
        if (datas.ContainsKey(name))
        {
            datas[name] = value;
        }
        else
        {
            datas.Add(name, value);
        }
    }

    /// <summary>
    /// Returns the stored object as is, such as the MessageArray that decoding stores.
    /// </summary>
    public override object GetList(string name)
    {
        CheckParameterType("List", name);
        return datas[name];
    }

    /// <summary>
    /// Unlike the typed puts, this adds without checking for a value already present under the
    /// name.
    /// </summary>
    public override void PutMessageStruct(string name, MessageStruct mb)
    {
        CheckParameterExist(name);

        datas.Add(name, mb);

    }

    public override MessageStruct GetMessageStruce(string name)
    {
        CheckParameterExist(name);

        return (MessageStruct)datas[name];
    }

    /// <summary>
    /// MessageBundle reads list fields back through GetMessageArray, so a list field that is to be
    /// encoded must be stored here as a MessageArray, not through PutList.
    /// </summary>
    public void PutMessageArray(string name, MessageArray array)
    {
        CheckParameterExist(name);
        datas.Add(name, array);
    }

    public MessageArray GetMessageArray(string name)
    {
        CheckParameterExist(name);
        return (MessageArray)datas[name];
    }

    /// <summary>
    /// An unknown message name gives a struct whose layout is null.
    /// </summary>
    public static MessageStruct CreateMessageStruct(string messgaName)
    {
        return new MessageStruct(MessageLoader.GetMessgeStruct(messgaName));
    }
}

/*
 * A list that limits itself to one element type, used to hold the values of a message's List
 * field. The typed Add and Get methods compare a type name string with generics, which the first
 * Add fills in while the list is empty; a later name that differs throws MessageParserException.
 * Structs and nested arrays are checked differently, by comparing their runtime type with the
 * first element's. The indexer, Insert, Remove and the other collection members pass straight to
 * the inner list without any type check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XLua;
[CSharpCallLua]
public class MessageArray
{
    /// <summary>
    /// Element type name, such as "int" or a message name; MessageBundle reads it to choose how
    /// each element is written.
    /// </summary>
    public string generics;

    List<object> array = new List<object>();

    private MessageArray()
    {

    }
    private MessageArray(string generics)
    {
        this.generics = generics;
    }

    public static MessageArray CreateMessageArray(string generics)
    {
        return new MessageArray(generics);
    }
    public static MessageArray CreateMessageArray()
    {
        return new MessageArray();
    }
    public int Count { get { return array.Count; } }

    public object this[int index]
    {
        get { return array[index]; }
        set
        {
            array[index] = value;
        }
    }

    /// <summary>
    /// Only the first element's runtime type is compared, so an empty list accepts a value of any
    /// type.
    /// </summary>
    void CheckValteType(object value)
    {
        if (array.Count > 0)
        {
            if (array[0].GetType() != value.GetType())
            {
                throw new MessageParserException("无法添加" + value.GetType() + "类型数据，Araay添加类型已限定为" + array[0].GetType());
            }
        }
    }

    /// <summary>
    /// Example: on an empty list AddInt sets generics to "int"; a following AddFloat then compares
    /// "float" with "int" and throws.
    /// </summary>
    void CheckGenerics(string type)
    {
        if (array.Count < 1)
        {
            generics = type;
        }
        if (type != generics)
        {
            throw new MessageParserException("无法添加" + type + "类型数据，Araay添加类型已限定为" + generics);
        }
    }

    public void AddMessageArray(MessageArray value)
    {


        CheckValteType(value);
        array.Add(value);
    }
    /// <summary>
    /// The first struct added names the element type after its message name, which MessageBundle
    /// later uses to encode each element as that struct.
    /// </summary>
    public void AddMessageStruct(MessageStruct value)
    {
        if (array.Count < 1)
        {
            generics = value.messageType.messageName;
        }
        CheckValteType(value);
        array.Add(value);
    }

    public MessageArray GetMessageArray(int index)
    {
        return (MessageArray)array[index];
    }

    public MessageStruct GetMessageStruct(int index)
    {
        return (MessageStruct)array[index];
    }

    public void AddInt(int value)
    {
        CheckGenerics("int");
        array.Add(value);
    }
    public void AddFloat(float value)
    {
        CheckGenerics("float");
        array.Add(value);
    }
    public void AddBool(bool value)
    {
        CheckGenerics("bool");
        array.Add(value);
    }
    public void AddByte(byte value)
    {
        CheckGenerics("byte");
        array.Add(value);
    }
    public void AddString(string value)
    {
        CheckGenerics("string");
        array.Add(value);
    }
    /// <summary>
    /// The value is stored boxed as ushort under the name "short", matching the two-byte unsigned
    /// value MessageData reads.
    /// </summary>
    public void AddShort(ushort value)
    {
        CheckGenerics("short");
        array.Add(value);
    }

    public int GetInt(int index)
    {
        CheckGenerics("int");
       return  (int)array[index];
    }
    public float GetFloat(int index)
    {
        CheckGenerics("float");
        return (float)array[index] ;
    }
    public bool GetBool(int index)
    {
        CheckGenerics("bool");
        return (bool)array[index] ;
    }
    public byte GetByte(int index)
    {
        CheckGenerics("byte");
        return (byte)array[index] ;
    }
    public string GetString(int index)
    {
        CheckGenerics("string");
        return (string)array[index] ;
    }
    public short GetShort(int index)
    {
        CheckGenerics("short");
        // The element is boxed as ushort, so it must be unboxed as ushort before narrowing; values
        // above 32767 come back negative, for example 40000 becomes -25536.
        return (short)(ushort)array[index];
    }


    public void Clear()
    {
        array.Clear();
    }
    public bool Contains(object value)
    {
        return array.Contains(value);
    }
    public void CopyTo(System.Array array, int index)
    {
        ((ICollection)this.array).CopyTo(array, index);
    }
    public IEnumerator GetEnumerator()
    {
        return array.GetEnumerator();
    }
    public int IndexOf(object value)
    {
        return array.IndexOf(value);
    }
    /// <summary>
    /// Like the indexer setter, Insert skips the type checks, so it can put a value whose type
    /// differs from generics.
    /// </summary>
    public void Insert(int index, object value)
    {
        array.Insert(index, value);
    }
    public void Remove(object value)
    {
        array.Remove(value);
    }
    public void RemoveAt(int index)
    {
        array.RemoveAt(index);
    }
}

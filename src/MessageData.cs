/*
 * A growable byte buffer with one cursor, used both to write and to read binary messages with
 * multi-byte values in big-endian order. Writes add bytes at the cursor and grow the array in
 * 1024-byte steps; reads take bytes from the cursor, so reading back what was just written needs
 * InitCursor first. On top of the primitive encodings sit reflection methods that write or read an
 * object's public fields in the order GetFields returns them, recursing into List fields and
 * nested objects. ToDataBytes copies out the part of the buffer that has been used.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class MessageData
{

    /// <summary>
    /// Both the starting capacity and the amount each enlargement adds.
    /// </summary>
    const int Factor = 1024;

    /// <summary>
    /// Cursor shared by all reads and writes; it also marks how many bytes have been written.
    /// </summary>
    int index;
    /// <summary>
    /// Length of the array a received message was built from; ToDataBytes uses it to tell such a
    /// buffer apart from a fresh one.
    /// </summary>
    int size;

    protected byte[] data = new byte[Factor]; 

    public MessageData() : base()
    {
        Init();
    }

    /// <summary>
    /// The given array is stored by reference, so writing through this object changes the caller's
    /// array until the buffer grows.
    /// </summary>
    public MessageData(byte[] data) : base()
    {
        this.data = data;
        this.size = data.Length;
    }

    public static MessageData CreateMessage(byte[] data)
    {
        return new MessageData(data);
    }

    void Init()
    {

    }

    /// <summary>
    /// Builds a new buffer over the bytes used so far; its cursor starts at 0, so it reads from the
    /// beginning.
    /// </summary>
    public MessageData ToInit()
    {
        return new MessageData(this.ToDataBytes());
    }

    public void InitCursor()
    {
        this.index = 0;
    }

    /// <summary>
    /// Example: a full 1024-byte array is copied into a new 2048-byte array and replaces the old
    /// one.
    /// </summary>
    void EnlargeData()
    {
        byte[] temp = new byte[data.Length+Factor];
        Array.Copy(data, 0, temp, 0, data.Length);
        data = temp;
    }

    /// <summary>
    /// The array grows only when the cursor reaches its end, and each growth adds 1024 bytes, so
    /// one enlargement is always enough for one byte.
    /// </summary>
    protected void AddByte(byte b)
    {

        if (index >= data.Length)
        {
            EnlargeData();
        }
        data[index] = b;
        index++;
    }

    void AddBytes(byte[] b)
    {
        for (int i = 0; i < b.Length; i++)
        {
            AddByte(b[i]);
        }
    }

    byte[] GetBytes(int len)
    {
        byte[] b = new byte[len];
        for (int i = 0; i < len; i++)
        {
            b[i] = GetByte();
        }
        return b;
    }

    /// <summary>
    /// Reading past the end of the array throws IndexOutOfRangeException.
    /// </summary>
    public byte GetByte()
    {
        byte b = data[index];
        index++;
        return b;
    }

    /// <summary>
    /// Byte 0 is overwritten whatever the cursor is, and the cursor does not move.
    /// </summary>
    public void SetOperationCode(byte code)
    {
        data[0] = code;
    }

    public byte GetOperationCode()
    {
        return data[0];
    }

    public byte GetBerryOpreation()
    {
        return data[1];
    }

    /// <summary>
    /// Example: 258 is written as 00 00 01 02.
    /// </summary>
    public void AddInt(int value)
    {
        byte[] b = Int2Bytes(value, 4);
        AddBytes(b);
    }

    public int GetInt()
    {
        return Bytes2Int(GetBytes(4), 0, 4);
    }

    public void AddShort(ushort value)
    {
        byte[] b = Int2Bytes(value, 2);
        AddBytes(b);
    }

    /// <summary>
    /// The result is unsigned, from 0 to 65535.
    /// </summary>
    public ushort GetShort()
    {
        byte[] b = GetBytes(2);
        return (ushort)Bytes2Int(b, 0, b.Length);
    }

    /// <summary>
    /// A null string is written as an empty one. The two-byte prefix is the UTF-8 byte count, not
    /// the character count; for example "é" encodes as two bytes, so the prefix is 00 02.
    /// </summary>
    public void AddString(string value)
    {
        byte[] b = System.Text.Encoding.UTF8.GetBytes(value ?? "");

        ushort len = (ushort)clamp(b.Length, 0, 65535);
        AddShort(len);
        AddBytes(b);
    }

    public string GetString()
    {
        int len = GetShort();
        byte[] b = GetBytes(len);
        return System.Text.Encoding.UTF8.GetString(b);
    }

    /// <summary>
    /// The raw IEEE 754 bits are written as a big-endian int, four bytes in all.
    /// </summary>
    public void AddFloat(float value)
    {
        byte[] b = Float2Bytes(value);
        AddBytes(b);
    }

    public float GetFloat()
    {
        return Bytes2Float(GetBytes(4), 0);
    }



    public void addBoolean(bool value)
    {
        byte b = Boolean2Byte(value);
        AddByte(b);
    }

    /// <summary>
    /// Only a byte equal to 1 reads as true; every other value reads as false.
    /// </summary>
    public bool getBoolean()
    {
        return Byte2Boolean(GetByte());
    }

  

    /// <summary>
    /// With the cursor at 0 and a nonzero size, which is a buffer built from received bytes and not
    /// yet read or written, the whole array is returned. Otherwise only the bytes before the cursor
    /// are returned, for example 6 bytes after writing an int and a short into a fresh buffer.
    /// </summary>
    public virtual byte[] ToDataBytes()
    {
        if(index==0&&size!=0)
            size = data.Length;
        else
            size = index;
        byte[] bytes = new byte[size];
        for (int i = 0; i < size; i++)
        {
            bytes[i] = data[i];
        }
        
        return bytes;
    }



    /// <summary>
    /// Fills the object's public non-const fields from the stream in GetFields order, so the writer
    /// must have used AddBean with the same type.
    /// </summary>
    public void Packet2Bean(object bean)
    {
        System.Reflection.FieldInfo[] flieds = bean.GetType().GetFields();
        for (int i = 0; i < flieds.Length; i++)
        {
            if (!flieds[i].IsLiteral)
            {
                Type filedType = flieds[i].FieldType;

                if (filedType == typeof(int))
                {

                    flieds[i].SetValue(bean, GetInt());

                }
                else if (filedType == typeof(string))
                {
                    string str = GetString();
                    flieds[i].SetValue(bean, str);
                }
                else if (filedType == typeof(float))
                {
                    float value = GetFloat();
                    flieds[i].SetValue(bean, value);
                }
                else if (filedType == typeof(bool))
                {
                    flieds[i].SetValue(bean, getBoolean());
                }
                else if (filedType == typeof(byte))
                {
                    byte value = GetByte();
                    flieds[i].SetValue(bean, value);
                }
                else if (filedType.IsGenericType && filedType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    // A List field is replaced by a new list filled by Pakcet2Object, which reads
                    // a four-byte count first.
                    object obj = Activator.CreateInstance(filedType);
                    Pakcet2Object(obj);
                    flieds[i].SetValue(bean, obj);
                }
                else
                {
                    // Any other field type is created through its parameterless constructor and
                    // filled field by field, recursively.
                    object obj = Activator.CreateInstance(filedType);
                    Packet2Bean(obj);
                    flieds[i].SetValue(bean, obj);
                }

            }
        }
    }

    /// <summary>
    /// Reads in the same way as Packet2Bean and returns the same object once it is filled.
    /// </summary>
    public object Packet2BeanRef(object bean)
    {
        System.Reflection.FieldInfo[] flieds = bean.GetType().GetFields();
        for (int i = 0; i < flieds.Length; i++)
        {
            if (!flieds[i].IsLiteral)
            {
                Type filedType = flieds[i].FieldType;

                if (filedType == typeof(int))
                {

                    flieds[i].SetValue(bean, GetInt());

                }
                else if (filedType == typeof(string))
                {
                    string str = GetString();
                    flieds[i].SetValue(bean, str);
                   
                }
                else if (filedType == typeof(float))
                {
                    float value = GetFloat();
                    Debug.Log(value);
                    flieds[i].SetValue(bean, value);
                }
                else if (filedType == typeof(bool))
                {
                    flieds[i].SetValue(bean, getBoolean());
                }
                else if (filedType == typeof(byte))
                {
                    byte value = GetByte();
                    flieds[i].SetValue(bean, value);
                }
                else if (filedType.IsGenericType && filedType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    object obj = Activator.CreateInstance(filedType);
                    Pakcet2Object(obj);
                    flieds[i].SetValue(bean, obj);
                }
                else
                {
                    object obj = Activator.CreateInstance(filedType);
                    Packet2Bean(obj);
                    flieds[i].SetValue(bean, obj);
                }

            }
        }
        return bean;
    }

    /// <summary>
    /// A null bean writes nothing. A null List or nested field is written as a freshly created
    /// default instance, so the reader sees an empty list or an object with default fields.
    /// </summary>
    public void AddBean(object bean)
    {

        if (bean == null)
            return;
        System.Reflection.FieldInfo[] flieds = bean.GetType().GetFields();
        for (int i = 0; i < flieds.Length; i++)
        {
            if (!flieds[i].IsLiteral)
            {
                object value = flieds[i].GetValue(bean);
                Type fieldType = flieds[i].FieldType;

               

                if (fieldType == typeof(int))
                {
                    AddInt((int)value);
                }
                else if (fieldType == typeof(string))
                {
                    AddString((string)value);
                }
                else if (fieldType == typeof(float))
                {
                    AddFloat((float)value);
                }
                else if (fieldType == typeof(bool))
                {
                    addBoolean((bool)value);
                }
                else if (fieldType == typeof(byte))
                {
                    AddByte((byte)value);
                    Debug.Log("add byte :" + (byte)value);
                }
                else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    AddObject(value ?? Activator.CreateInstance(fieldType));
                }
                else
                {
                    AddBean(value ?? Activator.CreateInstance(fieldType));
                }
            }
        }
    }



    /// <summary>
    /// Reads a two-byte element count, unlike list fields, which use a four-byte count. Each
    /// element starts as an empty string for string, because string has no parameterless
    /// constructor, or as a default instance for any other type.
    /// </summary>
    public object[] Packet2Array(Type type)
    {
        int len = GetShort();
        ArrayList arr = new ArrayList();
        for (int i = 0; i < len; i++)
        {
            object temp = "";
            if (type != typeof(string))
                temp = Activator.CreateInstance(type);

            if (TypeofBaseType(type))
            {
                // The decoded value replaces temp through the ref parameter.
                packetBaseType(ref temp);
            }
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                Pakcet2Object(temp);
            else if (!type.IsPrimitive)
                Packet2Bean(temp);

            arr.Add(temp);
        }

        return arr.ToArray();
    }

    /// <summary>
    /// 解析指定类型对象
    /// </summary>
    /// <param name="obj"></param>
    public void Pakcet2Object(object obj)
    {

        Type type = obj.GetType();


        if (TypeofBaseType(type))
        {
            packetBaseType(ref obj);
        }

        else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            Type innerType = type.GetGenericArguments()[0];
            int count = GetInt();
            CheckCollectionCount(count);
            for (int i = 0; i < count; i++)//遍历集合
            {
                object temp = "";
                if (innerType != typeof(string))
                    temp = Activator.CreateInstance(innerType);

                if (TypeofBaseType(innerType))
                {
                    packetBaseType(ref temp);
                }
                else if (innerType.IsGenericType && innerType.GetGenericTypeDefinition() == typeof(List<>))
                    Pakcet2Object(temp);
                else if (!type.IsPrimitive)
                    Packet2Bean(temp);

                ((IList)obj).Add(temp);
            }
        }//遍历集合
        else if (!type.IsPrimitive)//自定义对象
        {
            Packet2Bean(obj);
        }

    }

    /// <summary>
    /// Unlike Pakcet2Object, this returns the decoded value, so base types and fields read by
    /// Packet2BeanRef come back to the caller.
    /// </summary>
    public object Pakcet2ObjectRef(object obj)
    {

        Type type = obj.GetType();

        if (TypeofBaseType(type))
        {
            packetBaseType(ref obj);
        }

        else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            Type innerType = type.GetGenericArguments()[0];
            int count = GetInt();
            CheckCollectionCount(count);
            for (int i = 0; i < count; i++)//遍历集合
            {
                object temp = "";
                if (innerType != typeof(string))
                    temp = Activator.CreateInstance(innerType);

                if (TypeofBaseType(innerType))
                {
                    packetBaseType(ref temp);
                }
                else if (innerType.IsGenericType && innerType.GetGenericTypeDefinition() == typeof(List<>))
                    Pakcet2ObjectRef(temp);
                else if (!type.IsPrimitive)
                    temp = Packet2BeanRef(temp);

                ((IList)obj).Add(temp);
            }
        }//遍历集合
        else if (!type.IsPrimitive)//自定义对象
        {
            return Packet2BeanRef(obj);

        }
        return obj;
    }
    /// <summary>
    /// Rejects a count that is negative or larger than the bytes left after the cursor. Example:
    /// array length 100, cursor 90, count 20 throws.
    /// </summary>
    private void CheckCollectionCount(int count)
    {
        if (count < 0 || count > data.Length - index)
        {
            throw new MessageParserException("集合长度超出数据范围：" + count);
        }
    }

    /// <summary>
    /// Base types are written directly. A list is written as a four-byte count followed by each
    /// item; any other non-primitive object is written by AddBean.
    /// </summary>
    public void AddObject(object obj)
    {
        Type type = obj.GetType();
        if (TypeofBaseType(type))
        {
            AddBaseType(obj);
        }
        else if (obj is IList)//如果是集合则遍历集合
        {
            // The list is enumerated twice, once to count its items and once to write them.
            int count = 0;
            IEnumerable v = obj as IEnumerable;
            foreach (object item in v)
            {
                count+=1;
            }
            AddInt(count);//计算添加泛型集合数量
            foreach (object item in v)
            {
                AddObject(item);
            }
        }
        else if (!type.IsPrimitive)//非基本数据则添加bean
        {
            AddBean(obj);
        }
    }

    void AddBaseType(object obj)
    {
        if (obj.GetType() == typeof(string))
            AddString((string)obj);
        else if (obj.GetType() == typeof(int))
            AddInt((int)obj);
        else if (obj.GetType() == typeof(float))
            AddFloat((float)obj);
        else if (obj.GetType() == typeof(bool))
            addBoolean((bool)obj);
        else if (obj.GetType() == typeof(byte))
            AddByte((byte)obj);
    }


    /// <summary>
    /// The decoder is chosen by the runtime type of the placeholder passed in, so the caller must
    /// pass "" for a string and a default value for the other types.
    /// </summary>
    object packetBaseType(ref object obj)
    {
        if (obj.GetType() == typeof(string))
            obj = GetString();
        else if (obj.GetType() == typeof(int))
            obj = GetInt();
        else if (obj.GetType() == typeof(float))
            obj = GetFloat();
        else if (obj.GetType() == typeof(bool))
            obj = getBoolean();
        else if (obj.GetType() == typeof(byte))
            obj = GetByte();
        return obj;
    }

    /// <summary>
    /// Writes the low len bytes of value, most significant first; example: 0x01020304 with len 2
    /// gives 03 04, and the higher bytes are dropped.
    /// </summary>
    public static byte[] Int2Bytes(int value, int len)
    {
        byte[] b = new byte[len];
        for (int i = 0; i < len; i++)
        {
            b[len - i - 1] = (byte)((value >> (8 * i)) & 0xff);
        }
        return b;
    }

    /// <summary>
    /// Big-endian decode. With four bytes the top bit becomes the sign through the shift, so FF FF
    /// FF FF gives -1; with two bytes FF FF gives 65535.
    /// </summary>
    public static int Bytes2Int(byte[] b, int start, int len)
    {
        int sum = 0;
        int end = start + len;
        for (int i = start; i < end; i++)
        {
            int n = b[i] & 0xff;
            n <<= (--len) * 8;
            sum += n;
        }
        return sum;
    }

    public static byte Boolean2Byte(bool value)
    {
        if (value)
            return 1;
        else
            return 0;
    }

    public static bool Byte2Boolean(byte b)
    {
        if (b == 1)
            return true;
        else
            return false;
    }

    public static byte[] Float2Bytes(float x)
    {
        return Int2Bytes(floatToRawIntBits(x), 4);
    }

    public static float Bytes2Float(byte[] b, int index)
    {
        return intBitsToFloat(Bytes2Int(b, index, 4));
    }

    /// <summary>
    /// Both BitConverter calls use the same machine byte order, so this pair round-trips the raw
    /// bits exactly.
    /// </summary>
    public static float intBitsToFloat(int v)
    {
        return BitConverter.ToSingle(BitConverter.GetBytes(v), 0);
    }

    public static int floatToRawIntBits(float v)
    {
        return BitConverter.ToInt32(BitConverter.GetBytes(v), 0);
    }

    /// <summary>
    /// 获取限定值
    /// </summary>
    /// <param name="value"></param>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    public static int clamp(int value, int min, int max)
    {
        int result = min;
        if (value > min && value < max)
        {
            result = value;
        }
        else if (value >= max)
        {
            result = max;
        }
        else if (value <= min)
        {
            result = min;
        }
        return result;
    }
    /// <summary>
    /// 是否是基本类型
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static bool TypeofBaseType(Type type)
    {
        bool f = true;
        if (type != typeof(string) && type != typeof(int) && type != typeof(bool) && type != typeof(float) && type != typeof(byte))
        {
            f = false;
        }
        return f;
    }

}

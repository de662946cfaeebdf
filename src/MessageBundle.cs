/*
 * Encodes MessageStruct and MessageArray values into the byte stream of MessageData and decodes
 * them back, using the layouts MessageLoader loads. Encoding walks a struct's parameters in the
 * order its MessageCacheType returns them and writes each one by its declared type name; nested
 * structs are written inline and lists get a two-byte count first. The stream holds no field names
 * or type tags, so decoding must walk an identical layout in the same order. Reads and writes
 * share the one cursor in MessageData, so a bundle built from received bytes is decoded from its
 * first byte.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using XLua;

[CSharpCallLuaAttribute]
public class MessageBundle : MessageData
{

    /// <summary>
    /// Set only by the struct constructor and by CreateMessageStruct; the decoding methods return
    /// their result without storing it here.
    /// </summary>
    private MessageStruct mMessageStruct;

    public MessageStruct MMessageStruct
    {
        get
        {
            return mMessageStruct;
        }
    }

    public MessageBundle() : base()
    {
    }

    public MessageBundle(byte[] bytes) : base(bytes)
    {
    }
    /// <summary>
    /// The struct is encoded at once, so changes made to it after construction are not in the
    /// bytes.
    /// </summary>
    public MessageBundle(MessageStruct messageStruct) : base()
    {

        mMessageStruct = messageStruct;
        PushBytes(messageStruct);
    }

    /// <summary>
    /// Writes a two-byte count and then each element, choosing the encoding by the array's generics
    /// rather than by each element's runtime type.
    /// </summary>
    public MessageBundle(MessageArray messageArray) : base()
    {
        PushArrayBytes(messageArray);
    }

    /// <summary>
    /// Creates an empty struct from the loaded layout; an unknown name gives a struct whose layout
    /// is null.
    /// </summary>
    public MessageStruct CreateMessageStruct(string message)
    {
        this.mMessageStruct = new MessageStruct(MessageLoader.GetMessgeStruct(message));
        return this.mMessageStruct;
    }

    public static MessageBundle CreateMessageBundle(MessageStruct messageStruct)
    {

        return new MessageBundle(messageStruct);
    }

    public static MessageBundle CreateMessageBundle(MessageArray messageArray)
    {
        return new MessageBundle(messageArray);
    }

    public static MessageBundle CreateMessageBundle()
    {
        return new MessageBundle();
    }

    public static MessageBundle CreateMessageBundle(byte[] bytes)
    {
        return new MessageBundle(bytes);
    }

    /// <summary>
    /// 封装数组数据
    /// </summary>
    /// <param name="messageArray"></param>
    private void PushArrayBytes(MessageArray messageArray)
    {
        // The count is written as two bytes, so it covers 0 to 65535 elements.
        AddShort((ushort)messageArray.Count);//封装两个字节表明集合长度
        for (int i = 0; i < messageArray.Count; i++)
        {
            PustBaseType(messageArray[i], messageArray.generics);
        }
    }


    /// <summary>
    /// 封装消息体
    /// </summary>
    /// <param name="messageStruct"></param>
    private void PushBytes(MessageStruct messageStruct)
    {
        // Fields are written in the order GetParameterNames returns, with nothing marking where
        // each field starts, so the reader must use a layout with the same parameters in the same
        // order.
        List<string> parameterNames = messageStruct.messageType.GetParameterNames();
        for (int i = 0; i < parameterNames.Count; i++)
        {
            string type = messageStruct.messageType.GetParameterType(parameterNames[i]);
            switch (type)
            {
                case "byte":
                    AddByte(messageStruct.GetByte(parameterNames[i]));
                    break;
                case "int":
                    AddInt(messageStruct.GetInt(parameterNames[i]));
                    break;
                case "string":
                    AddString(messageStruct.GetString(parameterNames[i]));
                    break;
                case "float":
                    AddFloat(messageStruct.GetFloat(parameterNames[i]));
                    break;
                case "bool":
                    // A bool takes one byte, 1 for true and 0 for false.
                    addBoolean(messageStruct.GetBool(parameterNames[i]));
                    break;
                case "short":
                    AddShort(messageStruct.GetShort(parameterNames[i]));
                    break;
                // For a list field the element type comes from the layout's generics, not from the
                // generics field of the stored MessageArray.
                case "List":
                    MessageArray messageArray = messageStruct.GetMessageArray(parameterNames[i]);
                    AddShort((ushort)messageArray.Count);//封装两个字节表明集合长度
                    for (int j = 0; j < messageArray.Count; j++)
                    {
                        PustBaseType(messageArray[j], messageStruct.messageType.GetGenerice(parameterNames[i]));
                    }
                    break;
                // Any other type name is taken as a nested message: its fields are written inline
                // with no length prefix, recursing as deep as the layouts go.
                default:
                    PushBytes(messageStruct.GetMessageStruce(parameterNames[i]));
                    break;
            }
        }


    }


    /// <summary>
    /// 压入基本类型的值
    /// </summary>
    /// <param name="data"></param>
    /// <param name="type"></param>
    private void PustBaseType(object data, string type)
    {
        // Writes one list element according to the element type name; a "List" element writes no
        // bytes, and PacketMessageArray reads none for it either.
        switch (type)
        {
            case "int":
                AddInt((int)data);
                break;
            case "float":
                AddFloat((float)data);
                break;
            case "bool":
                addBoolean((bool)data);
                break;
            case "short":
                AddShort((ushort)data);
                break;
            case "string":
                AddString((string)data);
                break;
            case "byte":
                AddByte((byte)data);
                break;
            case "List":
                break;
            default://不是基本类型，可能是一个自定义对象
                // The element must be a MessageStruct, otherwise the cast throws
                // InvalidCastException.
                PushBytes((MessageStruct)data);
                break;
        }
    }

    /// <summary>
    /// 将内容解包成maessageStruct类
    /// </summary>
    /// <param name="structName"></param>
    /// <returns></returns>
    public MessageStruct PacketMessageStruct(string structName)
    {
        // Decoding starts at the current cursor and advances it past every field read.
        MessageStruct mstruct = new MessageStruct(MessageLoader.GetMessgeStruct(structName));
        PacketMessageStruct(mstruct);
        return mstruct;
    }
    /// <summary>
    /// 解包放入提供的struct
    /// </summary>
    /// <param name="mstruct"></param>
    /// <returns></returns>
    public MessageStruct PacketMessageStruct(MessageStruct mstruct)
    {
        // Reads fields in the same order and with the same encodings that PushBytes writes them.
        List<string> parameterNames = mstruct.messageType.GetParameterNames();
        for (int i = 0; i < parameterNames.Count; i++)
        {
            string type = mstruct.messageType.GetParameterType(parameterNames[i]);
            switch (type)
            {
                case "byte":
                    mstruct.PutByte(parameterNames[i], GetByte());
                    break;
                case "int":
                    mstruct.PutInt(parameterNames[i], GetInt());
                    break;
                case "string":
                    mstruct.PutString(parameterNames[i], GetString());
                    break;
                case "float":
                    mstruct.PutFloat(parameterNames[i], GetFloat());
                    break;
                case "bool":
                    mstruct.PutBool(parameterNames[i], getBoolean());
                    break;
                case "short":
                    mstruct.PutShort(parameterNames[i], GetShort());
                    break;
                case "List":
                    // The element type is taken from the layout; PacketMessageArray then reads the
                    // two-byte count and the elements.
                    string generice = mstruct.messageType.GetGenerice(parameterNames[i]);
                    MessageArray messageArray = PacketMessageArray(generice);
                    mstruct.PutMessageArray(parameterNames[i], messageArray);
                    break;
                default:
                    // For a nested message the layout is looked up by type name; the child struct
                    // is attached to the parent before its own fields are read into it.
                    MessageCacheType messageCacheType = MessageLoader.GetMessgeStruct(type);
                    if (messageCacheType != null)
                    {
                        MessageStruct messageStruct = new MessageStruct(messageCacheType);
                        Debug.Log(parameterNames[i]+"-type:"+type);
                        mstruct.PutMessageStruct(parameterNames[i], messageStruct);
                        PacketMessageStruct(messageStruct);
                    }
                    else
                    {
                        throw new MessageParserException("无法找到" + type + "类型的数据！");
                    }
                    break;
            }

        }


        return mstruct;
    }
    public AMessageStruct PacketMessageStructByContent(string structContent)
    {
        // The layout is parsed from the given declaration text instead of being looked up, so a
        // message that is not among the loaded resources can still be decoded.
        MessageStruct mstruct = new MessageStruct((MessageParser.ParseSingleContent(structContent)));

        this.PacketMessageStruct(mstruct);
        return mstruct;
    }

    public MessageArray PacketMessageArray(string generice)
    {

        // Two-byte element count; the loop below reads exactly that many elements.
        ushort len = GetShort();
        MessageArray messageArray = MessageArray.CreateMessageArray(generice);
        for (int i = 0; i < len; i++)
        {
            switch (generice)
            {
                case "List":
                    break;
                case "int":
                    messageArray.AddInt(GetInt());
                    break;
                case "float":
                    messageArray.AddFloat(GetFloat());
                    break;
                case "bool":
                    messageArray.AddBool(getBoolean());
                    break;
                case "byte":
                    messageArray.AddByte(GetByte());
                    break;
                case "short":
                    messageArray.AddShort(GetShort());
                    break;
                case "string":
                    messageArray.AddString(GetString());
                    break;
                default://是一个messageStruct
                    // Each element is decoded as a struct of the message named by generice, looked
                    // up through MessageLoader.
                    messageArray.AddMessageStruct(PacketMessageStruct(generice));
                    break;
            }

        }
        return messageArray;
    }

    /// <summary>
    /// Reads one value of a base type into the named parameter; any other type name leaves both the
    /// struct and the cursor unchanged.
    /// </summary>
    private void PacketBaseData(AMessageStruct mStruct, string generice, string parameter)
    {
        switch (generice)
        {
            case "int":
                mStruct.PutInt(parameter, GetInt());
                break;
            case "float":
                mStruct.PutFloat(parameter, GetFloat());
                break;
            case "bool":
                mStruct.PutBool(parameter, getBoolean());
                break;
            case "byte":
                mStruct.PutByte(parameter, GetByte());
                break;
            case "short":
                mStruct.PutShort(parameter, GetShort());
                break;
            case "string":
                mStruct.PutString(parameter, GetString());
                break;
        }
    }
    /// <summary>
    /// Returns the bytes up to the cursor, following the rules in MessageData.ToDataBytes.
    /// </summary>
    public override byte[] ToDataBytes()
    {
        return base.ToDataBytes();
    }
}

/*
 * Turns a message declaration text into a MessageCacheType. The text must begin with the keyword
 * message in any case, then a name, then a brace block of semicolon-separated "type name" pairs. A
 * List<T> type is stored as "List" with T kept as its generic. A type name not in the supported
 * table is stored as written and later treated as a nested message. A duplicate parameter name
 * throws MessageParserException.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// 消息体解析器
/// </summary>
public class MessageParser
{
    //支持的数据类型                    整型      字符串   短整型  字节型 布尔型 列表  浮点型   自定义 
    static string[] dataType = new string[] { "int", "string", "short", "byte", "bool", "List", "float", "Struct" };
    //支持的声明关键词  信息必须使用此关键词开头___以空格隔开
    static string format = "message";

    public MessageParser()
    {
    }

    public MessageParser(string name)
    {

    }

    public static MessageParser CreateParser(string name)
    {
        return new MessageParser(name);
    }
    public static MessageParser CreateParser()
    {
        return new MessageParser();
    }

    void Parse(string name)
    {

    }

    public static MessageCacheType ParseSingleContent(string content)
    {
        // Example: "message Player { int id; List<string> tags; }" gives name "Player" with id of
        // type "int" and tags of type "List" with generic "string".
        string tempContent = content.TrimStart();

        //截取消息类型
        string type = tempContent.Substring(0, tempContent.IndexOf(" "));
        //如果不是消息类型则抛出异常
        if (type.ToUpper() != "MESSAGE") throw new MessageParserException("解析格式错误！" + type);

        //截取消息名
        tempContent = tempContent.Remove(0, format.Length).TrimStart();
        // The name is the text between the keyword and the first opening brace, with trailing
        // spaces removed.
        string msgName = tempContent.Substring(0, tempContent.IndexOf("{")).TrimEnd();

        tempContent = tempContent.Remove(0, tempContent.IndexOf("{"));
        //保留中间消息
        tempContent = tempContent.Substring(1, tempContent.IndexOf("}") - 1).Trim();
        // The body runs only up to the first closing brace, and empty entries from trailing
        // semicolons are dropped.
        string[] strs = tempContent.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

        //创建一个消息类型
        MessageCacheType messageType = new MessageCacheType();
        messageType.messageName = msgName;

        //对应内容并放入消息结构体
        for (int i = 0; i < strs.Length; i++)
        {
            //对长度为2的数组的字节，分别为类型和参数
            string[] info = strs[i].Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (!messageType.HasParameter(info[1]))
            {
                // Any type text containing "List" is treated as a list, and its element type is
                // recorded as the generic.
                if (info[0].Contains("List"))
                {
                    //部分参数类型为List则以List类型压入消息结构体，并带入集合类型
                    messageType.PutParameter(info[1], "List");
                    int genericsStart = info[0].IndexOf('<');
                    // The element type is the text between the first '<' and the last '>'; for
                    // example "List<int>" gives "int".
                    string genericsType = info[0].Substring(genericsStart + 1, info[0].LastIndexOf('>') - genericsStart - 1).Trim();
                    messageType.PutGenerics(info[1], genericsType);
                }
                else if (CheckDataType(info[0]))
                {
                    //检查是否是支持的类型
                    //            类型     参数名字
                    messageType.PutParameter(info[1], info[0]);
                }
                else
                {
                    //此类假设用户定义的类型
                    messageType.PutParameter(info[1], info[0]);
                }
            }
            else
            {
                throw new MessageParserException("该参数名已存在！" + info[1]);
            }

        }
        return messageType;

    }



    void CheckBaseContentFormat(string content)
    {

    }

    /// <summary>
    /// 检查是否是支持的类型
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private static bool CheckDataType(string type)
    {
        // Exact, case-sensitive match against the supported type names.
        bool b = false;
        for (int i = 0; i < dataType.Length; i++)
        {
            if (dataType[i] == type) b = true;
        }
        return b;
    }

}


/// <summary>
/// Thrown for malformed declarations and for type or parameter errors when building, encoding or
/// decoding messages.
/// </summary>
public class MessageParserException : System.Exception
{
    public MessageParserException(string msg) : base(msg)
    {

    }
}

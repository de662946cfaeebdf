/// <summary>
/// 给Lua用的工具
/// </summary>
public static class LuaUtils
{
    /// <summary>
    /// 字符串转int，不是数字时为0
    /// </summary>
    public static int StringToInt(string str)
    {
        int value;
        return int.TryParse(str, out value) ? value : 0;
    }
}

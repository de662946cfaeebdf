/// <summary>
/// 关卡标签：1001~1003难度，1004起玩法
/// </summary>
public static class XLabelUtils
{
    private static readonly string[] labels = { "简单", "普通", "困难", "解谜", "冒险", "竞速" };

    public static string LabelType(string code)
    {
        // Example: "1004" gives index 3, the fourth label.
        int index = LuaUtils.StringToInt(code) - 1001;
        // Codes below 1001 or above 1006 give "- -".
        return index >= 0 && index < labels.Length ? labels[index] : "- -";
    }
}

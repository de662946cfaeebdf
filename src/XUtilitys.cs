/*
 * Looks up item picture names in an item table loaded on first use, and turns 0 to 99 into Chinese
 * numerals.
 */
using System.Collections.Generic;

/// <summary>
/// 物品和数字的工具
/// </summary>
public static class XUtilitys
{
    private static readonly string[] digits = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };

    private static List<ItemTables> itemTables;

    /// <summary>
    /// 物品的图片名，没有这个物品时为""
    /// </summary>
    public static string ItemTablesSprite(int itemId)
    {
        if (itemTables == null)
        {
            itemTables = TableFileReader.Instance.LoadToBean<ItemTables>();
        }
        ItemTables item = itemTables.Find(v => v.id == itemId);
        return item == null ? "" : item.ItemPicture;
    }

    /// <summary>
    /// 数字转中文数字（章节号），0~99
    /// </summary>
    public static string NumberConversion(int number)
    {
        if (number < 10)
        {
            return digits[number];
        }
        // Examples: 15 gives "十五", 20 "二十", 37 "三十七". Numbers below 0 or above 99 index past
        // digits.
        return (number < 20 ? "" : digits[number / 10]) + "十" + (number % 10 == 0 ? "" : digits[number % 10]);
    }
}

/*
 * Loads item sprites from Resources under ImagePath; a null or empty name loads DefaultFrame.
 */
using UnityEngine;

/// <summary>
/// 物品图片（头像框、商品、奖励）
/// </summary>
public static class XResourcesUtils
{
    public const string ImagePath = "Texture/Item/";
    public const string DefaultFrame = "ui-touxiangkuang";

    /// <summary>
    /// 按图片名加载，""为默认头像框
    /// </summary>
    public static Sprite ResourcesImage(string name)
    {
        return Resources.Load<Sprite>(ImagePath + (string.IsNullOrEmpty(name) ? DefaultFrame : name));
    }
}

/*
 * On each display, reads the saved PlayerSkin setting, rebuilds one list item per skin table row
 * with the cabin skeleton, and applies the saved outfit when it isn't the default. ReloadingSkin
 * saves playerSkin, then merges its first three comma parts into one Spine skin on the character.
 * The skin tables load once, on creation.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 玩家舱：给角色换装（帽子、衣服、饰品），装扮保存在本地设置"PlayerSkin"
/// playerSkin为"帽子,衣服,饰品,角色"，"-1"为默认装扮
/// </summary>
public class XUIPanelUserCabin : UIPanelExtension
{
    public static XUIPanelUserCabin Instance;

    public string playerSkin = "-1";

    public Button buttonReturn;
    public UIListView uIListViewSkin;
    public SkeletonAnimation skeletonAnimation;//舱里的角色

    private List<XSkinTable> skinTables = new List<XSkinTable>();

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        Instance = this;
        skinTables = TableFileReader.Instance.LoadToBean<XSkinTable>();
        buttonReturn.onClick.AddListener(() => { BasePanel.Shut(); });
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        string skin = ChartManager.Instance.GetSetingValue("PlayerSkin");
        // An unset setting reads as "" and becomes "-1".
        playerSkin = skin == "" ? "-1" : skin;
        uIListViewSkin.DestroyAllItems();
        for (int i = 0; i < skinTables.Count; i++)
        {
            uIListViewSkin.AddItem<XSkinItem>().SetInfo(skeletonAnimation, skinTables[i]);
        }
        // "-1" is skipped; ReloadingSkin needs three comma parts.
        if (playerSkin != "-1")
        {
            ReloadingSkin();
        }
    }

    /// <summary>
    /// 换上playerSkin（帽子、衣服、饰品三套皮肤合成一套）并保存
    /// </summary>
    public void ReloadingSkin()
    {
        ChartManager.Instance.PutAndSaveSetingValue("PlayerSkin", playerSkin);
        string[] parts = playerSkin.Split(',');
        Skin skin = new Skin("playerSkin");
        // Only hat, clothes and accessory are merged; the fourth part, the character, is not
        // applied. Fewer than three parts throws IndexOutOfRangeException.
        for (int i = 0; i < 3; i++)
        {
            skin.AddSkin(skeletonAnimation.skeleton.Data.FindSkin(parts[i]));
        }
        skeletonAnimation.skeleton.SetSkin(skin);
    }
}

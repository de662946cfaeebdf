/*
 * Shows the user's avatar and current frame, and lists the frames the user owns. The head string
 * holds an avatar index and, after a comma, a frame picture name. Frame rows (ItemType 3) are
 * taken from the item table once. On display, the owned goods returned by the server are matched
 * to those rows by id to build the list. Instance and the detail fields are public so that frame
 * entries can fill them.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 头像框
/// </summary>
public class XUIPictureFrame : UIPanelExtension
{
    [SerializeField]UIListView uIListView_PictureFrame;
    [SerializeField] Button buttonClose;
    /// <summary>
    /// Indexed by the number before the comma, so "2,..." loads ui_avatar3. A value outside 0 to 5,
    /// or one that is not a number, throws.
    /// </summary>
    string[] avatars = new string[] {
                "ui_avatar1",
                "ui_avatar2",
                "ui_avatar3",
                "ui_avatar4",
                "ui_avatar5",
                "ui_avatar6"
        };

    [SerializeField] Image imageUserHead;

    public Image imagePictureFrame;
    public UIText uITextName;
    public Button buttonUse;
    public UIText uITextUseTime;
    public UIText uITextContent;

    List<ItemTables> pictureFrameItems = new List<ItemTables>();

    List<ItemTables> itemTables = new List<ItemTables>();

    public static XUIPictureFrame Instance;

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        Instance = this;

        // The table is read only while the frame list is empty, so a second create reuses the rows
        // already loaded.
        if (pictureFrameItems.Count == 0)
        {
            itemTables = TableFileReader.Instance.LoadToBean<ItemTables>(null);

            if (itemTables.FindAll(v => v.ItemType == 3) != null)
            {
                pictureFrameItems = itemTables.FindAll(v => v.ItemType == 3);
            }
        }
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
       
        // 头像转换
        string[] head = XUserInfoManager.XUserInfo.head.Split(',');
        imageUserHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(head[0])], "Texture/2019/UI/" + avatars[int.Parse(head[0])]);

        // Without a comma there is no frame part, so an empty sprite name and the default frame
        // label are shown.
        if (!Regex.IsMatch(XUserInfoManager.XUserInfo.head, ","))
        {
            imagePictureFrame.sprite = XResourcesUtils.ResourcesImage("");
			uITextName.text = "默认头像框";
		}
        else
        {
            imagePictureFrame.sprite = XResourcesUtils.ResourcesImage(head[1]);
            // The name comes from the last row whose picture matches. If nothing matches, the
            // label keeps its previous text.
            for(int i= 0;i < pictureFrameItems.Count;i++)
            {
                if(pictureFrameItems[i].ItemPicture == head[1])
                {
                    uITextName.text = pictureFrameItems[i].ItemName;
                }
            }
        }



        UITipsWindow.Instance.ShowDialogLoading("loading...");

        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_player_goods"),
        (b) =>
        {
            uIListView_PictureFrame.DestroyAllItems();

            List<XUserGoodsVo> xUserGoodsVo = new List<XUserGoodsVo>();
            MessageData.CreateMessage(b).Pakcet2Object(xUserGoodsVo);

            for (int i = 0; i < pictureFrameItems.Count; i++)
            {
                // A frame is listed when any owned good has its id; owned goods of other types are
                // ignored.
                if (xUserGoodsVo.Find(v => v.gid == pictureFrameItems[i].id) != null)
                {
                    uIListView_PictureFrame.AddItem<XPictureFrameItem>(-1, false).SetInfo(pictureFrameItems[i]);
                }
            }

            UITipsWindow.Instance.Shut();

        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);

        }, () =>
        {
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            // The second value, 3, matches the ItemType used to pick out frames above.
            messageData.AddInt(3);
            return messageData;
        });
    }     
}

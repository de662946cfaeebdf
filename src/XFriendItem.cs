/*
 * Shows one friend entry and opens that friend's profile when the head is clicked. SetInfo keeps
 * the XPlayerVo and fills the head image, overlay and user name from its comma-separated head
 * field. The click listener, added in Start, later uses the stored uid to request design info and
 * passes the decoded XUserInfoData to the user-information panel.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class XFriendItem: MonoBehaviour
{
    public UnityEngine.UI.Image imageHead;
    public UIText uITextUserName;
    public UnityEngine.UI.Button buttonHead;
    private XPlayerVo xPlayerVo;
    public UnityEngine.UI.Image imagePlayer;

    private void Start()
    {
        buttonHead.onClick.AddListener(ButtonUserHeadListener);
    }
    
    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetInfo(XPlayerVo xPlayerVo)
    {
        this.xPlayerVo = xPlayerVo;
        string[] avatar = xPlayerVo.head.Split(',');
        // avatar[1] exists only when head contains a comma, so the overlay reads it only in that
        // case.
        if (!Regex.IsMatch(xPlayerVo.head, ","))
        {
            imagePlayer.sprite = XResourcesUtils.ResourcesImage("");
        }
        else
        {
            imagePlayer.sprite = XResourcesUtils.ResourcesImage(avatar[1]);
        }
        // avatar[0] must parse to 0–5 to index avatars, or this line throws.
        imageHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(avatar[0])], "Texture/2019/UI/" + avatars[int.Parse(avatar[0])]);
        uITextUserName.text = xPlayerVo.username;
    }

    private void ButtonUserHeadListener()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        // The body is the friend's uid, then the current user's id. Success shuts the loading tip,
        // and failure shows an error dialog.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_design_info"), (b) =>
         {
             XUserInfoData xUserInfoData = new XUserInfoData();
             MessageData.CreateMessage(b).Pakcet2Object(xUserInfoData);
             HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelUserInfomation>().BasePanel.Display(xUserInfoData);
             UITipsWindow.Instance.Shut();
         }, (e) =>
         {
             UITipsWindow.Instance.ShowDialog("请求关卡数据失败", true);
         }, () =>
         {
             MessageData messageData = new MessageData();
             messageData.AddInt(xPlayerVo.uid);
             messageData.AddInt(XUserInfoManager.XUserInfo.id);
             return messageData;
         });

    }

    private string[] avatars = new string[] { "ui_avatar1", "ui_avatar2", "ui_avatar3", "ui_avatar4", "ui_avatar5", "ui_avatar6" };
}

/*
 * Fills one message row of a feedback thread. A row is either the current player's text, with
 * their name, avatar and frame, or an official reply labelled as official, with its creation time.
 */
using UnityEngine;
using UnityEngine.UI;

public class XFeedbackItem : MonoBehaviour
{
    public Image imageHead;

    public Image imageFrame;

    public UIText iTextContent;
    public UIText iTextUserName;
    public UIText iTextTime;

    /// <summary>
    /// Avatar names are indexed by the first field of the player's head setting, which must parse
    /// to 0 through 5 or the lookup throws.
    /// </summary>
    private string[] avatars = { "ui_avatar1", "ui_avatar2", "ui_avatar3", "ui_avatar4", "ui_avatar5", "ui_avatar6" };

    /// <summary>
    /// 用户反馈
    /// </summary>
    /// <param name="content"></param>
    public void SteInfo(string content)
    {
        iTextContent.text = content;
        iTextUserName.text = XUserInfoManager.XUserInfo.username;
        // head is split on commas into an avatar index and an optional frame name. For example,
        // "2,abc" gives avatar ui_avatar3 and frame abc; with no comma, the frame lookup gets an
        // empty name.
        string[] head = XUserInfoManager.XUserInfo.head.Split(',');
        imageFrame.sprite = XResourcesUtils.ResourcesImage(head.Length > 1 ? head[1] : "");
        imageHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(head[0])], "Texture/2019/UI/" + avatars[int.Parse(head[0])]);
        iTextTime.text = "";
    }
    /// <summary>
    /// 官方回复
    /// </summary>
    /// <param name="xFeedback"></param>
    public void SetInfoofficial(XFeedback xFeedback)
    {
        // Official replies set only text, name and time; the head and frame images keep whatever
        // this row last showed.
        iTextContent.text = xFeedback.playerText;
        iTextUserName.text = "官方";
        iTextTime.text = xFeedback.createTime;
    }
    /// <summary>
    /// 用户反馈
    /// </summary>
    /// <param name="xFeedback"></param>
    public void SetInfoUser(XFeedback xFeedback)
    {
        iTextContent.text = xFeedback.playerText;
        iTextUserName.text = XUserInfoManager.XUserInfo.username;
        string[] head = XUserInfoManager.XUserInfo.head.Split(',');
        imageFrame.sprite = XResourcesUtils.ResourcesImage(head.Length > 1 ? head[1] : "");
        imageHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(head[0])], "Texture/2019/UI/" + avatars[int.Parse(head[0])]);
        iTextTime.text = xFeedback.createTime;
    }
}

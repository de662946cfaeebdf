/*
 * Fills one comment row from an XLevelCommentVo. The head image and its overlay come from the
 * comma-separated head field, and the user name, creation time and comment text are copied
 * straight into their labels.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class XEvaluateItem: MonoBehaviour
{
    public UnityEngine.UI.Image imageUserHead;
    public UIText uITextName;
    public UIText uITextTime;
    public UIText uITextContent;
    public UnityEngine.UI.Image imageUser;

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetInfo(XLevelCommentVo xLevelCommentVo)
    {

        string[] avatar = xLevelCommentVo.head.Split(',');

        // Without a comma, Split yields one element and avatar[1] would be out of range, so in
        // that case ResourcesImage gets an empty name.
        if (!Regex.IsMatch(xLevelCommentVo.head, ","))
        {
            imageUser.sprite = XResourcesUtils.ResourcesImage("");
        }
        else
        {
            imageUser.sprite = XResourcesUtils.ResourcesImage(avatar[1]);
        }
        // avatar[0] must parse to 0–5 to index avatars; a head of "2,a" loads "ui_avatar3" from
        // Texture/2019/UI/.
        imageUserHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(avatar[0])], "Texture/2019/UI/" + avatars[int.Parse(avatar[0])]);
        uITextName.text = xLevelCommentVo.username;
        uITextTime.text = xLevelCommentVo.createTime;
        uITextContent.text = xLevelCommentVo.text;
    }

    private string[] avatars = new string[] { "ui_avatar1", "ui_avatar2", "ui_avatar3", "ui_avatar4", "ui_avatar5", "ui_avatar6" };
}

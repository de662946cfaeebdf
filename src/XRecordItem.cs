/*
 * Fills one record row: the avatar comes from the first head part, the frame from the second, plus
 * the name and formatted play time.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡详情里的一条通关记录
/// </summary>
public class XRecordItem : MonoBehaviour
{
    public Image imageUserHead;
    public Image imageUser;//头像框
    public UIText uITextName;
    public UIText uITextTime;

    public void Setinfo(XLevelRecordVo xLevelRecordVo)
    {
        string[] avatar = xLevelRecordVo.head.Split(',');
        // The first head part must index avatars, 0 to 5.
        string avat = XUserInfoManager.avatars[LuaUtils.StringToInt(avatar[0])];
        imageUserHead.sprite = AssetManager.Instance.LoadSprite(avat, "Texture/2019/UI/" + avat);
        // With no comma, "" selects the default frame.
        imageUser.sprite = XResourcesUtils.ResourcesImage(Regex.IsMatch(xLevelRecordVo.head, ",") ? avatar[1] : "");
        uITextName.text = xLevelRecordVo.username;
        uITextTime.text = GameUtils.IntToTiemrStr(xLevelRecordVo.playTime);
    }
}

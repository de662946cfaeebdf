/*
 * Fills one challenge list entry from plain values; the pass marker shows only when isPass is 1,
 * and the preview texture is set separately.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChallengeItem : MonoBehaviour {
    public GameObject isPassObj;
    public RawImage preview;
    public Text textLevelName;
    public Text textAuthorNane;
    public Image imgAvatar;
    string[] avatars = { "ui_avatar1", "ui_avatar2", "ui_avatar3", "ui_avatar4", "ui_avatar5", "ui_avatar6" };
    public void SetItemInfo(int isPass, string levelName, string authorName,string avatar)
    {
        isPassObj.SetActive(isPass == 1);
        textLevelName.text = levelName;
        textAuthorNane.text = authorName;
        // avatar is a numeric index into avatars, so "2" loads ui_avatar3 from
        // Texture/2019/UI/ui_avatar3; values outside 0 to 5 throw.
        imgAvatar.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(avatar)],"Texture/2019/UI/" + avatars[int.Parse(avatar)]);
    }

    public void SetTexture(Texture texture) {
        preview.texture = texture;
    }
}

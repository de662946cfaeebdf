/*
 * Holds inspector references to the user avatar image, the nickname text and the rename button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelUserInfo : UIPanel {
    public Image img_user;//头像
    public Text txt_user;//昵称
    public Button btn_changenickname;//改昵称
}

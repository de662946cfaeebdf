/*
 * Edits the player's profile. On display the avatar index (the part of head before the comma), the
 * name and the introduction fill the controls. Submit checks the lengths and content, then posts
 * the id, name, rebuilt head string and introduction. Only when the server returns 0 are the same
 * values written to the local user info, after which the active window is refreshed and the panel
 * closed.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class XUIPanelChangeInfo : UIPanelExtension
{
    public UIToggleRoot toggleGroup;
    public InputField inputField;
    public Button btnSubmint;

    public InputField InputFieldIntroduction;
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        btnSubmint.onClick.AddListener(ModifyInfo);
    }
    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        string[] stritems = XUserInfoManager.XUserInfo.head.Split(',');
        // int.Parse on the part before the first comma selects the avatar toggle, so a head
        // starting "3," selects toggle 3; a non-numeric part throws.
        toggleGroup.SetToggleIndex(int.Parse(stritems[0]));
        inputField.text = XUserInfoManager.XUserInfo.username;
        InputFieldIntroduction.text = XUserInfoManager.XUserInfo.playSynopais;
        // Resets the first child's scale to 1 each time the panel is shown.
        transform.GetChild(0).localScale = Vector3.one;

    }

    public override void OnPanelShut()
    {
        base.OnPanelShut();
    }

    private void ModifyInfo()
    {

        // Limits are checked in order: introduction at most 50 characters, name 2 to 6 characters
        // inclusive, then GameUtils.StrCheck.
        if (InputFieldIntroduction.text.Length > 50)
        {
            UITipsWindow.Instance.ShowDialog("简介的长度不能大于50个字符", true);
            return;
        }
        if (inputField.text.Length < 2 || inputField.text.Length > 6)
        {
            UITipsWindow.Instance.ShowDialog("名字的长度范围为2~6个字", true);
            return;
        }
        if (!GameUtils.StrCheck(inputField.text))
        {
            UITipsWindow.Instance.ShowDialog("输入内容不合法", true);
            return;

        }
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("reset_UserName_Or_Head"), (by) =>
        {
            if (MessageData.CreateMessage(by).GetInt() == 0)
            {
                string url;
                string[] stritems = XUserInfoManager.XUserInfo.head.Split(',');
                // Without a comma the part after the avatar index is empty; with one, the second
                // comma-split part is kept and the head becomes "selectedIndex,thatPart".
                if (!Regex.IsMatch(XUserInfoManager.XUserInfo.head, ","))
                {
                    url = "";
                }
                else
                {
                    url = stritems[1];
                }
                UITipsWindow.Instance.ShowDialog("修改成功！", true);
                // Local user info changes only after a success code, matching what the request
                // body sent.
                XUserInfoManager.XUserInfo.head = toggleGroup.GetSelectIndex() + "," + url;
                XUserInfoManager.XUserInfo.username = inputField.text ?? "";
                XUserInfoManager.XUserInfo.playSynopais = InputFieldIntroduction.text;
                HWindowManager.Instance.RefirshActiveWindow();

                BasePanel.Shut();

            }
            else
            {
                UITipsWindow.Instance.ShowDialog("修改失败！", true);
            }
        }, (str) =>
        {
            // The failure text from the network layer is shown as is.
            UITipsWindow.Instance.ShowDialog(str, true);
        }, () => { 

            string[] stritems = XUserInfoManager.XUserInfo.head.Split(',');
            string url;
            if (!Regex.IsMatch(XUserInfoManager.XUserInfo.head, ","))
            {
                url = "";
            }
            else
            {
                url = stritems[1];
            }
            string head = toggleGroup.GetSelectIndex() + "," + url;
            MessageData data = new MessageData();
            data.AddInt(XUserInfoManager.XUserInfo.id);
            data.AddString(inputField.text);
            data.AddString(head);
            data.AddString(InputFieldIntroduction.text);
            return data;
        });
    }
}

/*
 * Edits the player's display name and avatar choice. On display, the avatar toggle is set from
 * userinfo.heard parsed as an int, and the name field is filled. Submitting validates the name
 * locally, then posts the user id, the new name and the selected toggle index as a string. Local
 * user info changes only after the server answers 0, and the active window is then refreshed so
 * other views show the new values.
 */
using LitJson;
using UnityEngine;

public class UIPanelChangeInfo : UIPanelExtension
{
    public UIToggleRoot toggleGroup;
    public UnityEngine.UI.InputField inputField;
    public UnityEngine.UI.Button btnSubmint;

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        btnSubmint.onClick.AddListener(ModifyInfo);
    }
    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        // heard must hold an integer string here, otherwise int.Parse throws.
        toggleGroup.SetToggleIndex(int.Parse(UserInfoManager.userinfo.heard));
        inputField.text = UserInfoManager.userinfo.username;
        transform.GetChild(0).localScale = Vector3.one;
    }

    public override void OnPanelShut()
    {
        base.OnPanelShut();
    }

    void ModifyInfo()
    {
        // Example: "A" (1 char) and a 16-char name are rejected, while 2 to 15 chars pass to the
        // content check.
        if (inputField.text.Length < 2 || inputField.text.Length >= 16)
        {

            UITipsWindow.Instance.ShowDialog("名字的长度范围为2~15个字符", true);
            return;
        }
        if (!GameUtils.StrCheck(inputField.text))
        {
            UITipsWindow.Instance.ShowDialog("输入内容不合法", true);
            return;
        }

        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("reset_nameAndhead"), (data) =>
        {
            MessageData msgData = MessageData.CreateMessage(data);
            int result = msgData.GetInt();
            if (result == 0)
            {

                UITipsWindow.Instance.ShowDialog("修改成功！", true);
                // Updated only on success, so a failed request leaves the stored name and avatar
                // unchanged.
                UserInfoManager.userinfo.heard = toggleGroup.GetSelectIndex() + "";
                UserInfoManager.userinfo.username = inputField.text ?? "";
                Debug.Log(HWindowManager.Instance.GetActiveSingleWindow());
                HWindowManager.Instance.RefirshActiveWindow();

            }
            else
            {
                UITipsWindow.Instance.ShowDialog("修改失败！", true);
            }
        }, (err) =>
        {
            UITipsWindow.Instance.ShowDialog(err, true);
        }, () =>
        {
            MessageData msg = new MessageData();
            msg.AddInt(UserInfoManager.userinfo.id);
            msg.AddString(inputField.text);
            msg.AddString(toggleGroup.GetSelectIndex() + "");
            return msg;
        });
    }
    private void Update()
    {

    }
}

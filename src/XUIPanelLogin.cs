/*
 * Entry panel for logging in. On display, a stored userID means a returning player: the panel
 * posts that id for synchronization, stores the returned user data, and loads the Main scene.
 * Without a stored id, it opens the registration panel on the next frame. The visitor button
 * registers with the device's unique identifier and follows the same store-then-load path.
 */
using UnityEngine;
using UnityEngine.UI;

public class XUIPanelLogin : UIPanelExtension
{
    public Button buttonWeChatLogin;
    public Button buttonVisitorLogin;
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        buttonWeChatLogin.onClick.AddListener(WeChatLoginListener);
        buttonVisitorLogin.onClick.AddListener(VisitorLoginListener);
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();

        // An empty string marks that no user is saved; otherwise the stored id must parse as an
        // int for the request body below.
        if (XUserInfoManager.GetUserData("userID") != "")
        {
            UITipsWindow.Instance.ShowDialogLoading("loading...");
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("login_synchronization"), (b) =>
            {
                XUserInfoData xUserInfoData = new XUserInfoData();
                MessageData messageData = MessageData.CreateMessage(b);
                // The reply is unpacked into a fresh XUserInfoData, which replaces the global user
                // info before the Main scene loads.
                messageData.Pakcet2Object(xUserInfoData);
                XUserInfoManager.XUserInfo = xUserInfoData;

                UITipsWindow.Instance.Shut();
                GameCenter.Instance.LoadSceneAsync("Main");
                
            }, (e) =>
            {
                // On failure only the loading dialog is closed, leaving the player on this panel
                // with no message.
                UITipsWindow.Instance.CloseDialogLoading();
            }, () =>
            {
                return int.Parse(XUserInfoManager.GetUserData("userID"));
            });

        }
        else
        {
            // Opening the registration panel is deferred by one frame through HTimer.FrameNext.
            StartCoroutine(HTimer.FrameNext(() =>
            {
                Debug.Log("打开UI");
                HWindowManager.Instance.GetWindow("Canvas_UserLogin").OpenChildPanel("UIPanel_UserRegistration");
            }));
        }
    }




    private void WeChatLoginListener()
    {

    }

    public void VisitorLoginListener()
    {

        UITipsWindow.Instance.ShowDialogLoading("loading...");

        // On success the reply is unpacked like a synchronization reply, and the new user info is
        // stored before the Main scene loads.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("register"), (b) =>
        {
            Debug.Log("注册成功");
            XUserInfoData xUserInfoData = new XUserInfoData();
            MessageData messageData = MessageData.CreateMessage(b);
            messageData.Pakcet2Object(xUserInfoData);
            XUserInfoManager.XUserInfo = xUserInfoData;

            UITipsWindow.Instance.Shut();
            GameCenter.Instance.LoadSceneAsync("Main");
            
        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        }, () =>
        {
            MessageData messageData = new MessageData();
            messageData.AddInt(0);//是否是绑定账号
            // The device's unique identifier follows the leading 0 int in the request body.
            messageData.AddString(SystemInfo.deviceUniqueIdentifier);
            return messageData;

        });
    }
}

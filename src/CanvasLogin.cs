/*
 * Drives the account screen. Start wires each button either to a panel switch or to a
 * BerryNetObj.Instance.HttpPostBytes call, which takes a URL, a success callback given the reply
 * bytes, an error callback given a message, and a builder that returns the MessageData body.
 * Login, registration and guest entry each end by decoding the reply into a shared user-info
 * object and loading the Main scene through GameCenter. Password recovery runs in order: request a
 * code, submit username and code, then submit the new password from the change-password panel.
 * OnCreate restores the saved audio switch, and UserLogin only bundles a name and a password.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using LitJson;
using System.Text;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class CanvasLogin : HWindowBase
{
    /// <summary>
    /// These are the tab buttons. The login and register tabs tint each other, white for the active
    /// one and gray for the other; the visitor tab starts a guest registration, and the last one
    /// hands off to YZADHandler.WXLogin.
    /// </summary>
    public Button btn_toggle_login;
    public Button btn_toggle_regist;
    public Button btn_toggle_visitor;
    public Button btn_wx_login;

    //登录界面
    [Header("登录面板")]
    public UIPanel panel_login;
    public InputField input_loginUsername;
    public InputField input_loginPassword;
    public Button btn_login;
    public Button btn_lastPassword;

    //注册界面
    [Header("注册面板")]
    public UIPanel panel_regist;
    public InputField input_registUsername;
    public InputField input_registPassword;
    public InputField input_registPassword2;
    public Button btn_Regist;

    //找回密码界面
    [Header("忘记密码面板")]
    public UIPanel panel_lastpassword;
    public InputField input_lastUsername;
    public InputField input_verifyCode;
    public Button btn_getVerify;
    public Button btn_lastbtn;
    //修改密码界面
    [Header("修改密码面板")]
    public UIPanel panel_changepassword;
    public InputField input_newPassword;
    public InputField input_newPasswrod2;
    public Button btn_changePassword;

    [Header("选择服务器")]
    public UIToggleRoot toggleRoot;

    protected override void OnCreate()
    {
        base.OnCreate();

        // Settings come back as strings. An empty string means nothing was stored, so the audio
        // state is left alone; otherwise the text must parse as a boolean for bool.Parse.
        var audioSet = ChartManager.Instance.GetSetingValue("audio_set");
        if (audioSet != "")
            AudioManager.Instance.SetAudioStatus(bool.Parse(audioSet));

    }

    void Start()
    {
        btn_login.onClick.AddListener(OnLoginClick);
        btn_Regist.onClick.AddListener(OnRegistClick);
        btn_getVerify.onClick.AddListener(OnGetVerfiyClick);
        btn_lastPassword.onClick.AddListener(OnLastPassClick);
        btn_changePassword.onClick.AddListener(OnChangePasswordClick);
        // This is the second recovery step. It sends the username and then the verification code;
        // on success it only opens the change-password panel and ignores the reply bytes, and on
        // error it shows the server's message.
        btn_lastbtn.onClick.AddListener(() =>
        {
            // Both fields are read at click time, so the body builder sends these copies rather
            // than rereading the inputs.
            string username = input_lastUsername.text;
            string verifyCode = input_verifyCode.text;
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.VerifyChangePassword, (b) =>
            {
                panel_changepassword.Display();

            }, (e) =>
            {
                UITipsWindow.Instance.ShowDialog(e, true);
            }, () =>
            {
                MessageData data = new MessageData();
                data.AddString(username);
                data.AddString(verifyCode);
                return data;
            }
            );
        });

        btn_toggle_login.onClick.AddListener(() =>
        {
            panel_login.Display();
            btn_toggle_login.GetComponent<Image>().color = Color.white;
            btn_toggle_regist.GetComponent<Image>().color = Color.gray;
            // Clearing every field on a tab switch keeps text typed in one panel from carrying
            // over into another.
            ClearInputText();
        });
        btn_toggle_regist.onClick.AddListener(() =>
        {
            panel_regist.Display();
            btn_toggle_login.GetComponent<Image>().color = Color.gray;
            btn_toggle_regist.GetComponent<Image>().color = Color.white;
            ClearInputText();
        });
        btn_toggle_visitor.onClick.AddListener(() =>
        {
            // For guest entry, the loading dialog is shut on success, but on failure it is only
            // closed and no message is shown.
            UITipsWindow.Instance.ShowDialogLoading(ChartManager.Instance.GetTextInfoByID("100508").content);
            //游客登录
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("register"), (b) =>
            {
                Debug.Log("注册成功");
                XUserInfoData data = new XUserInfoData();
                // Unlike login and registration, this path decodes with MessageData.CreateMessage
                // and Pakcet2Object into a new XUserInfoData held by XUserInfoManager, and it
                // stores no usercode setting.
                MessageData msgData = MessageData.CreateMessage(b);
                msgData.Pakcet2Object(data);
                XUserInfoManager.XUserInfo = data;

                UITipsWindow.Instance.Shut();
                GameCenter.Instance.LoadSceneAsync("Main");
            }, (e) =>
            {
                UITipsWindow.Instance.CloseDialogLoading();
            }, () =>
            {
                MessageData data = new MessageData();
                // The guest body is the integer 0 followed by the device's unique identifier.
                data.AddInt(0);
                data.AddString(SystemInfo.deviceUniqueIdentifier);
                return data;
            }
            );
        });

        btn_wx_login.onClick.AddListener(()=>{
            YZADHandler.WXLogin();
        });

    }
    public void OnLastPassClick()
    {
        panel_lastpassword.Display();

    }
    public void OnGetVerfiyClick()
    {
        // The button stays disabled until the countdown started below finishes, so another code
        // cannot be requested in the meantime.
        btn_getVerify.interactable = false;
        string username = input_lastUsername.text;
        // The label inside the button doubles as the countdown display.
        Text countdown = btn_getVerify.GetComponentInChildren<Text>();
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetVerifyCode, (b) =>
        {

        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog(ChartManager.Instance.GetTextInfoByID("100511").content, true);

        }, () =>
        {
            MessageData data = new MessageData();
            data.AddString(username);
            return data;
        }
);
        // The countdown starts as soon as the request is issued, whatever its outcome. Each tick
        // writes t into the label, and the end callback re-enables the button and restores its
        // localized caption.
        StartCoroutine(HTimer.IntervalTiming(60, 1, (t) =>
        {
            countdown.text = t.ToString();
        }, () =>
        {
            btn_getVerify.interactable = true;
            countdown.text = ChartManager.Instance.GetTextInfoByID("100202").content;
        }));
    }
    public void OnChangePasswordClick()
    {
        UITipsWindow.Instance.ShowDialogLoading(ChartManager.Instance.GetTextInfoByID("100508").content);
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.ChangePassword, (b) =>
        {
            UITipsWindow.Instance.CloseDialogLoading();
            // Success requires the reply to decode as UTF-8 to exactly "1"; any other reply just
            // closes the loading dialog and shows nothing more.
            string result = Encoding.UTF8.GetString(b);
            if (result == "1")
            {
                UITipsWindow.Instance.ShowDialog(ChartManager.Instance.GetTextInfoByID("100510").content, true);
                // On success the tabs are tinted back to login and all inputs are cleared; no
                // panel is displayed here.
                btn_toggle_login.GetComponent<Image>().color = Color.white;
                btn_toggle_regist.GetComponent<Image>().color = Color.gray;
                ClearInputText();
            }
        }, (e) =>
        {
            UITipsWindow.Instance.CloseDialogLoading();
            UITipsWindow.Instance.ShowDialog(e + "\n", () =>
            {
            }, "");
        }, () =>
        {
            // The username is taken from the recovery panel's field, not from the login panel.
            string username = input_lastUsername.text;
            string newPassward = input_newPassword.text;
            MessageData data = new MessageData();
            data.AddString(username);
            data.AddString(newPassward);
            return data;
        });

    }

    public void OnLoginClick()
    {
        string username = input_loginUsername.text;
        string password = input_loginPassword.text;
        
        // Login accepts a username of 4–10 characters and a password of 4–16 characters. For
        // example, "abcd" with "1234" proceeds, while "abc" stops here and shows the localized
        // length message.
        if (username.Length >= 4 && username.Length <= 10 && password.Length >= 4 && password.Length <= 16)
        {
            new UserLogin(username, password);

            UITipsWindow.Instance.ShowDialogLoading(ChartManager.Instance.GetTextInfoByID("100508").content);
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("login"), (b) =>
            {
                UITipsWindow.Instance.CloseDialogLoading();
                UITipsWindow.Instance.Shut();
                // The reply fills the shared UserInfoManager.userinfo, and its id is saved as the
                // "usercode" setting before the Main scene loads.
                MessageData msgData = new MessageData(b);
                msgData.Packet2Bean(UserInfoManager.userinfo);
                ChartManager.Instance.PutAndSaveSetingValue("usercode", UserInfoManager.userinfo.id.ToString());
                GameCenter.Instance.LoadSceneAsync("Main");

            }, (e) =>
            {
                UITipsWindow.Instance.CloseDialogLoading();
                UITipsWindow.Instance.ShowDialog(e + "\n", () =>
                {
                    UITipsWindow.Instance.Shut();
                }, "");
            }, () =>
            {
                MessageData data = new MessageData();
                // The order of the AddString calls sets the body layout: device identifier,
                // username, password.
                data.AddString(SystemInfo.deviceUniqueIdentifier);
                data.AddString(username);
                data.AddString(password);

                return data;
            }


          );
        }
        else
        {
            UITipsWindow.Instance.ShowDialog(ChartManager.Instance.GetTextInfoByID("100404").content, () =>
            {
                UITipsWindow.Instance.Shut();
            }, "");

        }
    }
    public void OnRegistClick()
    {
        string username = input_registUsername.text;
        string password = input_registPassword.text;
        string confirmPassword = input_registPassword2.text;
        // Registration checks stop at the first failure. The username must be 4–10 characters, the
        // password 6–16 (stricter than login's minimum of 4), and the password must then match the
        // confirmation field exactly.
        if (username.Length < 4 || username.Length > 10)
        {
            UITipsWindow.Instance.ShowDialog(ChartManager.Instance.GetTextInfoByID("100404").content, true);
            return;
        }
        if (password.Length < 6 || password.Length > 16)
        {
            UITipsWindow.Instance.ShowDialog(ChartManager.Instance.GetTextInfoByID("100405").content, true);
            return;
        }

        if (password != confirmPassword)
        {
            UITipsWindow.Instance.ShowDialog(ChartManager.Instance.GetTextInfoByID("100504").content, true);
            return;

        }
        UITipsWindow.Instance.ShowDialogLoading(ChartManager.Instance.GetTextInfoByID("100508").content);
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.RegistUrl, (b) =>
        {
            UITipsWindow.Instance.ShowDialog("注册成功！", true);

            // After the success dialog, the reply is decoded and saved the same way as on a
            // successful login.
            MessageData msgData = new MessageData(b);
            msgData.Packet2Bean(UserInfoManager.userinfo);
            ChartManager.Instance.PutAndSaveSetingValue("usercode", UserInfoManager.userinfo.id.ToString());
            GameCenter.Instance.LoadSceneAsync("Main");

        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);

        }, () =>
        {
            MessageData data = new MessageData();
            // The field order differs from login: username, password, then device identifier.
            data.AddString(username);
            data.AddString(password);
            data.AddString(SystemInfo.deviceUniqueIdentifier);
            return data;
        }
        );

    }
    public void ClearInputText()
    {
        // Resets all nine input fields across the four panels.
        input_lastUsername.text = "";
        input_loginPassword.text = "";
        input_loginUsername.text = "";
        input_newPassword.text = "";
        input_newPasswrod2.text = "";
        input_registPassword2.text = "";
        input_registPassword.text = "";
        input_registUsername.text = "";
        input_verifyCode.text = "";
    }

    void Update()
    {

    }

}

/// <summary>
/// A plain holder pairing a username with a password; the constructor only copies both arguments.
/// </summary>
public class UserLogin
{
    public string username;
    public string password;
    public UserLogin(string username, string password)
    {
        this.username = username;
        this.password = password;
    }
}

/*
 * Runs the main menu backdrop panel. It connects each menu button to a panel in the Canvas_newMain
 * window, shows the signed-in user's name, head and frame, and opens one-off panels. On create it
 * checks XMainScenes for a new user and shows the novice guide. On display it asks the server for
 * the seven-day sign-in status and may open the activity panel. Several buttons also write "0" or
 * "1" into XMainScenes.Instance.number before their panel opens.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class XUIPanelBackground: UIPanelExtension
{
    public UnityEngine.UI.Text textName;//玩家昵称
    public UnityEngine.UI.Button buttonLock;//锁
    public UnityEngine.UI.Button buttonSetting;//设置
    public UnityEngine.GameObject imgLock;//锁
    public UnityEngine.UI.Image avatar;//头像
    public UnityEngine.UI.Image imageUserHeadFrame;//头像框
    public UnityEngine.UI.Button buttonHead;//点击头像跳转个人信息
    public UnityEngine.UI.Button buttonChallengeMode;//挑战模式
    public UnityEngine.UI.Button buttonAchievement;//成就
    public UnityEngine.UI.Button buttonEditMode;//创作模式
    public UnityEngine.UI.Button buttonRanking;//排行榜
    public UnityEngine.UI.Button buttonMall;//邮箱
    public UnityEngine.UI.Button buttonCabin;//玩家舱
    public UnityEngine.UI.Button buttonCabinOne;//玩家舱
    public UnityEngine.UI.Button buttonAdventureMode;//冒险模式 
    public UnityEngine.UI.Button buttonShop;//商品 
    public GameObject goAdventure;
    public GameObject goEdit;
    public GameObject goChallenge;
    public GameObject goShop;
    public GameObject gameObjectCabin;


    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        // The new-user check runs in a coroutine callback from HTimer.FrameNext rather than inline
        // in OnPanelCreate.
        StartCoroutine(HTimer.FrameNext(() =>
        {
            if (XMainScenes.Instance.isNewUser)
            {
                Debug.Log(1111);
                HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelNoviceGuide>().BasePanel.Display();
            }
        }));
        buttonHead.onClick.AddListener(ButtonHeadListener);
        buttonChallengeMode.onClick.AddListener(ButtonChallengeMode);
        buttonAchievement.onClick.AddListener(ButtonAchievement);
        buttonEditMode.onClick.AddListener(ButtonEditMode);
        buttonRanking.onClick.AddListener(ButtonRanking);
        buttonMall.onClick.AddListener(buttonMailBox);
        buttonShop.onClick.AddListener(ButtonShop);
        buttonCabin.onClick.AddListener(() => { HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelUserCabin>().BasePanel.Display(); });
        buttonCabinOne.onClick.AddListener(() => { HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelUserCabin>().BasePanel.Display(); });
        buttonAdventureMode.onClick.AddListener(ButtonAdventureMode);
        buttonSetting.onClick.AddListener(() => { HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<UIPanelSetting>().BasePanel.Display(); });
        // Listeners are added once here, then OnPanelRefersh fills the user fields for the first
        // time.
        OnPanelRefersh();
    }
    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        // The sign-in check runs only for an existing user while the show flag is still set, so it
        // never runs for a new user.
        if (!XMainScenes.Instance.isNewUser && XMainScenes.Instance.show)
        {
            StartCoroutine(HTimer.FrameNext(() =>
            {
                // The body is the current user id. The error callback is empty, so a failed
                // request leaves show set and the check runs again on the next display.
                BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_seven_signIn_status"), (b) =>
                 {
                     // Any reply whose first int is 0 or more opens the activity panel. show is
                     // then cleared, so later displays skip the request.
                     if (MessageData.CreateMessage(b).GetInt() >= 0)
                     {
                         Debug.Log("第一次打开活动页面");
                         HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelActivity>().BasePanel.Display();
                         XMainScenes.Instance.show = false;
                     }
                 }, (e) =>
                 {
                 }, () =>
                  {
                      return XUserInfoManager.XUserInfo.id;
                  });
            }));
        }
    }
    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();
        // Uses the same comma-separated head format as the list rows. avatar[1] is read only when
        // a comma exists, and avatar[0] picks the avatar name from XUserInfoManager.avatars
        // through LuaUtils.StringToInt.
        string[] avatar = XUserInfoManager.XUserInfo.head.Split(',');
        if (!System.Text.RegularExpressions.Regex.IsMatch(XUserInfoManager.XUserInfo.head, ","))
        {
            imageUserHeadFrame.sprite = XResourcesUtils.ResourcesImage("");
        }
        else
        {
            imageUserHeadFrame.sprite = XResourcesUtils.ResourcesImage(avatar[1]);
        }
        string avat = XUserInfoManager.avatars[LuaUtils.StringToInt(avatar[0])];
        textName.text = XUserInfoManager.XUserInfo.username;
        this.avatar.sprite = AssetManager.Instance.LoadSprite(avat, "Texture/2019/UI/" + avat);
    }
    /// <summary>
    /// 跳转玩家信息
    /// </summary>
    private void ButtonHeadListener()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        // Requests the signed-in user's own design info: their id first, then -1 where the list
        // rows send the viewer's id.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_design_info"), (b) =>
         {
             // number is set to "1" only once the reply arrives, before the information panel
             // opens.
             XMainScenes.Instance.number = "1";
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
             messageData.AddInt(XUserInfoManager.XUserInfo.id);
             messageData.AddInt(-1);
             return messageData;
         });

    }
    private void ButtonChallengeMode()
    {
        // goChallenge stays active until the challenge panel has been displayed from the coroutine
        // callback, then is hidden again.
        goChallenge.SetActive(true);
        XMainScenes.Instance.number = "1";
        StartCoroutine(HTimer.FrameNext(() =>
        {
            HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelChallengeMode>().BasePanel.Display();
            goChallenge.SetActive(false);
        }));
    }
    private void ButtonAchievement()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        // The body is the current user id. The reply decodes into XAchievementUserVo for the
        // achievement panel, and failure shows an error dialog.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_user_achievement_info"), (b) =>
         {
             XAchievementUserVo achievement = new XAchievementUserVo();
             MessageData.CreateMessage(b).Pakcet2Object(achievement);
             HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelAchievement>().BasePanel.Display(achievement);
             UITipsWindow.Instance.Shut();
         }, (e) =>
         {
             UITipsWindow.Instance.ShowDialog("加载成就失败", true);
         }, () =>
         {
             return XUserInfoManager.XUserInfo.id;
         });
    }
    private void ButtonEditMode()
    {
        // Works like the challenge button, but also shows the loading tip, which this method does
        // not close.
        goEdit.SetActive(true);
        XMainScenes.Instance.number = "1";
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        StartCoroutine(HTimer.FrameNext(() =>
        {
            HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelEdit>().BasePanel.Display();
            goEdit.SetActive(false);
        }));

    }
    private void ButtonRanking()
    {
        // Ranking and mail open their panels directly, with no coroutine or request.
        HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelRanking>().BasePanel.Display();
    }
    private void buttonMailBox()
    {
        HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelMail>().BasePanel.Display();
    }
    private void ButtonAdventureMode()
    {
        goAdventure.SetActive(true);
        // Adventure writes "0" into number, where the challenge and edit buttons write "1".
        XMainScenes.Instance.number = "0";
        StartCoroutine(HTimer.FrameNext(() =>
        {
            HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelAdventure>().BasePanel.Display();
            goAdventure.SetActive(false);
        }));
    }
    private void ButtonShop()
    {
        // The shop panel opens from the coroutine callback, and goShop is set inactive both before
        // it and inside it.
        goShop.SetActive(false);
        StartCoroutine(HTimer.FrameNext(() =>
        {
            HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelShop>().BasePanel.Display();
            goShop.SetActive(false);
        }));
    }


}

/*
 * Shown when a level is lost: it ends the game, shows the elapsed time, and offers a return to the
 * Main scene or a retry. A retry first asks the server whether the level may be played. If so, it
 * downloads the level data, stores it in GameCenter, sets the game status and loads EditScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelLevelFailed : UIPanelExtension
{
    public Button btn_backMain;
    public Button btn_Again;

    public UIText uITextTiem;
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        btn_backMain.onClick.AddListener(() =>
        {
            GameCenter.Instance.LoadSceneAsync("Main");
        });
        btn_Again.onClick.AddListener(LoadLevel);
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        InitGame.Instance.GameOver();
        // The game time is cast to int, which drops any fraction before formatting.
        uITextTiem.text = GameUtils.IntToTiemrStr((int)InitGame.Instance.gameTime);


    }

    void LoadLevel()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("play_level_before"), (b) =>
        {
            // A reply of 0 lets the retry go ahead; any other value shows a failure message.
            if (MessageData.CreateMessage(b).GetInt() == 0)
            {
                BerryNetObj.Instance.HttpGetBytes(GameCenter.Instance.userLevelVo.levelUrl, (bytes) =>
                 {
                     UITipsWindow.Instance.CloseDialogLoading();
                     GameCenter.Instance.PutSceneInfo(bytes);
                     GameCenter.Instance.PutPalyerLevel(GameCenter.Instance.userLevelVo);

                     // A number of "0" selects Story and "1" selects Gaming; any other value keeps
                     // the current GameStatus.
                     if (XMainScenes.Instance.number == "0")
                     {
                         GameCenter.Instance.GameStatus = GameStatus.Story;
                     }
                     else if (XMainScenes.Instance.number == "1")
                     {
                         GameCenter.Instance.GameStatus = GameStatus.Gaming;
                     }
                     GameCenter.Instance.LoadSceneAsync("EditScene");
                 }, (e) =>
                 {
                     UITipsWindow.Instance.ShowDialog(e, true);
                 });
            }
            else
            {
                UITipsWindow.Instance.ShowDialog("进入关卡失败", true);
            }

        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        }, () =>
        {
            MessageData data = new MessageData();
            // The payload order is user id, the number string, then level id.
            data.AddInt(XUserInfoManager.XUserInfo.id);
            data.AddString(XMainScenes.Instance.number);
            data.AddInt(GameCenter.Instance.userLevelVo.levelId);
            return data;
        });
    }
}

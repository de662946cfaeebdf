/*
 * Shown when a level is won. Display ends the game and sets which buttons show for the current
 * GameStatus. For Story and Gaming levels it also uploads the result and fills up to three rank
 * rows from the reply. Test levels stop early, with no loading dialog and no upload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Holds one rank row's avatar, name and time widgets, set in the Inspector through ranklist.
/// </summary>
[Serializable]
public class RankatTime
{
    public Image image;
    public Text text_name;
    public Text text_time;
}
public class UIPanelLevelFinish : UIPanelExtension
{
    
    public Button btn_replay;
    public Button btn_main;
    public Button btn_recomendation;
    public Text text_time;
    public Text text_upvote;
    public Text text_downvote;

    public Toggle toggleLike;
    public Toggle toggledislike;
    LevelCommenVo levelCommenVo = new LevelCommenVo();
    public List<RankatTime> ranklist;

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        btn_main.onClick.AddListener(() =>
        {
            GameCenter.Instance.LoadSceneAsync("Main");
        });
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        InitGame.Instance.GameOver();
        // Replay is hidden for Story and Test and shown for every other status.
        btn_replay.gameObject.SetActive(GameCenter.Instance.GameStatus != GameStatus.Story &&
        GameCenter.Instance.GameStatus != GameStatus.Test);
        if (GameCenter.Instance.GameStatus ==GameStatus.Test)
        {
            return;
        }
        // The like and dislike toggles show only for Gaming.
        toggledislike.gameObject.SetActive(GameCenter.Instance.GameStatus == GameStatus.Gaming);
        toggleLike.gameObject.SetActive(GameCenter.Instance.GameStatus == GameStatus.Gaming);
        UITipsWindow.Instance.ShowDialogLoading("正在计算结果中");
        if (GameCenter.Instance.GameStatus == GameStatus.Story ||
            GameCenter.Instance.GameStatus == GameStatus.Gaming)
        {
            // Marks the last run as won before the upload starts.
            GameCenter.Instance.lastIsVectory = true;

            //剧情关和进阶关都上传结果（请求里以0、1区分），加载框在回应里关闭
            if (GameCenter.Instance.GameStatus == GameStatus.Gaming || GameCenter.Instance.GameStatus == GameStatus.Story)
            {
                BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("play_level_after"), (b) =>
                {
                    UITipsWindow.Instance.CloseDialogLoading();
                    List<XLevelPlayVo> list = new List<XLevelPlayVo>();
                    MessageData dataVo = MessageData.CreateMessage(b);
                 
                    dataVo.Pakcet2Object(list);
                    // ranklist must have at least as many rows as the reply and at least three in
                    // total, or indexing it throws.
                    for (int i = 0; i < list.Count; i++)
                    {
                        ranklist[i].image.gameObject.SetActive(true);
                        ranklist[i].image.sprite = AssetManager.Instance.LoadSprite(XUserInfoManager.avatars[int.Parse(list[i].head)], "Texture/2019/UI/" + XUserInfoManager.avatars[int.Parse(list[i].head)]);
                        ranklist[i].text_name.text = list[i].username;
                    }
                    // Clears the rows the reply did not fill: with 2 entries only row 2 is hidden
                    // and emptied, and with 3 or more none are.
                    for (int i = list.Count; i < 3; i++)
                    {
                        ranklist[i].image.gameObject.SetActive(false);
                        ranklist[i].text_name.text = "";
                        ranklist[i].text_time.text = "";
                    }
                    // The time label shows the local game time, not a value from the reply.
                    text_time.text = GameUtils.IntToTiemrStr((int)InitGame.Instance.gameTime);
                }, (e) =>
                {
                    UITipsWindow.Instance.ShowDialog(e, true);
                }, () =>
                {
                    MessageData data = new MessageData();
                    data.AddInt(XUserInfoManager.XUserInfo.id);
                    data.AddInt(GameCenter.Instance.userLevelVo.levelId);
                    // Story is sent as 0 and Gaming as 1; the fifth value is always 0.
                    data.AddInt(GameCenter.Instance.GameStatus == GameStatus.Story ? 0 : 1);
                    data.AddInt((int)InitGame.Instance.gameTime);
                    data.AddInt(0);
                    return data;
                });
            }
        }
    }
   

    public override void OnPanelShut()
    {
        base.OnPanelShut();
    }
}

/*
 * Shows the result screen after a level ends and reports the clear to the server. OnPanelCreate
 * loads the adventure table rows that hold first-clear rewards and wires the replay and confirm
 * buttons. OnPanelDisplay stops the game through InitGame, may show the reward, and then acts on
 * GameCenter.Instance.GameStatus: Edit marks the edited level passed, Test stops there, and Story
 * or Gaming posts the play time. Replay repeats the entry request and download used to start a
 * level, using userLevelVo when it is set and xLevelDetailsVo otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
/// <summary>
/// Holds the image and the two texts of one row in ranklist.
/// </summary>
public class XRankatTime
{
  
    public Image image;
    public Text text_name;

    public Text text_time;

}
public class XUIPanelLevelFinish : UIPanelExtension
{
    List<AdventureTables> adventureTables= new List<AdventureTables>();
    public Text textTime;
    public Button buttonParticulars;
    public Button buttonReplay;
    public Button buttonConfirm;
    public List<XRankatTime> ranklist;
    public GameObject goFirst;
    public UIText uITextmoney;
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        adventureTables = TableFileReader.Instance.LoadToBean<AdventureTables>();
        buttonReplay.onClick.AddListener(LoadLevel);
        buttonConfirm.onClick.AddListener(() => {
            GameCenter.Instance.LoadSceneAsync("Main");
        });
    }
    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        InitGame.Instance.GameOver();
        // Number "0" marks the story path. The reward shows only when locationNumber equals
        // officialNum + 1, so with officialNum 4 a finish at location 5 shows the reward from the
        // table row with id 5, as "X" followed by that reward.
        if (XMainScenes.Instance.number == "0")
        {
            if (XMainScenes.Instance.locationNumber == XUserInfoManager.XUserInfo.officialNum + 1)
            {
                
                for (int i = 0; i < adventureTables.Count; i++)
                {
                    
                    if(adventureTables[i].id == XMainScenes.Instance.locationNumber)
                    {
                        goFirst.SetActive(true);
                        uITextmoney.text = "X" + adventureTables[i].reward;
                    }
                }
            }
        }
        else
        {
            Debug.Log("玩家关卡");
            goFirst.SetActive(false);
        }
       
        //编辑器中试玩通关，标记此关已结束（保存后可上传）
        if (GameCenter.Instance.GameStatus == GameStatus.Edit)
            EditMesh.Instance.CurrentEditLevelPass();
        //是否是试玩
        if (GameCenter.Instance.GameStatus== GameStatus.Test)
            return;
        //剧情关或者进阶模式(玩家自制)
        if (GameCenter.Instance.GameStatus == GameStatus.Story || GameCenter.Instance.GameStatus == GameStatus.Gaming)
        {

            // The time string is built here, before the request, and shown only once the server
            // replies; the value sent in the body is the same gameTime cast to int.
            string time = GameUtils.IntToTiemrStr((int)InitGame.Instance.gameTime);

            UITipsWindow.Instance.ShowDialogLoading("正在计算结果中");
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("play_level_after"), (b) =>
            {
                UITipsWindow.Instance.CloseDialogLoading();

                textTime.text = time;
            },
            (e) =>
            {
                UITipsWindow.Instance.ShowDialog(e, true);
            },
            () =>
            {
                // Runs while the request is built: userLevelVo's id is used when it is set,
                // otherwise the shared level's id, and the challenge status is updated locally
                // before any reply arrives.
                int fanxinLevelID;
                //玩家通关上传
                if (GameCenter.Instance.userLevelVo == null)
                {
                    fanxinLevelID = GameCenter.Instance.xLevelDetailsVo.levelId;
                }
                   
                else
                {
                    fanxinLevelID = GameCenter.Instance.userLevelVo.levelId;
                }
                //进阶挑战中的关卡记为已通过
                UserInfoManager.ModifyChallengeStatus(fanxinLevelID);
                   
                MessageData message = new MessageData();
                message.AddInt(XUserInfoManager.XUserInfo.id);
                message.AddInt(fanxinLevelID);
                //通关类型，0为剧本，1为进阶
                message.AddInt(GameCenter.Instance.GameStatus == GameStatus.Story ? 0 : 1);
                message.AddInt((int)InitGame.Instance.gameTime);
                //记录平台为安卓
                message.AddInt(0);
                return message;

            });
        }


    }
    /// <summary>
    /// Replay uses the same play_level_before check as the details panel, but the level type slot
    /// carries XMainScenes.Instance.number, and the url and id come from whichever level object is
    /// set. Number "0" sets Story and "1" sets Gaming; any other value keeps the current status
    /// before EditScene loads.
    /// </summary>
    void LoadLevel()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("play_level_before"), (b) =>
        {
            if (MessageData.CreateMessage(b).GetInt() == 0)
            {
                BerryNetObj.Instance.HttpGetBytes(GameCenter.Instance.userLevelVo == null ? GameCenter.Instance.xLevelDetailsVo.levelUrl : GameCenter.Instance.userLevelVo.levelUrl, (bytes) =>
                {
                    UITipsWindow.Instance.CloseDialogLoading();
                    GameCenter.Instance.PutSceneInfo(bytes);
                    GameCenter.Instance.PutPalyerLevel(GameCenter.Instance.userLevelVo);
                    if (XMainScenes.Instance.number == "0")//剧情(新手引导副本开启)
                    {
                        GameCenter.Instance.GameStatus = GameStatus.Story;

                    }
                    else if (XMainScenes.Instance.number == "1")//预留，玩家自建设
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
                //进入失败
                UITipsWindow.Instance.ShowDialog("进入关卡失败", true);

            }
        },
            (e) =>
            {
                UITipsWindow.Instance.ShowDialog(e, true);
            },
            () =>
            {
                MessageData message = new MessageData();
                //玩家
                message.AddInt(XUserInfoManager.XUserInfo.id);
                //关卡类型
                message.AddString(XMainScenes.Instance.number);
                //关卡id
                message.AddInt(GameCenter.Instance.userLevelVo == null ? GameCenter.Instance.xLevelDetailsVo.levelId : GameCenter.Instance.userLevelVo.levelId);
                return message;
            });
    }
}

/*
 * Shows a player's profile, choosing the signed-in user's own view or another player's view by
 * comparing the shown id with XUserInfoManager.XUserInfo.id. OnPanelDisplay takes an
 * XUserInfoData, resets to the first tab and renders avatar, frame, rating badges, counters and
 * pass rate. Tab changes go through TitleBarNumber, which swaps the data and level pages and
 * fetches uploaded or liked levels into one shared list view. The follow button uses its own label
 * text as the follow state. XUIUnloadItem is a row for a saved map with edit, remove and upload
 * actions, and the remaining classes are plain data holders.
 */
using HotFix_Project;
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
/// <summary>
/// 用户信息界面
/// </summary>
public class XUIPanelUserInfomation : UIPanelExtension
{
    /// <summary>
    /// Avatar sprite names; the first comma-separated part of a head string is parsed as an index
    /// into this array, so it must be 0 to 5, e.g. head "2,x" picks "ui_avatar3".
    /// </summary>
    private string[] avatars = new string[] { "ui_avatar1", "ui_avatar2", "ui_avatar3", "ui_avatar4", "ui_avatar5", "ui_avatar6" };
    /// <summary>
    /// Profile passed to OnPanelDisplay; it is null until the panel is first displayed, which
    /// OnPanelRefersh checks before comparing ids.
    /// </summary>
    private XUserInfoData xUserInfoData;
    private int userId; //用户id

    /// <summary>
    /// Tab toggle whose select callback routes the chosen index to TitleBarNumber.
    /// </summary>
    public UIToggleRoot uIToggleRoot;
    public Button button_Close;
    public Button button_Edit;
    public Button button_Attention;
    public Button button_PictureFrame;
    /// <summary>
    /// Its text doubles as the follow state: AttentionListener reads it to choose between follow
    /// and unfollow, and the replies rewrite it.
    /// </summary>
    public Text textAttention;

    public Image image_Head;
    public Image image_HeadFrame;

    public UIText uIText_Name;
    public UIText uIText_Introduction;
    public UIText uIText_Attention;
    public UIText uIText_Fans;
    public UIText uIText_Like;
    public UIText uIText_Challenge;
    public UIText uIText_Edit;
    public UIText uIText_Play;
    public UIText uIText_Pass;
    public UIText uIText_Creation;
    public UIText uIText_Probability;

    /// <summary>
    /// Liked-levels tab, shown only when viewing another player.
    /// </summary>
    public GameObject goLikeLevels;
    public Text textData; //渲染资料还是"我的资料"
    public Text textLevel;//渲染关卡还是"我上传的关卡"
    public GameObject goData;
    public GameObject goLevel;
    public GameObject goPictureFrame;

    /// <summary>
    /// Single list view reused by both the uploaded-levels and liked-levels tabs; each switch to
    /// one of those tabs clears it before refilling.
    /// </summary>
    public UIListView UIListView_UploadingLevel;

    //用户挑战评级
    [SerializeField] Image imageChallengeRating;
    //用户编辑评级
    [SerializeField] Image imageEditRating;
    //地址条 ID
    public Text textID;

    /// <summary>
    /// Wires button and toggle listeners once at creation; the edit and picture frame buttons
    /// display sibling panels looked up on the Canvas_newMain window.
    /// </summary>
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        button_Close.onClick.AddListener(() => 
        {
            // Closing shuts this panel's base panel.
            BasePanel.Shut();
        });
        button_Edit.onClick.AddListener(()=> 
        {
            HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelChangeInfo>().BasePanel.Display();
        });
        button_Attention.onClick.AddListener (AttentionListener);
        uIToggleRoot.SetToggleSelect((index) => 
        {
           TitleBarNumber(index);
        });
        button_PictureFrame.onClick.AddListener(() => 
        {
            HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPictureFrame>().BasePanel.Display();
        });
    }

    public override void OnPanelDisplay(object data)
    {
        base.OnPanelDisplay(data);
        // Display data must be an XUserInfoData; the cast throws for any other type.
        xUserInfoData = (XUserInfoData)data;
        //初始化
        uIToggleRoot.SetToggleIndex(0);
        TitleBarNumber(0);

        //判断是查看自己还是别人的数据
        if(xUserInfoData.id == XUserInfoManager.XUserInfo.id)
        {
            textID.text = "我的ID:" + xUserInfoData.id;
            textData.text = "我的资料";
            textLevel.text = "我上传的关卡";
            goLikeLevels.SetActive(false);
            button_Edit.gameObject.SetActive(true);
            button_Attention.gameObject.SetActive(false);
            button_PictureFrame.gameObject.SetActive(true);
        }
        else
        {
            textID.text = "玩家ID:" + xUserInfoData.id;
            textData.text = "他的资料";
            textLevel.text = "他上传的关卡";
            goLikeLevels.SetActive(true);
            button_Edit.gameObject.SetActive(false);
            button_Attention.gameObject.SetActive(true);
            button_PictureFrame.gameObject.SetActive(false);
        }

        //渲染数据
        //渲染头像
        string[] str_Head = xUserInfoData.head.Split(',');
        // The index picks both the sprite key and its path under Texture/2019/UI/.
        image_Head.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(str_Head[0])], "Texture/2019/UI/" + avatars[int.Parse(str_Head[0])]);
        // Without a comma there is no second part, so str_Head[1] cannot be read; the frame is
        // then loaded with an empty name instead.
        if (!Regex.IsMatch(xUserInfoData.head, ","))
        {
            image_HeadFrame.sprite = XResourcesUtils.ResourcesImage("");
        }
        else
        {
            image_HeadFrame.sprite = XResourcesUtils.ResourcesImage(str_Head[1]);
        }
        //等级
        //渲染挑战评级
        switch (xUserInfoData.chanllageGrade)
        {
            case 1:
                imageChallengeRating.sprite = Resources.Load<Sprite>("Texture/ChallengeRating/ChallengeRating1");
                break;
            case 25:
                imageChallengeRating.sprite = Resources.Load<Sprite>("Texture/ChallengeRating/ChallengeRating2");
                break;
            case 50:
                imageChallengeRating.sprite = Resources.Load<Sprite>("Texture/ChallengeRating/ChallengeRating3");
                break;
        }
        //渲染编辑评级
        switch (xUserInfoData.uploadGrade)
        {
            case 1:
                imageEditRating.sprite = Resources.Load<Sprite>("Texture/ChallengeRating/EditRating1");
                break;
            case 25:
                imageEditRating.sprite = Resources.Load<Sprite>("Texture/ChallengeRating/EditRating2");
                break;
            case 50:
                imageEditRating.sprite = Resources.Load<Sprite>("Texture/ChallengeRating/EditRating3");
                break;
        }

        uIText_Name.text = xUserInfoData.username;
        uIText_Introduction.text = xUserInfoData.playSynopais;
        uIText_Attention.text = xUserInfoData.subscribeNum + "";
        uIText_Fans.text = xUserInfoData.fanNum + "";
        uIText_Like.text = xUserInfoData.praiseNum + "";
        uIText_Challenge.text = xUserInfoData.chanllageGrade + "";
        uIText_Edit.text = xUserInfoData.uploadGrade + "";
        uIText_Play.text = xUserInfoData.chanllangeNUm + "";
        Debug.Log(xUserInfoData.levelPassed);
        uIText_Pass.text = xUserInfoData.levelPassed + "";
        uIText_Creation.text = xUserInfoData.uploadNum + "";

        // isSub 0 means not followed; any other value shows the followed label, which
        // AttentionListener later reads back.
        if(xUserInfoData.isSub == 0)
        {
            textAttention.text = "关注";
        }
        else
        {
            textAttention.text = "已关注";
        }

        // Zero challenges would divide by zero, so a placeholder is shown instead of a rate.
        if(xUserInfoData.chanllangeNUm == 0)
        {
            uIText_Probability.text = "- -";
        }
        else
        {
            double passRate;
            // Ratio is rounded to two decimals before scaling to a percent; e.g. 1 passed of 4
            // played gives 0.25, then 25, shown as 25%.
            passRate = Math.Round((double)xUserInfoData.levelPassed / xUserInfoData.chanllangeNUm, 2) * 100;
            uIText_Probability.text = passRate + "%";
        }
    }

    /// <summary>
    /// Re-renders head, frame, name and introduction from the signed-in user's cached info, e.g.
    /// after the edit panel changes them. It returns early when another player's profile is shown;
    /// with no profile displayed yet it still runs.
    /// </summary>
    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();
        if (xUserInfoData != null && xUserInfoData.id != XUserInfoManager.XUserInfo.id)
        {
            return;
        }
        uIText_Introduction.text = "";
        //渲染数据
        //渲染头像
        string[] str_Head = XUserInfoManager.XUserInfo.head.Split(',');
        // Same head parsing and frame fallback as OnPanelDisplay, but from the signed-in user's
        // cached head string.
        image_Head.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(str_Head[0])], "Texture/2019/UI/" + avatars[int.Parse(str_Head[0])]);
        if (!Regex.IsMatch(XUserInfoManager.XUserInfo.head, ","))
        {
            image_HeadFrame.sprite = XResourcesUtils.ResourcesImage("");
        }
        else
        {
            image_HeadFrame.sprite = XResourcesUtils.ResourcesImage(str_Head[1]);
        }
        //等级
        uIText_Name.text = XUserInfoManager.XUserInfo.username;
        uIText_Introduction.text = XUserInfoManager.XUserInfo.playSynopais;
    }

    /// <summary>
    /// Hides both pages, then shows the one for the tab: 0 data, 1 uploaded levels, 2 liked levels.
    /// Tabs 1 and 2 share goLevel and the list view, so it is cleared before each request to keep
    /// rows from the other tab out. Any other index leaves both pages hidden.
    /// </summary>
    private void TitleBarNumber(int index)
    {
        goData.SetActive(false);
        goLevel.SetActive(false);
        Debug.Log(index);
        switch (index)
        {
            //玩家资料
            case 0:
                goData.SetActive(true);
                break;
            //上传的关卡
            case 1:
                goLevel.SetActive(true);
                UIListView_UploadingLevel.ClearItems();
                UpLevelsList();
                break; 
            //喜欢的关卡
            case 2:
                goLevel.SetActive(true);
                UIListView_UploadingLevel.ClearItems();
                LikeLevelsList();
                break;
        }
    }

    /// <summary>
    /// The unfollowed label sends subscribe_player and the followed label sends
    /// cancel_subscribing_player; any other text does nothing. Both requests send the signed-in
    /// user's id, then the viewed player's id.
    /// </summary>
    private void AttentionListener()
    {
        if (textAttention.text == "关注")
        {
            UITipsWindow.Instance.ShowDialogLoading("loading...");
            //请求数据 关注
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("subscribe_player"), (b) =>
           {
               var msg = MessageData.CreateMessage(b);
               var code = msg.GetInt();
               // Reply code 0 means success and flips the label; on other codes the label stays
               // and only the loading tip closes.
               if (code == 0)
               {
                   textAttention.text = "已关注";
               }
               UITipsWindow.Instance.Shut();
           }, (e) =>
           {
               // A network error shows the error text instead of closing the tip.
               UITipsWindow.Instance.ShowDialog(e, true);
           }, () =>
           {
               var messageData = new MessageData();
               messageData.AddInt(XUserInfoManager.XUserInfo.id);
               messageData.AddInt(xUserInfoData.id);
               return messageData;
           });
        }
        else if (textAttention.text == "已关注")
        {
            UITipsWindow.Instance.ShowDialogLoading("loading...");
            //请求数据 取消关注
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("cancel_subscribing_player"), (b) =>
            {
                var msg = MessageData.CreateMessage(b);
                var code = msg.GetInt();
                if (code == 0)
                {
                    textAttention.text = "关注";
                }
                // After an unfollow reply the active window is refreshed whatever the code was.
                HWindowManager.Instance.RefirshActiveWindow();
                UITipsWindow.Instance.Shut();
            }, (e) =>
            {
                UITipsWindow.Instance.ShowDialog(e, true);
            }, () =>
            {
                var messageData = new MessageData();
                messageData.AddInt(XUserInfoManager.XUserInfo.id);
                messageData.AddInt(xUserInfoData.id);
                return messageData;
            });
        }
    }

    //上传关卡列表
    private void UpLevelsList()
    {
        // Both branches post get_design_level and render rows the same way; they differ only in
        // the id sent, the signed-in user's own id or the viewed player's.
        if(xUserInfoData.id == XUserInfoManager.XUserInfo.id)
        {
            UITipsWindow.Instance.ShowDialogLoading("loading...");
            //请求数据 上传关卡
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_design_level"), (b) =>
            {
                // Loading tip closes before parsing, so it is gone even when the reply holds no
                // levels.
                UITipsWindow.Instance.CloseDialogLoading();
                List<XUserLevelVo> msgList = new List<XUserLevelVo>();
                var msg = MessageData.CreateMessage(b);
                // Pakcet2Object fills msgList from the reply, which is then rendered row by row.
                msg.Pakcet2Object(msgList);
                for (int i = 0; i < msgList.Count; i++)
                {
                    // Each row gets its level, the owning list view and a 1-based position via i +
                    // 1.
                    UIListView_UploadingLevel.AddItem<XUILoadItem>().setInfo(msgList[i], UIListView_UploadingLevel, i + 1);
                }

            }, (e) =>
            {
                // On error the list stays empty, since TitleBarNumber cleared it before the
                // request.
                UITipsWindow.Instance.ShowDialog(e);
            }, () =>
            {
                return XUserInfoManager.XUserInfo.id;
            });
        }
        else
        {
            UITipsWindow.Instance.ShowDialogLoading("loading...");
            //请求数据 上传关卡
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_design_level"), (b) =>
            {
                UITipsWindow.Instance.CloseDialogLoading();
                List<XUserLevelVo> msgList = new List<XUserLevelVo>();
                var msg = MessageData.CreateMessage(b);
                msg.Pakcet2Object(msgList);

                for (int i = 0; i < msgList.Count; i++)
                {
                    UIListView_UploadingLevel.AddItem<XUILoadItem>().setInfo(msgList[i], UIListView_UploadingLevel, i + 1);
                }

            }, (e) =>
            {
                UITipsWindow.Instance.ShowDialog(e);
            }, () =>
            {
                return xUserInfoData.id;
            });
        }
    }

    //喜欢的关卡
    private void LikeLevelsList()
    {
        // Posts get_collect_or_praise_level with the viewed player's id followed by the constant
        // 1; rows go into the same list view as uploaded levels.
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        //请求数据 喜欢的关卡
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_collect_or_praise_level"), (b) =>
        {
            List<XUserLevelVo> msgList = new List<XUserLevelVo>();
            var msg = MessageData.CreateMessage(b);
            msg.Pakcet2Object(msgList);
            for (int i = 0; i < msgList.Count; i++)
            {
                UIListView_UploadingLevel.AddItem<XUILoadItem>().setInfo(msgList[i], UIListView_UploadingLevel, i + 1);
            }
            // Here the tip is closed with Shut after rendering, not with CloseDialogLoading before
            // parsing.
            UITipsWindow.Instance.Shut();
        }, (e) =>
        {
            // Failure shows a fixed message rather than the error text.
            UITipsWindow.Instance.ShowDialog("请求关卡数据失败");
        }, () =>
        {
            var messageData = new MessageData();
            messageData.AddInt(xUserInfoData.id);
            messageData.AddInt(1);
            return messageData;
        });
    }
}

/// <summary>
/// Row for a saved map: shows name, date, difficulty and type labels and the description read from
/// the map's metadata, and offers edit, remove and upload. SetInfo stores the map that all three
/// button handlers work on.
/// </summary>
public class XUIUnloadItem : MonoBehaviour
{
    public RawImage imageCapture;//展示关卡截图

    public Text levelNameText;//关卡名
    public Text dateText;//关卡日期
    public Button buttonEdit;//编辑按钮
    public Button buttonUpLoad;//上传按钮
    public Button buttonRemove;//移除按钮

    /// <summary>
    /// Map shown by this row, set by SetInfo.
    /// </summary>
    private SceneMapList sceneMaplist;

    //关卡标签
    public UIText uITextLabelOne;//难易度
    public UIText uITextLabelTwo;//玩法
    public UIText uITextDescribe;//关卡简介
    // Use this for initialization
    void Start()
    {
        buttonEdit.onClick.AddListener(OnEditClick);
        buttonUpLoad.onClick.AddListener(OnUpLoadClick);
        buttonRemove.onClick.AddListener(OnRemoveClick);
    }

    void Update()
    {

    }

    public void SetInfo(SceneMapList mapList)
    {
        sceneMaplist = mapList;
        // Falls back to the map id when the name is empty.
        levelNameText.text = mapList.mapName == "" ? mapList.mapID : mapList.mapName;
        dateText.text = mapList.mapDate;
        // Upload button visibility follows the map's isUpLoad flag.
        buttonUpLoad.gameObject.SetActive(mapList.isUpLoad);

        // Metadata value "0" means no difficulty set and shows a placeholder; otherwise the value
        // is offset by 1000 to form the label id, e.g. "2" becomes "1002".
        if (ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelDifficulty") == "0")
        {
            uITextLabelOne.text = "- -";
        }
        else
        {
            uITextLabelOne.text = XLabelUtils.LabelType((int.Parse(ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelDifficulty")) + 1000).ToString());
        }

        // Type uses the same rule with offset 1003, e.g. "1" becomes "1004".
        if (ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelType") == "0")
        {
            uITextLabelTwo.text = "- -";
        }
        else
        {
            uITextLabelTwo.text = XLabelUtils.LabelType((int.Parse(ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelType")) + 1003).ToString());
        }

        uITextDescribe.text = ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_describe");
    }

    /// <summary>
    /// Sets the edit game status and stores the map id in the static ChartManager.selectEditMap
    /// before loading EditScene asynchronously.
    /// </summary>
    private void OnEditClick()
    {
        if (sceneMaplist != null)
        {
            GameCenter.Instance.GameStatus = GameStatus.Edit;
            ChartManager.selectEditMap = sceneMaplist.mapID;
            GameCenter.Instance.LoadSceneAsync("EditScene");
        }
    }

    //移除按钮
    private void OnRemoveClick()
    {
        // Asks for confirmation; on yes, ChangeMapListUpLoad is called for the map and the edit
        // panel removes this row's GameObject, while cancel does nothing.
        UITipsWindow.Instance.ShowDialog("是否删除 " + sceneMaplist.mapName + " 这个关卡？", () =>
        {
            ChartManager.Instance.ChangeMapListUpLoad(sceneMaplist.mapID);
            HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelEdit>().RemoveUnLoadItem(gameObject);
        }, () =>
        {

        });
    }

    //上传按钮
    private void OnUpLoadClick()
    {
        // Builds the upload payload from the map's metadata, then asks for confirmation before
        // posting it to upload_level.
        if (sceneMaplist != null)
        {
            Debug.Log("+++++++++++++++++++++++++++++++" + sceneMaplist.mapID);
            XUploadMapData xUploadMapData = new XUploadMapData();
            xUploadMapData.levelName = sceneMaplist.mapName;
            xUploadMapData.LUUID = sceneMaplist.mapID;
            xUploadMapData.uid = XUserInfoManager.XUserInfo.id;
            xUploadMapData.description = ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_describe");
            // playTime is always sent as 10.
            xUploadMapData.playTime = 10;
            // levelLabel is "difficulty,type" with the same offsets as SetInfo and -1 for an unset
            // part; e.g. difficulty "0" and type "2" give "-1,1005", difficulty "3" and type "0"
            // give "1003,-1", both unset give "-1,-1".
            if (ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelDifficulty") == "0" && ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelType") != "0")
            {
                xUploadMapData.levelLabel = "-1," + (int.Parse(ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelType")) + 1003);
            }
            else if (ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelType") == "0" && ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelDifficulty") != "0")
            {
                xUploadMapData.levelLabel = (int.Parse(ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelDifficulty")) + 1000) + ",-1";
            }
            else if (ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelType") == "0" && ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelDifficulty") == "0")
            {
                xUploadMapData.levelLabel = "-1,-1";
            }
            else
            {
                xUploadMapData.levelLabel = (int.Parse(ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelDifficulty")) + 1000) + "," + (int.Parse(ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelType")) + 1003);
            }
            // Raw map bytes are copied into a new list for the payload.
            xUploadMapData.mapbytes = ChartManager.Instance.ReadSceneOfBytes(sceneMaplist.mapID).ToList();

            string jiangchiText = ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_jiangchi");
            // Jackpot value is looked up in ChartManager.JiangchiMap by the set_jiangchi metadata
            // text.
            xUploadMapData.jackpot = ChartManager.JiangchiMap[jiangchiText];
            UITipsWindow.Instance.ShowDialog("是否上传此关卡?", () =>
            {
                UITipsWindow.Instance.ShowDialogLoading("正在上传请稍后");
                BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("upload_level"), (bytes) =>
                {
                    // Reply int 1 means failure; any other value is treated as success.
                    if (MessageData.CreateMessage(bytes).GetInt() == 1)
                    { //关卡上传失败
                        UITipsWindow.Instance.ShowDialog("关卡上传失败", true);
                        return;
                    }
                    UITipsWindow.Instance.ShowDialog((ChartManager.Instance.GetTextInfoByID("300403") as defaultCNTable).content, true);
                    // On success the map's upload flag is changed, this row is removed from the
                    // edit panel and its upload button hidden.
                    ChartManager.Instance.ChangeMapListUpLoad(xUploadMapData.LUUID);
                    HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelEdit>().RemoveUnLoadItem(gameObject);
                    buttonUpLoad.gameObject.SetActive(false);
                }, (error) =>
                {
                    // Network errors show the text with a callback that shuts the tips window.
                    UITipsWindow.Instance.ShowDialog(error, () =>
                    {
                        UITipsWindow.Instance.Shut();
                    });
                }, () =>
                {
                    return xUploadMapData;
                });
            }, () =>
            {

            }, TipWindowType.Dialog, "提示");
        }
    }
}

/// <summary>
/// Payload of upload_level, returned by the request body callback in OnUpLoadClick; levelLabel
/// holds the "difficulty,type" pair and mapbytes the raw map data.
/// </summary>
public class XUploadMapData
{
    public int uid;
    public string LUUID = "";
    public string levelName = "";
    public string description = "";
    public int playTime;
    public int jackpot;
    public string levelLabel = "";
    public List<Byte> mapbytes = new List<byte>();
}

//用户关卡数据
public class XUserLevelVo
{
    /// <summary>
    /// Level row data filled by Pakcet2Object in the uploaded, liked and recommended level requests
    /// and handed to the list items.
    /// </summary>
    public int uid;
    public string head;
    public string userName;
    public int levelId;
    public string levelName;
    public string levelScreenshotUrl;

    public string levelLabel;//关卡标签

    public string levelUrl;
    public int levelPraiseNum;//赞
    public int levelCommentNum;//评论
    public int levelMoneyoneNum;//金钱
    public int levelMoneytwoNum;//宝石
    public int levelChanllengeNum;//挑战
    public int levelPassedNum;//通关数
    //用户自己情况
    public int isPassed;
    public int isPraise;
    public int isComment;
    public string updateTime;
}

//关卡简介
public class XLevelSynopsisVo
{
    public int lid;
    public int money;//钱
    public int ChallageNum;//挑战数
    public int passedNum;//通关数
    /// <summary>
    /// Starts as an empty record, so lpv is not null on a new object.
    /// </summary>
    public XLevelPlayedVo lpv = new XLevelPlayedVo();
}


public class XLevelPlayedVo
{
    public int lid;
    public string head = "0";//头像
    public string username = "";
    public int playTime;
}

//关卡详情
public class XLevelDetailsVo
{
    public int uid;
    public string head;
    public string userName = "";
    public int levelId;
    public string levelName = "";
    public string levelUrl;
    public string Leveldescribe = "-1";
    public string levelLabel = "";
    public int levelPraiseNum;// 赞
    public int levelMoneyoneNum;// 钱
    public int levelChanllengeNum;// 挑战
    public int levelPassedNum;// 通关数
    public int isPassed;//自己状态 //-1 无  0 没通关  1 已经通关 下同
    public int isPraise;//自己状态//-1 无  0 没通关  1 已经通关 下同
    public int isCollect;//自己状态//-1 无  0 没通关  1 已经通关 下同
    public int isLabel0;//自己状态
    public string updateTime;
    public int myTime;
    public PlayerVo playerVo;
}

//玩家信息 Vo
public class PlayerVo
{
    public int uid = -1;
    public string head = "";
    public string username = "";
}



//关卡留言
public class XLevelCommentVo
{
    public int uid;
    public string head;
    public string username;//留言者的昵称
    public string text;//留言内容
    public string createTime;//留言日期
}


//关卡挑战记录
public class XLevelPlayVo
{
    public int lid = -1;
    public string head = "0";//头像
    public string username = "";
    public int playTime;

}

//关卡挑战记录
public class XLevelRecordVo
{
    public int uid;
    public string head;
    public string username;
    public int playTime; //玩家得分
}

///成就目标表
public class AchievementTables
{
    /// ID
    public int id;
    /// 名字
    public string name;
    /// 类型 1 第一次设计 2设计次数超过 3 第一次游玩 4 游玩次数超过 5 关注1个玩家 6 第一次挑战获胜 7 挑战获胜超过 8 关卡被喜欢 9 喜欢超过 10 关卡被评论 11 评论超过
    public int type;
    /// 具体需求数据
    public int requirement;
    /// 奖励物品
    public int rewardGoods;
    /// 奖励物品数量
    public int rewardNum;
}
//冒险总目标登记表
public class AdventureTables {
    public int id;
    public string name;
    public string reward;
    public int Plot;
    public string icon;
    // ID来源于冒险任务表ID
}
//成就
public class XAchievementUserVo {
    public int oNum;//初次设计
    public int cNum;//设计次数超过
    public int uNum;//初次游玩
    public int gpNum;//游玩次数超过
    public int pNum;//挑战胜利
    public int coNum;//胜利超过
    /// <summary>
    /// Per-label counts, one XLabelVo each.
    /// </summary>
    public List<XLabelVo> list;
    public int pointNum;
    public int allPointNum;
}
/// <summary>
/// Serializable element type shared by the label lists of XAchievementUserVo and XEveryDayTaskVo.
/// </summary>
[Serializable]
//用户关卡成绩标签
public class XLabelVo
{
    public int labelId;
    public int labelNum;
}
//关卡排行
public class XLevelRankingVo {
    public int index;
    public int uid = -1;
    public string username = "";
    public string head = "";
    /// <summary>
    /// rankingNum and uid start at -1 and istrue at 1 on a new entry.
    /// </summary>
    public int rankingNum = -1;
    public int istrue = 1;
}
public class XLevelRankingUserVo {
    public XLevelRankingVo lkv;
    public List<XLevelRankingVo> list;
    public int isContain;
}
public class XLevelEmail {
    public int id;
    public string emailTitle;//邮件标题
    public string emailText;//邮件内容
    public string sendTime;//发送时间
    public int sendUserId;//发送者id
    public string sendUserName;//发送者名字
    public int reciveId;//接收人id
    public string reciveUserName;//接收人名字
    public int goodsId;//物品id
    public int goodsNum;//物品数量
    public int isRead;//是否读取 1是已读
    public int isReceive;//是否领取 1是已领取
    public int idDel;//是否删除 1是已删除
}

public class XFeedback {
    public int id;
    public int userId;
    public string playerText;
    public string officalText;
    public int bugId;
    public string createTime;
    public string updateTime;
}

public class ActivityTable
{ //task_daily_activity
    public int id;
    public string name;
    public string condition;
    public int RewardItemsID;
    public int RewardNumber;
    public int type;
}

public class XShop
{
    /// 物品ID
    public int id;
    /// 物品名字
    public string goodsName;
    /// 物品类型
    public int goodsType;
    /// 物品描述
    public string goodsDescribe;
    /// 物品价格
    public int goodsPrice;
    /// 购买数量
    public int goodsNum;
    /// 物品图片
    public string goodsImg;
}
/// 总表
public class ShopTables {
    /// 唯一ID
    public int id;
    /// 物品类型 1填字图库 2装饰气泡 3装饰头像框
    public int ItemType;
    /// 物品名称
    public string ItemName;
    /// 购买价格
    public int ItemPrice;
    /// 货币类型1钻石(点券)2金币3奖券时间
    public int CurrencySettlement;
    /// 增加图片
    public string ItemPicture;
    /// 删除图片素材
    public string ItemDescribe;
    /// 点卷图片
    public string ItemTime;
    /// 数量
    public int Number;
}

/// 物品登记表
public class ItemTables {
    /// 唯一ID
    public int id;
    /// 物品类型 1填字图库 2装饰气泡 3装饰头像框
    public int ItemType;
    /// 物品名称
    public string ItemName;
    /// 购买价格
    public int ItemPrice;
    /// 货币类型1钻石(点券)2金币3奖券时间
    public int CurrencySettlement;
    /// 增加图片
    public string ItemPicture;
    /// 删除图片素材
    public string ItemDescribe;
    /// 点卷图片
    public string ItemTime;
    /// 数量
    public int Number;
}

public class XPictureFrameItems
{
    public int id;
}
public class XShopItemID
{
    public int id;
}

//用户的物品数据 背包数据
public class XUserGoodsVo
{
    public int ugid;
    public int gid;
    public int gtype;
    public int gnum;
}

public class XSkinTable
{
    public int id;
    public int type;
    public string path;
    public string name;
    public string describe;
}


///用户每日任务进度数据
public class XEveryDayTaskVo {
    public int uid;
    public int uploadNum;
    public int challNum;
    public int praiseNum;
    public int CommentNum;
    public int OnlineTime;
    public List<XLabelVo> list;
}

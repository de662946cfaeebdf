/*
 * Shows two lists for the logged-in player: on the left, the players they follow, and on the
 * right, a feed of level entries from the server, plus a form for posting a text update.
 * OnPanelDisplay fills the left list and loads the player's own feed. Clicking a followed player
 * reloads the right list with that player's entries through LoadingInfomationData. Each feed row
 * fetches its preview separately through LoadLevelsData and gets buttons to comment on, collect or
 * start the level. Starting goes through the server gold check in CheckGoldIsEnough, then
 * LoadLevel hands the level to GameCenter and opens EditScene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelMysubscribe : UIPanelExtension
{
   public GameObject levelItem;
   public GameObject textItem;
   public UIListView listViewLeft;
   public UIListView listViewRight;
   /// <summary>
   /// Hidden again once the server accepts a post.
   /// </summary>
   public GameObject panelPublish;
   public Button btnPublish;
   public Button btnViewAll;
   public Text textTitle;
   public InputField inputfield;
   /// <summary>
   /// Shown only when the followed-player reply contains no entries.
   /// </summary>
   public GameObject tips;
   /// <summary>
   /// Rebinds a left-list row so a click retitles the right side with the player's name and reloads
   /// it with that player's entries, passing 0 for both isAll and isText. RemoveAllListeners keeps
   /// a single handler when the same button is bound again.
   /// </summary>
   void InitLeftButtonEvent(Button button, GameUserVo user)
    {
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            textTitle.text = user.name + "的动态";
            LoadingInfomationData(user.id, 0, 0);
        });
    }
   public override void OnPanelCreate()
   {
        base.OnPanelCreate();
        listViewLeft.Init();
        listViewRight.Init();

        // A post needs text that passes GameUtils.StrCheck and is longer than four characters, so
        // "abcd" is rejected and "abcde" is sent. The payload is the logged-in user id followed by
        // the text.
        btnPublish.onClick.AddListener(() => {

            if (GameUtils.StrCheck(inputfield.text))
            {
                if (inputfield.text.Length > 4)
                {
                    UITipsWindow.Instance.ShowDialogLoading("提交中...");
                    BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("sendDynamics"), (s) => {
                        int result = 0;
                        MessageData msgBody = MessageData.CreateMessage(s);
                        // The first int of the reply is the result code, and 0 means the post was
                        // stored. Any other value leaves the text in the field so it can be sent
                        // again.
                        result = msgBody.GetInt();
                        UITipsWindow.Instance.Shut();
                        if (result == 0)
                        {
                            inputfield.text = "";
                            UITipsWindow.Instance.ShowDialog("提交成功！", true);
                            panelPublish.SetActive(false);
                        }
                        else
                        {
                            UITipsWindow.Instance.ShowDialog("提交失败！", true);
                        }
                        
                      }, (e) => {
                          UITipsWindow.Instance.ShowDialog(e, true);
                      }, () => {
                          MessageData msgBody = new MessageData();
                          msgBody.AddInt(UserInfoManager.userinfo.id);
                          msgBody.AddString(inputfield.text);
                          return msgBody;
                      });
                }
                else
                {
                    UITipsWindow.Instance.ShowDialog("内容不能小于5个字符", true);
                }
            }
            else
            {
                UITipsWindow.Instance.ShowDialog("内容不合法！", true);
            }
        });
    }

   public override void OnPanelDisplay()
   {
        base.OnPanelDisplay();
        // Both lists are cleared first because the reply handlers below only append rows.
        listViewLeft.ClearItems();
        listViewRight.ClearItems();

        // Followed players are requested for the logged-in user id. Errors are ignored, so on
        // failure the left list stays empty and tips keeps its previous state.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_subscripting_player"), (s)=> 
        {
            MessageData msgBody = MessageData.CreateMessage(s);
            List<GameUserVo> values = new List<GameUserVo>();
            msgBody.Pakcet2Object(values);

            tips.SetActive(values.Count == 0);

            for (int i = 0; i < values.Count; i++)
            {
                LuaUIItem item = listViewLeft.AddItem<LuaUIItem>();
                item.gameObject.SetActive(true);
                // heard is parsed as an int index into UserInfoManager.avatars. The name found
                // there is used both as the sprite name and as the last segment of its path under
                // Texture/2019/UI/. A non-numeric value makes int.Parse throw, and the remaining
                // rows are not filled.
                item.GetItem("avatar").GetComponent<Image>().sprite = AssetManager.Instance.LoadSprite(UserInfoManager.avatars[int.Parse(values[i].heard)], "Texture/2019/UI/" + UserInfoManager.avatars[int.Parse(values[i].heard)]);
                item.GetItem("name").GetComponent<Text>().text = values[i].name;

                // The row's inner button toggles following for this player, while a click on the
                // row itself opens that player's feed.
                SubscribeUser(item.GetItem("button").GetComponent<Button>(), values[i].id);
                InitLeftButtonEvent(item.GetComponent<Button>(), values[i]);
            }
        }, (e)=> { }, ()=>UserInfoManager.userinfo.id);

        // Runs alongside the request above rather than after its reply, loading the logged-in
        // player's own feed with isAll set to 1.
        LoadingInfomationData(UserInfoManager.userinfo.id, 1, 0);
   }

   /// <summary>
   /// Clears and refills the right list. The payload order isAll, isText, userId is the order in
   /// which the values are written to the request.
   /// </summary>
   public void LoadingInfomationData(int userId, int isAll, int isText)
   {
        listViewRight.ClearItems();
        // Rows added below are instances of levelItem.
        listViewRight.listItem = levelItem;
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("user_level_dynamics"), (s) =>
        {
            MessageData msgBody = MessageData.CreateMessage(s);
            List<LevelDynamicsVo> values = new List<LevelDynamicsVo>();
            msgBody.Pakcet2Object(values);

            Debug.Log("levelDynamics " + values.Count);
            for (int i = 0; i < values.Count; i++)
            {
                GameObject go = listViewRight.AddItem();
                go.SetActive(true);
                var item = go.GetComponent<LuaUIItem>();

                item.GetItem("avatar").GetComponent<Image>().sprite = AssetManager.Instance.LoadSprite(UserInfoManager.avatars[int.Parse(values[i].headid)], "Texture/2019/UI/" + UserInfoManager.avatars[int.Parse(values[i].headid)]);
                item.GetItem("username").GetComponent<Text>().text = values[i].name;
                item.GetItem("levelname").GetComponent<Text>().text = values[i].levelName;
                item.GetItem("rewardpool").GetComponent<Text>().text = values[i].jackpot + "";
                item.GetItem("textplayedcount").GetComponent<Text>().text = values[i].playedcount + "";
                item.GetItem("textlike").GetComponent<Text>().text = values[i].praise + "";
                item.GetItem("textdate").GetComponent<Text>().text = values[i].createTime ?? "";
                // fee is a tenth of the jackpot, truncated and kept within 0..500: a jackpot of 45
                // gives 4, 3000 gives 300 and 8000 gives 500.
                item.GetItem("fee").GetComponent<Text>().text = Mathf.Clamp((int)(values[i].jackpot * 0.1), 0, 500) + "";
                // The preview comes back in its own later request, so the row shows its template
                // image until then.
                LoadLevelsData(values[i].levelurl, item.GetItem("preview").GetComponent<RawImage>());

                Button buttonStart = item.GetItem("buttonstart").GetComponent<Button>();
                Button buttonComment = item.GetItem("buttoncomment").GetComponent<Button>();
                Button buttonCollection = item.GetItem("buttoncollection").GetComponent<Button>();
                buttonComment.GetComponentInChildren<Text>().text = "评论(" + values[i].textNum + ")";
                // The comment button receives the entry's isIndex value, the start button a level
                // record built from the entry, and the collect button the entry's lid.
                setButtonCommentListener(buttonComment, values[i].isIndex);
                setButtonStartListener(buttonStart, ToUserLevelVo(values[i]));
                SetButtonCollectionListener(buttonCollection, values[i].lid);
            }

        }, (e)=> { }, () =>
        {
            MessageData msgBody = new MessageData();
            msgBody.AddInt(isAll);
            msgBody.AddInt(isText);
            msgBody.AddInt(userId);
            return msgBody;
        });
   }
    /// <summary>
    /// Copies a feed entry's url, level name, lid and isIndex into the level record that the start
    /// flow passes on to GameCenter.
    /// </summary>
    public XUserLevelVo ToUserLevelVo(LevelDynamicsVo levelDynamics)
    {
        XUserLevelVo userLevel = new XUserLevelVo();
        userLevel.levelName = levelDynamics.name;
        userLevel.levelUrl = levelDynamics.levelurl;
        userLevel.levelName = levelDynamics.levelName;
        userLevel.levelId = levelDynamics.lid;
        userLevel.isPassed = levelDynamics.isIndex;
        return userLevel;
    }

    private void setButtonStartListener(Button btn, XUserLevelVo userLevel)
    {
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            CheckGoldIsEnough(userLevel.levelId, userLevel.levelUrl, userLevel);
        });
    }
    /// <summary>
    /// Opens the UIPanelLevelComment child panel and passes the given id as its display data.
    /// </summary>
    private void setButtonCommentListener(Button btn, int levelId)
    {
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            BasePanel.windowParent.GetChildPanel("UIPanelLevelComment").Display(levelId);
        });
    }


    /// <summary>
    /// The collect button's label serves as its state. The request sends 0 while the label reads
    /// "收藏" and 1 otherwise, followed by the user id and level id. The success handler then swaps
    /// the label between "收藏" and "已收藏", so the next click sends the other flag.
    /// </summary>
    private void SetButtonCollectionListener(Button btn, int levelId)
    {
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => {
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("collect_level"), (s) =>
            {
                btn.GetComponentInChildren<Text>().text = btn.GetComponentInChildren<Text>().text == "已收藏" ? "收藏" : "已收藏";

            }, (e) =>
            {
                UITipsWindow.Instance.ShowDialog(e, true);
            }, () =>
            {
                MessageData msgBody = new MessageData();
                msgBody.AddInt(btn.GetComponentInChildren<Text>().text == "收藏" ? 0 : 1);
                msgBody.AddInt(UserInfoManager.userinfo.id);
                msgBody.AddInt(levelId);
                return msgBody;
            });
        });
    }

    /// <summary>
    /// Uses the same label-as-state toggle for following: it sends 0 while the label reads "关注" and
    /// 1 for any other label. The label flips only on success, and failures are dropped without a
    /// message.
    /// </summary>
    private void SubscribeUser(Button btnSubScript, int subscribeId)
    {
        btnSubScript.onClick.RemoveAllListeners();
        btnSubScript.onClick.AddListener(() => {
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("subscripting_player"), (s) =>
            {
                // 关注
                btnSubScript.GetComponentInChildren<Text>().text = btnSubScript.GetComponentInChildren<Text>().text == "关注" ? "不关注" : "关注";

            }, (e) =>
            {


            }, () =>
            {
                MessageData msgBody = new MessageData();
                msgBody.AddInt(btnSubScript.GetComponentInChildren<Text>().text == "关注" ? 0 : 1);
                msgBody.AddInt(UserInfoManager.userinfo.id); // login UserId
                msgBody.AddInt(subscribeId);
                return msgBody;
            });
        });
    }

    public override void OnPanelShut()
   {
        base.OnPanelShut();
        listViewLeft.ClearItems();
        listViewRight.ClearItems();
   }

    /// <summary>
    /// Downloads the level file at url, reads its "capture" meta value as Base64 image bytes and
    /// shows them on rawImage. LoadImage resizes the texture to the decoded image, so 75x50 is only
    /// the starting size. Download errors are ignored, and a value that is not valid Base64 makes
    /// FromBase64String throw.
    /// </summary>
    public void LoadLevelsData(string url, RawImage rawImage)
    {
        BerryNetObj.Instance.HttpGetBytes(url, 
        (b) =>
        {
            MessageData messageData = MessageData.CreateMessage(b);
            EditSceneInfo editSceneInfo = new EditSceneInfo();
            messageData.Pakcet2Object(editSceneInfo);

            byte[] bytes = System.Convert.FromBase64String(editSceneInfo.GetMetaValue("capture"));
            Texture2D texture2D = new Texture2D(75, 50, TextureFormat.RGB24, false);
            texture2D.LoadImage(bytes);
            rawImage.texture = texture2D;

        }, (e) =>
        {

        });
    }

    /// <summary>
    /// Sends the user id and level id to the server to check whether the player can enter. A reply
    /// of 0 closes the loading dialog and continues to LoadLevel; any other value shows the
    /// not-enough-gold message.
    /// </summary>
    private void CheckGoldIsEnough(int levelID, string levelUrl, XUserLevelVo userLevel)
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("before_challengeAccounts_level"), (b) =>
        {
            MessageData msgBody = MessageData.CreateMessage(b);
            int ret = msgBody.GetInt();
            if (ret == 0)
            {
                UITipsWindow.Instance.CloseDialogLoading();
                LoadLevel(levelUrl, userLevel);
            }
            else
            {
                UITipsWindow.Instance.ShowDialog("没有足够的金币", true);
            }
        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        }, () =>
            {
                MessageData msgBody = new MessageData();
                msgBody.AddInt(UserInfoManager.userinfo.id);
                msgBody.AddInt(levelID);
                return msgBody;
            });
    }

    /// <summary>
    /// Downloads the raw level bytes and gives them to GameCenter, together with the level record
    /// and the Gaming status, before the EditScene load begins. A failed download shows the error
    /// text instead.
    /// </summary>
    private void LoadLevel(string levelUrl, XUserLevelVo userLevel)
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpGetBytes(levelUrl, (b) =>
        {
            UITipsWindow.Instance.CloseDialogLoading();
            GameCenter.Instance.PutSceneInfo(b);
            GameCenter.Instance.PutPalyerLevel(userLevel);
            GameCenter.Instance.GameStatus = GameStatus.Gaming;
            GameCenter.Instance.LoadSceneAsync("EditScene");
        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        });
    }
}

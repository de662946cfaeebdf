/*
 * Shows one player's home page: the profile counts, avatar and follow button come from the
 * user_home reply, followed by a list of that player's levels. The player id arrives as display
 * data. An id of -1 hides the follow button and makes Start open a level in Test status without
 * the gold check, while any other id goes through the server check and Gaming status. Two buttons
 * refill the shared list with either the shown player's levels or the logged-in player's collected
 * levels. Every level row is built the same way, and each fetches its preview in a separate
 * download.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelSelfInfomation : UIPanelExtension
{
   /// <summary>
   /// The id passed to OnPanelDisplay; -1 selects the Test path in CheckGoldIsEnough.
   /// </summary>
   int userId;
   public UIListView listView;
   public Button btnSubScript;
   public Button btnMyLevel;
   public Button btnMyCollection;
   public Image image;
   public Text textUsername;
   public Text textID;
   public Text textSubscriptNum;
   public Text textFocse;
   public Text textDesign;
   public Text textPass;

   /// <summary>
   /// Filled in place by each user_home reply and read later by the My Levels button.
   /// </summary>
   UserHomeInfoVo userHomeInfo = new UserHomeInfoVo();
   public override void OnPanelCreate()
   {
        base.OnPanelCreate();
        listView.Init();
        // The follow request sends 0 while the label reads "关注" and 1 for any other label, then
        // the logged-in id and the id in textID, which the user_home reply sets. On success the
        // label changes from "关注" to "不关注" and from any other text to "关注". So a label of "取消关注"
        // sends 1 and then reads "关注".
        btnSubScript.onClick.AddListener(() => {
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("subscripting_player"), (b) =>
            {
                btnSubScript.GetComponentInChildren<Text>().text = btnSubScript.GetComponentInChildren<Text>().text == "关注" ? "不关注" : "关注";

            }, (e) =>
            {


            }, () =>
            {
                MessageData msgBody = new MessageData();
                msgBody.AddInt(btnSubScript.GetComponentInChildren<Text>().text == "关注" ? 0 : 1);
                msgBody.AddInt(UserInfoManager.userinfo.id); // login UserId
                msgBody.AddInt(int.Parse(textID.text));
                return msgBody;
            });
        });

        // The loaders append rows without clearing, so each button clears the list before its
        // request.
        btnMyLevel.onClick.AddListener(() => {
            listView.ClearItems();
            // Uses the id from the last home reply, whereas My Collection uses the logged-in
            // player's id.
            LoadLevelList(userHomeInfo.userId);
        });

        btnMyCollection.onClick.AddListener(() => {
            listView.ClearItems();
            GetUserCollectLevel(UserInfoManager.userinfo.id);
        });
   }

   public override void OnPanelDisplay(object data)
   {
        base.OnPanelDisplay(data);
        // data must be a boxed int; any other value makes the unboxing throw.
        userId = (int)data;
        btnSubScript.gameObject.SetActive(!(userId == -1));
        listView.ClearItems();

        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("user_home"), (s) =>
        {
            MessageData msgBody = MessageData.CreateMessage(s);
            // Reuses the single userHomeInfo instance, so it holds the previous reply's values
            // until this reply overwrites them.
            msgBody.Pakcet2Object(userHomeInfo);

            textUsername.text = userHomeInfo.name;
            textID.text = userHomeInfo.userId + "";
            textSubscriptNum.text = userHomeInfo.fansNum + "";
            textFocse.text = userHomeInfo.followNum + "";
            textDesign.text = userHomeInfo.designNum + "";
            textPass.text = userHomeInfo.levelpassNum + "";

            // headid is parsed as an index into UserInfoManager.avatars, and the name found there
            // is used for both the sprite and its path. A non-numeric value makes int.Parse throw.
            image.sprite = AssetManager.Instance.LoadSprite(UserInfoManager.avatars[int.Parse(userHomeInfo.headid)], "Texture/2019/UI/" + UserInfoManager.avatars[int.Parse(userHomeInfo.headid)]);
            // An isDynamics value of 0 shows the cancel label; any other value shows the follow
            // label.
            btnSubScript.GetComponentInChildren<Text>(true).text = userHomeInfo.isDynamics == 0 ? "取消关注" : "关注";

            // The level list is requested only after the home reply arrives, using the id the
            // server returned.
            LoadLevelList(userHomeInfo.userId);

        }, (e) =>
        {

        }, () =>
        {
            MessageData msgBody = new MessageData();
            msgBody.AddInt(UserInfoManager.userinfo.id);
            msgBody.AddInt(userId);
            return msgBody;
        });
    }

    /// <summary>
    /// Appends one row for each level of the given player without clearing the list. The request is
    /// silently dropped on error.
    /// </summary>
    private void LoadLevelList(int userID)
    {
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("user_home_level"), (s) =>
        {
            MessageData msgBody = MessageData.CreateMessage(s);
            List<LevelDynamicsVo> values = new List<LevelDynamicsVo>();
            msgBody.Pakcet2Object(values);

            for (int i = 0; i < values.Count; i++)
            {
                GameObject go = listView.AddItem();
                go.SetActive(true);
                var item = go.GetComponent<LuaUIItem>();

                item.GetItem("avatar").GetComponent<Image>().sprite = AssetManager.Instance.LoadSprite(UserInfoManager.avatars[int.Parse(values[i].headid)], "Texture/2019/UI/" + UserInfoManager.avatars[int.Parse(values[i].headid)]);
                item.GetItem("username").GetComponent<Text>().text = values[i].name;
                item.GetItem("levelname").GetComponent<Text>().text = values[i].levelName;
                item.GetItem("rewardpool").GetComponent<Text>().text = values[i].jackpot + "";
                item.GetItem("textlike").GetComponent<Text>().text = values[i].praise + "";
                item.GetItem("textdate").GetComponent<Text>().text = values[i].createTime ?? "";
                item.GetItem("textplayedcount").GetComponent<Text>().text = values[i].playedcount + "";
                // A tenth of the jackpot, truncated and kept within 0..500; for example, a jackpot
                // of 2500 gives 250 and 9000 gives 500.
                item.GetItem("fee").GetComponent<Text>().text = Mathf.Clamp((int)(values[i].jackpot * 0.1), 0, 500) + "";
                LoadLevelsData(values[i].levelurl, item.GetItem("preview").GetComponent<RawImage>());

                Button buttonStart = item.GetItem("buttonstart").GetComponent<Button>();
                setButtonStartListener(buttonStart, ToUserLevelVo(values[i]));
            }
        }, (e) => { }, () => userID);
    }

    /// <summary>
    /// Builds the same rows as LoadLevelList, but from the given player's collected levels.
    /// </summary>
    public void GetUserCollectLevel(int userID)
    {
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_collect_level"), (s) =>
        {
            MessageData msgBody = MessageData.CreateMessage(s);
            List<LevelDynamicsVo> values = new List<LevelDynamicsVo>();
            msgBody.Pakcet2Object(values);

            for (int i = 0; i < values.Count; i++)
            {
                GameObject go = listView.AddItem();
                go.SetActive(true);
                var item = go.GetComponent<LuaUIItem>();

                item.GetItem("avatar").GetComponent<Image>().sprite = AssetManager.Instance.LoadSprite(UserInfoManager.avatars[int.Parse(values[i].headid)], "Texture/2019/UI/" + UserInfoManager.avatars[int.Parse(values[i].headid)]);
                item.GetItem("username").GetComponent<Text>().text = values[i].name;
                item.GetItem("levelname").GetComponent<Text>().text = values[i].levelName;
                item.GetItem("rewardpool").GetComponent<Text>().text = values[i].jackpot + "";
                item.GetItem("textlike").GetComponent<Text>().text = values[i].praise + "";
                item.GetItem("textdate").GetComponent<Text>().text = values[i].createTime ?? "";
                item.GetItem("textplayedcount").GetComponent<Text>().text = values[i].playedcount + "";
                item.GetItem("fee").GetComponent<Text>().text = Mathf.Clamp((int)(values[i].jackpot * 0.1), 0, 500) + "";
                LoadLevelsData(values[i].levelurl, item.GetItem("preview").GetComponent<RawImage>());

                Button buttonStart = item.GetItem("buttonstart").GetComponent<Button>();
                setButtonStartListener(buttonStart, ToUserLevelVo(values[i]));
            }
        }, (e) => { }, () => userID);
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
    /// Downloads the level at url, decodes its "capture" meta value from Base64 and loads it into a
    /// new texture. LoadImage resizes that texture to the image's own size. Download errors are
    /// ignored.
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

    private void CheckGoldIsEnough(int levelID, string levelUrl, XUserLevelVo userLevel)
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        // For -1 no server call is made; the loading dialog stays up while LoadLevel downloads the
        // level.
        if (userId == -1)
        {
            LoadLevel(levelUrl, userLevel, GameStatus.Test);
        }
        else
        {
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("before_challengeAccounts_level"), (b) =>
            {

                MessageData msgBody = MessageData.CreateMessage(b);
                // The reply's first int is 0 when the player may enter; any other value shows the
                // not-enough-gold message.
                int ret = msgBody.GetInt();
                if (ret == 0)
                {
                    UITipsWindow.Instance.CloseDialogLoading();
                    LoadLevel(levelUrl, userLevel, GameStatus.Gaming);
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


    }

    /// <summary>
    /// Stores the raw level bytes, the level record and the given status in GameCenter, then starts
    /// loading EditScene. A failed download shows the error text.
    /// </summary>
    private void LoadLevel(string levelUrl, XUserLevelVo userLevel, GameStatus gameStatus)
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpGetBytes(levelUrl, (b) =>
        {
            UITipsWindow.Instance.CloseDialogLoading();
            GameCenter.Instance.PutSceneInfo(b);
            GameCenter.Instance.PutPalyerLevel(userLevel);
            GameCenter.Instance.GameStatus = gameStatus;
            GameCenter.Instance.LoadSceneAsync("EditScene");
        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        });
    }

    /// <summary>
    /// Builds the record used to start a level from a list entry, mapping url, level name, lid as
    /// levelId and isIndex as isPassed.
    /// </summary>
    public XUserLevelVo ToUserLevelVo(LevelDynamicsVo levelDynamics)
    {
        XUserLevelVo userLevel = new XUserLevelVo();
        userLevel.levelUrl = levelDynamics.levelurl;
        userLevel.levelName = levelDynamics.levelName;
        userLevel.levelId = levelDynamics.lid;
        userLevel.isPassed = levelDynamics.isIndex;
        return userLevel;
    }
}

/*
 * Fills a card for a published level with its name and a preview image pulled from the level file.
 * Its buttons play the level, open a detail panel and, for passed levels, claim gold. setInfo must
 * run before any button is used, because every handler reads the stored XUserLevelVo. Each action
 * runs as an asynchronous request through BerryNetObj. The last lambda of a post builds the
 * request body, and the first handles the reply bytes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Pairs a level's id and name with its fetched details as the payload for the comment panel's
/// Display.
/// </summary>
public class UploadItemData {

    public UserLevelVo userLevel=new UserLevelVo();

    public LevelDetail levelDetail=new LevelDetail();

    /// <summary>
    /// The constructor replaces the field initializer instances with the given objects.
    /// </summary>
    public UploadItemData(UserLevelVo userLevel, LevelDetail levelDetail)
    {
        this.userLevel = userLevel;
        this.levelDetail = levelDetail;
    }
}

public class UIUpLoadItem:MonoBehaviour
{
    public RawImage previewimage;
    public Text text_levelName;
    public Text text_gold;
    public Button btn_gold;
    public Button btn_start;

    public Button btn_detail;
    private XUserLevelVo userLevel;
    
    void Start()
    {
        btn_start.onClick.AddListener(delegate ()
        {
            LoadLevel();
        });
        btn_detail.onClick.AddListener(delegate()
        {
            // Fetches the level's details, using a body of user id then level id, and shows them
            // in the UIPanelCommnet child panel of the enclosing window.
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("level_detail"), (byte[] b) =>
            {
                LevelDetail level = new LevelDetail();
                MessageData ms = MessageData.CreateMessage(b);
                ms.Pakcet2Object(level);
                // Only levelId and levelName are copied into a fresh UserLevelVo for the panel.
                GetComponentInParent<HWindowBase>().GetChildPanelExtension<UIPanelCommnet>().BasePanel.Display(new UploadItemData(new UserLevelVo { levelId = userLevel.levelId, levelName = userLevel.levelName }, level));


            }, (string e) =>
            {

            }, () =>
            {
                MessageData data = new MessageData();
                data.AddInt(XUserInfoManager.XUserInfo.id);
                data.AddInt(userLevel.levelId);
                return data;
            });
        });
    }

    private void Update()
    {
        
    }

    public void setInfo(XUserLevelVo levelinfo)
    {
        userLevel = levelinfo;
        text_levelName.text = levelinfo.levelName;
        LoadPreviewImage(levelinfo.levelUrl);
        // Only isPassed 1 gets a gold handler. For other values the gold button keeps whatever
        // listeners it already has.
        switch (levelinfo.isPassed) {
            case 0:

                break;
            case 1:
                // Clearing first stops a second setInfo call on the same card from adding a second
                // claim request per click.
                btn_gold.onClick.RemoveAllListeners();
                btn_gold.onClick.AddListener(delegate () {
                    BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("player_getgold"), (byte[] b) => {
                        // After a successful claim the active window is refreshed so the gold
                        // shown updates.
                        HWindowManager.Instance.RefirshActiveWindow();
                        UITipsWindow.Instance.ShowDialog("领取成功！",true);

                    }, (string e) =>
                    {
                        UITipsWindow.Instance.ShowDialog(e,true);
                    }, () =>
                    {
                        MessageData data = new MessageData();
                        data.AddInt(XUserInfoManager.XUserInfo.id);
                        data.AddInt(levelinfo.levelId);
                        return data;
                    });
                });
                break;
            case 2:

                break;
        }
    }

    public void LoadPreviewImage(string url)
    {
        Debug.Log(url);

        BerryNetObj.Instance.HttpGetBytes(url, (byte[] b) =>
        {
            
            EditSceneInfo editSceneInfo = new EditSceneInfo();
            MessageData mData = MessageData.CreateMessage(b);
            mData.Pakcet2Object(editSceneInfo);

            // The preview is stored inside the level file as extra scene data under key 1.
            var level_1_picData = editSceneInfo.GetExtraSceneData(1);
            
            byte[] readBinary = level_1_picData.bytes.ToArray();

            Debug.Log(readBinary);
            
            Texture2D tex2D = new Texture2D(75, 50, TextureFormat.RGB24, false);
            // LoadImage decodes PNG or JPG bytes and resizes the texture to the decoded image, so
            // 75 by 50 is only the starting size.
            tex2D.LoadImage(readBinary);

            previewimage.texture = tex2D;


        }, (string e) =>
        {

        });
    }

    void LoadLevel()
    {
        // The loading dialog is closed only on success. On error a message dialog is shown
        // instead.
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpGetBytes(userLevel.levelUrl, (byte[] b) => {
            UITipsWindow.Instance.CloseDialogLoading();
            GameCenter.Instance.PutSceneInfo(b);
            GameCenter.Instance.PutPalyerLevel(userLevel);
            // Status Test, with the scene info and level stored first, is set before the edit
            // scene starts loading.
            GameCenter.Instance.GameStatus = GameStatus.Test;
            GameCenter.Instance.LoadSceneAsync("EditScene");
        }, (string e) => {
            UITipsWindow.Instance.ShowDialog(e,true);
        });
    }
}

/*
 * Drives one entry of an adventure level list built from an AdventureTables row. A click makes a
 * chain of three requests: a pre-play check, a lookup of the official level record, and the
 * download of the level file. Only after all three succeed does it store the data in GameCenter,
 * start the edit scene in Story mode and record the entry's position in XMainScenes.
 */
using UnityEngine;
using UnityEngine.UI;

public class XUIAdventureItem : MonoBehaviour {
    public Text textLevelName;
    public Image imagePreview;
    public GameObject golock;
    public Button buttonEnterLevel;
    /// <summary>
    /// Position passed to SetInfo, stored in XMainScenes.Instance.locationNumber once the level
    /// download succeeds.
    /// </summary>
    private int numberLocation;
    private AdventureTables adventureTables;
    private XUserLevelVo xUserLevelVo;
    public UIText uITextOne;
    public UIText uITextTwo;
    // Start is called before the first frame update
    void Start() {
        buttonEnterLevel.onClick.AddListener(ButtonEnterLevelListener);
    }
    public void SetInfo(int position, AdventureTables adventureTables) {
        numberLocation = position;
        this.adventureTables = adventureTables;
        textLevelName.text = adventureTables.name;
        // SetInfo leaves the enter button non-interactable and the lock hidden.
        buttonEnterLevel.interactable = false;
        golock.SetActive(false);

    }
    void ButtonEnterLevelListener()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("play_level_before"), (byte[] by) =>
        {
            // A first int of 0 from the pre-play check lets the chain continue; anything else
            // shows an enter-failed message.
            if (MessageData.CreateMessage(by).GetInt() == 0)
            {
                BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_official_levle"), (byte[] b) =>
                {
                    XUserLevelVo level = new XUserLevelVo();
                    MessageData mData = MessageData.CreateMessage(b);
                    mData.Pakcet2Object(level);
                    xUserLevelVo = level;

                    // A fresh reader over the same bytes reads the first int again. A value of 0
                    // here is treated as refused, so it shows an illegal-operation message and
                    // stops.
                    if (MessageData.CreateMessage(b).GetInt() == 0)
                    {
                        UITipsWindow.Instance.ShowDialog("非法操作",true);

                        return;
                    }

                    BerryNetObj.Instance.HttpGetBytes(level.levelUrl, (byte[] bytes) =>
                    {
                        UITipsWindow.Instance.CloseDialogLoading();
                        GameCenter.Instance.PutSceneInfo(bytes);
                        GameCenter.Instance.PutPalyerLevel(level);
                        GameCenter.Instance.GameStatus = GameStatus.Story;
                        GameCenter.Instance.LoadSceneAsync("EditScene");

                        Debug.Log("开始赋值" + numberLocation);

                        // Set after LoadSceneAsync is called, within the same callback.
                        XMainScenes.Instance.locationNumber = numberLocation;


                    }, (string e) =>
                    {
                        UITipsWindow.Instance.ShowDialog(e,true);
                    });

                    // Runs as soon as the level download has been started, before its reply
                    // arrives.
                    UITipsWindow.Instance.Shut();


                }, (string e) =>
                {
                    UITipsWindow.Instance.ShowDialog(e,true);
                }, () =>
                {
                    MessageData data = new MessageData();
                    data.AddInt(XUserInfoManager.XUserInfo.id);
                    data.AddInt(adventureTables.id);
                    return data;
                });
            }
            else
            {
                UITipsWindow.Instance.ShowDialog("进入关卡失败",true);
            }
        }, (string e) =>
        {
            UITipsWindow.Instance.ShowDialog(e,true);
        }, () =>
        {
            MessageData data = new MessageData();
            data.AddInt(XUserInfoManager.XUserInfo.id);
            // Pre-play body, in order: user id, the string "0", then the adventure table id.
            data.AddString("0");
            data.AddInt(adventureTables.id);
            return data;
        });
    }
}

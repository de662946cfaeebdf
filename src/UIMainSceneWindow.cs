/*
 * Main-scene window. On creation it wires a button that displays the Canvas_MineUpLoad window,
 * requests the money list into UserInfoManager.mDataList, and shows the user's name and head
 * sprite. OnLoadLevel downloads a level by URL, sets GameCenter to Gaming, and loads EditScene
 * with the parsed data.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIMainSceneWindow : HWindowBase
{
    public Text text_nickname;
    public Button btn_Levels;
    public Image user_head;


    public Button hideBtn;
    protected override void OnCreate()
    {
        base.OnCreate();

        hideBtn.onClick.AddListener(() => {
            HWindowManager.Instance.GetWindow("Canvas_MineUpLoad").Display();
        });
        // Creation does not wait for this reply. The name and head below are set right after the
        // request is sent.
        BerryNetObj.Instance.HttpGetBytes(HttpUrls.GetMoneyList, (data) =>
        {
            MessageData.CreateMessage(data).Pakcet2Object(UserInfoManager.mDataList);
            Debug.Log("-0-----");
        }, (e) =>
        {

        });
        text_nickname.text = UserInfoManager.userinfo.username;

        // The head sprite name is "ui_rank_items_" followed by the heard value, for example
        // "ui_rank_items_3" when heard is 3.
        user_head.sprite = AssetManager.Instance.LoadMultiplySprite("ui_rank_items_" + UserInfoManager.userinfo.heard);
    }

    private void Start()
    {

    }
    public void OnLoadLevel(string url, UserLevel level)
    {
        Debug.Log(url);
        BerryNetObj.Instance.HttpGetBytes(url, (bytes) =>
        {
            GameCenter.Instance.GameStatus = GameStatus.Gaming;
            // The level data is parsed into the shared mEditSceneInfo before the scene load
            // begins.
            HttpUtils.PacketBytes2Object(bytes, GameCenter.Instance.mEditSceneInfo);
            GameCenter.Instance.LoadSceneAsync("EditScene");
        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        });
    }
    protected override void OnWindowEnable()
    {
        base.OnWindowEnable();
       
    }
}

/*
 * Shows a player's feedback conversation and lets them send new feedback. Each display clears the
 * list and refills it from the server with the player's messages and official replies, then
 * appends a fixed official greeting row. A submit adds a row locally at once and then posts the
 * text. Both paths find child objects by path and call InitItem to mirror the layout for the two
 * speakers. Every row therefore needs ImageOther, CommentBody/Text, CommentBody/TextName and
 * CommentBody/TextTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class BugTextVo
{
    public int id;
    /// <summary>
    /// A userId of 1 marks an official reply and selects the official avatar, name and left-hand
    /// layout when rows are built.
    /// </summary>
    public int userId;

    public string playerText;
    /// <summary>
    /// An empty officalText makes the row show playerText instead.
    /// </summary>
    public string officalText;
    public int bugId;
    
    public string createTime;
    public string updateTime;
}
public class UIPanelFeedback : UIPanelExtension
{
    public UIListView listView;
    public InputField inputField;
    public Button buttonSubmit;
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        listView.Init();
        buttonSubmit.onClick.AddListener(delegate ()
        {
            // Only 2 to 20 characters are accepted; a 1-character or 21-character entry is ignored
            // with no message.
            if(inputField.text.Length>=2 && inputField.text.Length<=20)
            {
                GameObject item = listView.AddItem(-1, false);
                item.SetActive(true);
                // The avatar index is parsed from the user's heard string with int.Parse, so a
                // non-numeric value throws before the row is filled.
                item.transform.Find("ImageOther").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/2019/UI/" + UserInfoManager.avatars[int.Parse(UserInfoManager.userinfo.heard)]);
                item.transform.Find("CommentBody/Text").GetComponent<Text>().text = inputField.text;
                item.transform.Find("CommentBody/TextName").GetComponent<Text>().text = UserInfoManager.userinfo.username;
                item.transform.Find("CommentBody/TextTime").GetComponent<Text>().text = DateTime.Now.ToString();
                // Type 2 is simply a value other than 1, which gives the player's right-hand
                // layout.
                InitItem(item,2);
                listView.MoveTop();
                //提交玩家信息
                BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("palyer_bug_text"), (bytes) =>
                {
                }, (error) =>
                {
                    UITipsWindow.Instance.ShowDialog(error, true);
                }, () =>
                {
                    // The payload is the user id then the text. The input is cleared only after
                    // the text has been added, so the posted message keeps what was typed.
                    MessageData data = new MessageData();
                    data.AddInt(UserInfoManager.userinfo.id);
                    data.AddString(inputField.text);
                    inputField.text = "";
                    return data;
                });
            }
           
        });
    }
    /// <summary>
    /// Type 1 puts the avatar first (sibling 0), aligns text left, and places the name at x -240
    /// and the time at x 240. Any other type moves the avatar to sibling 2, aligns right and swaps
    /// the two x offsets. The y of 51.34 is the same for both.
    /// </summary>
    void InitItem(GameObject item,int type)
    {
        item.transform.Find("ImageOther").SetSiblingIndex(type==1?0:2);
        item.transform.Find("CommentBody/Text").GetComponent<Text>().alignment = type==1?TextAnchor.UpperLeft:TextAnchor.UpperRight;
        item.transform.Find("CommentBody/TextName").GetComponent<Text>().alignment = type==1?TextAnchor.UpperLeft:TextAnchor.UpperRight;
        item.transform.Find("CommentBody/TextName").GetComponent<RectTransform>().anchoredPosition = new Vector2(type==1?-240:240,51.34f)  ;
        item.transform.Find("CommentBody/TextTime").GetComponent<RectTransform>().anchoredPosition =new Vector2(type==1?240:-240,51.34f)  ;
    }
    //打开页面 要查询玩家的问题反馈和管理员回复的内容
    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        // Clearing first keeps rows from piling up each time the panel opens.
        listView.ClearItems();
        //根据玩家Id 查询 具体消息
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_palyer_bug_text"), (bytes) =>
        {
            List<BugTextVo> listData = new List<BugTextVo>();
            MessageData dataVo = MessageData.CreateMessage(bytes);
            dataVo.Pakcet2Object(listData);
            for (int i=0;i<listData.Count;i++)
            {
                GameObject item = listView.AddItem(-1, false);
                item.SetActive(true);
                // Rows not from userId 1 use the current player's own avatar and name, not data
                // from the row.
                item.transform.Find("ImageOther").GetComponent<Image>().sprite =listData[i].userId!=1? Resources.Load<Sprite>("Texture/2019/UI/" + UserInfoManager.avatars[int.Parse(UserInfoManager.userinfo.heard)]):Resources.Load<Sprite>("Texture/2019/UI/ui-ico-touxiangguanfang") ;
                item.transform.Find("CommentBody/Text").GetComponent<Text>().text = listData[i].officalText==""?listData[i].playerText:listData[i].officalText;
                    // The row's userId doubles as the layout type, so 1 gives the left layout and
                    // every other id gives the right one.
                    InitItem(item,listData[i].userId);
                item.transform.Find("CommentBody/TextName").GetComponent<Text>().text = listData[i].userId!=1? UserInfoManager.userinfo.username:"官方";
                item.transform.Find("CommentBody/TextTime").GetComponent<Text>().text = listData[i].updateTime;
            }
            // The greeting row is appended after the loaded rows on every successful load and
            // shows the current local time.
            GameObject firstItem = listView.AddItem(-1, false);
            firstItem.SetActive(true);
            firstItem.transform.Find("ImageOther").GetComponent<Image>().sprite =Resources.Load<Sprite>("Texture/2019/UI/ui-ico-touxiangguanfang") ;
            InitItem(firstItem,1);
            firstItem.transform.Find("CommentBody/Text").GetComponent<Text>().text = "您好,感谢您的反馈.邀请您加入官方群,方便玩法交流,有机会获得精美奖品.QQ群:100000000";
            firstItem.transform.Find("CommentBody/TextName").GetComponent<Text>().text = "官方";
            firstItem.transform.Find("CommentBody/TextTime").GetComponent<Text>().text =DateTime.Now.ToString();
            listView.MoveTop();
        }, (error) =>
        {
        }, delegate ()
        {
            return UserInfoManager.userinfo.id;
        });
    }
    public override void OnPanelShut()
    {
        base.OnPanelShut();
    }
    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();
    }
}

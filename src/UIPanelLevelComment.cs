/*
 * Lists the replies for one item and lets the player add a reply. Display takes the item id as its
 * argument, stores it and requests the replies with it. A submit posts that id with the user id
 * and text, and adds the new row only after the server answers successfully.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelLevelComment : UIPanelExtension
{
    public UIListView listView;
    public InputField inputField;
    public Button buttonSubmit;
    /// <summary>
    /// Set on each display; before the first display it is 0, and a submit would send that.
    /// </summary>
    private int id;
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        //给每个评论 添加个图片 姓名 时间
        //给每个评论添加对应物体
        listView.Init();
        buttonSubmit.onClick.AddListener(delegate ()
        {
            if (inputField.text != "")
            {
                BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("dynamics_reply"), (bytes) =>
                {
                    // Rows are filled by child key (avatar, name, time, content) with the player's
                    // own name and today's short date.
                    LuaUIItem item = listView.AddItem<LuaUIItem>();
                    item.gameObject.SetActive(true);
                    item.GetItem("avatar").GetComponent<Image>().sprite = AssetManager.Instance.LoadSprite(UserInfoManager.avatars[int.Parse(UserInfoManager.userinfo.heard)], "Texture/2019/UI/" + UserInfoManager.avatars[int.Parse(UserInfoManager.userinfo.heard)]);
                    item.GetItem("name").GetComponent<Text>().text = UserInfoManager.userinfo.username;
                    item.GetItem("time").GetComponent<Text>().text = DateTime.Now.ToShortDateString();
                    item.GetItem("content").GetComponent<Text>().text = inputField.text;
                    // Cleared only after the content label has read the text.
                    inputField.text = "";
                }, (error) =>
                {
                }, delegate ()
                {
                    MessageData data = new MessageData();
                    // The payload order is item id, user id, then text.
                    data.AddInt(id);
                    data.AddInt(UserInfoManager.userinfo.id);
                    data.AddString(inputField.text);
                    return data;
                });
            }
            else
            {
              UITipsWindow.Instance.ShowDialog("评论内容不能为空！", true);  
            }
        });

    }

     public override void OnPanelDisplay(object data)
     {
        base.OnPanelDisplay(data);
         listView.ClearItems();
          // data must be a boxed int; any other type throws an InvalidCastException here.
          id =(int) data;
        Debug.Log(id);
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("user_level_dynamics_text"), (bytes) =>
        {
            List<CommentDyLVo> listData = new List<CommentDyLVo>();
            MessageData dataVo = MessageData.CreateMessage(bytes);
            dataVo.Pakcet2Object(listData);
            for (int i=0;i< listData.Count;i++)
            {
               LuaUIItem item = listView.AddItem<LuaUIItem>();
            item.gameObject.SetActive(true);
            // Each reply's avatar string is parsed as an index into UserInfoManager.avatars, and
            // the result is used both as the sprite name and in its path.
            item.GetItem("avatar").GetComponent<Image>().sprite = AssetManager.Instance.LoadSprite(UserInfoManager.avatars[int.Parse(listData[i].avatar)], "Texture/2019/UI/" + UserInfoManager.avatars[int.Parse(listData[i].avatar)]);
            item.GetItem("name").GetComponent<Text>().text = listData[i].name;
            item.GetItem("time").GetComponent<Text>().text = listData[i].createTime;
            item.GetItem("content").GetComponent<Text>().text =listData[i].commentText;
            }
         },(error) =>
             {
             }, delegate () {
              return id;
          });
     }
}

/*
 * Shows a panel with friend-list and level-list toggle roots. It can post a request carrying the
 * signed-in user's id and parse the byte reply into a local list of Test objects. Panel create and
 * display only defer to the base panel.
 */
using HotFix_Project;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XUIPanelDynamic : UIPanelExtension
{
    public UIToggleRoot uIToggleRootFriendList;
    public UIToggleRoot uIToggleRootLevelList;
    
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
    }

    public override void OnPanelDisplay(object data)
    {
        base.OnPanelDisplay(data);
    }

    //请求数据
    private void LoadBuddyList()
    {
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL(""), (b) =>
        {
            List<Test> msgList = new List<Test>();
            var msg = MessageData.CreateMessage(b);
            msg.Pakcet2Object(msgList);
        }, (e) =>
        {

        }, () =>
        {
            // The third callback supplies the request body, here just the signed-in user's id.
            return XUserInfoManager.XUserInfo.id;
        });
    }
}

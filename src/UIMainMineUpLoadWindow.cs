/*
 * Lists the current user's own levels. On enable it initialises the list view and shows a loading
 * tip, then posts to MineLevelsUrl with the user id given by the last callback. On success it
 * closes the tip, unpacks the reply bytes into GameLevel objects and passes them to OnLoad, which
 * clears the list view. On failure the tip shows the error text and closes when dismissed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HEngine;
public class UIMainMineUpLoadWindow : HWindowBase
{
    public UIListView uiList;

    protected override void OnWindowEnable()
    {
        uiList.Init();
        base.OnWindowEnable();
        (HWindowManager.Instance.GetWindow("Canvas_Tip") as UITipsWindow).ShowDialog("正在获取关卡列表。。。",()=>{});
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.MineLevelsUrl, (bytes) =>
        {
            // A null reply returns before the tip is shut, so the loading message stays up.
            if(bytes == null)
            {
                return;
            }
            HWindowManager.Instance.GetWindow("Canvas_Tip").Shut();
            MessageData messageData = new MessageData(bytes);
            List<GameLevel> list = new List<GameLevel>();
            messageData.Pakcet2Object(list);
            OnLoad(list);
        }, (error) =>
        {
            (HWindowManager.Instance.GetWindow("Canvas_Tip") as UITipsWindow).ShowDialog(error, () =>
            {
                HWindowManager.Instance.GetWindow("Canvas_Tip").Shut();
            });
        }, () =>
        {
            return UserInfoManager.userinfo.id;
        });


    }

    public void RemoveLevelItem(GameObject item)
    {
        uiList.RemoveItem(item);
    }

    void OnLoad(List<GameLevel> levels)
    {
        uiList.ClearItems();

        foreach (var item in levels)
        {
        }
    }
}

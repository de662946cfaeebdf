/*
 * Challenge mode panel that fills a recommended-levels list view from the server, one page per
 * request. Pressing Space advances the page and posts it with the signed-in user's id. A reply
 * starting with 0 reports no more levels; otherwise the list is rebuilt from the reply and moved a
 * frame later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class newXUIPanelChallengeMode : UIPanelExtension
{
    public UIListView uIListView_Recommend;
    /// <summary>
    /// Page sent with each request; Update increments it before requesting, so the first page sent
    /// is 1.
    /// </summary>
    int page = 0;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            page++;
            RequestRecommendLevelData();
        }   
    }

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();

        
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();

        
    }

    //共用接口
    private List<XUserLevelVo> list = new List<XUserLevelVo>();

    //请求数据 推荐接口
    void RequestRecommendLevelData()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");

        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_recommend_level"), (b) =>
        {
            // The first int is read only as a check; a fresh message is then built from the same
            // bytes for parsing.
            if (MessageData.CreateMessage(b).GetInt() == 0)
            {
                //没有关卡了
                UITipsWindow.Instance.ShowDialog("没有关卡了");
            }
            else
            {
                uIListView_Recommend.ClearItems();
                var msg = MessageData.CreateMessage(b);
                // Rows are rendered from the shared list field that Pakcet2Object fills.
                msg.Pakcet2Object(list);

                //渲染
                for (int i = 0; i < list.Count; i++)
                {
                    uIListView_Recommend.AddItem<XUIChallengeItem>().SetInfo(list[i]);
                }
                
                //延时设置焦点在第一个元素
                StartCoroutine(HTimer.FrameNext(() =>
                {
                    // Runs one frame after the rows are added, then moves the view to position 12
                    // and closes the loading tip.
                    uIListView_Recommend.MoveTo(12);
                    UITipsWindow.Instance.Shut();
                }));
            }
        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog("请求关卡数据失败");
        }, () =>
        {
            var messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            messageData.AddInt(page);
            return messageData;
        });
    }
}

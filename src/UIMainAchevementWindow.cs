/*
 * Achievements window. On enable it fetches the user's achievement progress from AchevementUrl,
 * keeps it in nList and fills the list view. Entries are ordered reached-but-unclaimed first, then
 * in progress, then claimed. After a claim, callers mark the entry with ChangeStatus and call the
 * public Sort to rebuild the list and scroll to the top.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMainAchevementWindow : HWindowBase
{
    public UIListView listView;
    public GameObject descPanel;
    List<NetAchevement> nList = new List<NetAchevement>();
    protected override void OnWindowEnable()
    {
        base.OnWindowEnable();
        listView.Init();
        UITipsWindow.Instance.ShowDialogLoading("正在获取数据");
        ChartManager.Instance.GetAchievementInfo();
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.AchevementUrl, (byte[] b) => {
            List<NetAchevement> netList = new List<NetAchevement>();
            MessageData data = MessageData.CreateMessage(b);
            data.Pakcet2Object(netList);
            UITipsWindow.Instance.CloseDialogLoading();
            nList = netList;
            Sort(netList);
        }, e => {
            UITipsWindow.Instance.ShowDialog(e, true);
        }, () => {
            // The request payload is just the user's id.
            return UserInfoManager.userinfo.id;
        });
    }

    /// <summary>
    /// 将已领取的置底
    /// </summary>
    /// <param name="achId"></param>
    public void ChangeStatus(int achId)
    {
        // This only updates the cached state; the list view changes only when Sort is called
        // afterwards.
        var achievement=nList.Find(v1 => {
            return v1.achId == achId;
        });
        if(achievement!=null)
            achievement.state = 1;
    }
    /// <summary>
    /// 排序成就显示在UI上和点击领取后相应成就上显示领取状态
    /// </summary>
    public void Sort()
    {
        Sort(nList);
        listView.MoveTop();
    }

    private void Sort(List<NetAchevement> netList)
    {
        // Three passes over the same list produce the order. Example: A with plan 5, condition 5,
        // state 0; B with plan 2, condition 5, state 0; and C with state 1 come out as A, B, C.
        listView.ClearItems();
        foreach (var achievement in netList)
        {
            AchievementInfo info = ChartManager.Instance.GetAchievementById(achievement.achId + "");
            if (achievement.plan >= info.condition)
            {
                if (achievement.state == 0)
                    Add(info, achievement);
            }
        }
        foreach (var achievement in netList)
        {
            AchievementInfo info = ChartManager.Instance.GetAchievementById(achievement.achId + "");
            if (achievement.plan >= info.condition)
            {
                continue;
            }
            else
            {
                if (achievement.state == 0)
                    Add(info, achievement);
            }
        }
        // This pass adds exactly the entries with state 1, so an entry whose state is neither 0
        // nor 1 appears in no pass.
        foreach (var achievement in netList)
        {
            AchievementInfo info = ChartManager.Instance.GetAchievementById(achievement.achId + "");
            if (achievement.plan >= info.condition && achievement.state == 0)
            {
                continue;
            }
            else
            {
                if (achievement.state == 1)
                    Add(info, achievement);
            }
        }
    }

    private void Add(AchievementInfo ai, NetAchevement na)
    {
        // Each row gets the static info and descPanel, then the server's plan and state.
        UIMainAchevementItem aitem= listView.AddItem(1, false).GetComponent<UIMainAchevementItem>();
        aitem.SetInfo(ai, descPanel);
        aitem.SetStatus(na.plan, na.state);
    }
    protected override void OnWindowDisable()
    {
        base.OnWindowDisable();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

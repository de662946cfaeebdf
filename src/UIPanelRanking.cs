/*
 * Shows a ranking list whose category is chosen with toggles. Each selection records the index and
 * requests that ranking, and each reply fills the list with UIRankingItem rows. Displaying the
 * panel selects the first toggle, which starts the first load.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class UIPanelRanking : UIPanelExtension
{
   public UIListView uIListView;
   public UIToggleRoot toggleRoot;

    /// <summary>
    /// Index of the ranking selected last; replies for any other index are dropped.
    /// </summary>
    private int selectIndex = 0;

    public override void OnPanelCreate()
   {
        base.OnPanelCreate();
        uIListView.Init();
        toggleRoot.SetToggleSelect(OnToggleSelect);
    }

    public override void OnPanelDisplay()
   {
        base.OnPanelDisplay();
        toggleRoot.SelectToggle(0);

    }

    private void OnToggleSelect(int index)
    {
        selectIndex = index;
        LoadRankingData(selectIndex);
    }

    public override void OnPanelRefersh()
   {
        base.OnPanelRefersh();
   }

    public void LoadRankingData(int type)
    {
        // The reply handler clears the list again, so this step only empties it while the request
        // is pending.
        uIListView.ClearItems();
        Debug.Log("加载排行榜信息" + type);
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("advance_design_challenge_levelrank"), (s) =>
        {
            //已切换到别的榜时丢弃旧榜的回包；每个回包先清空列表，同一榜请求两次也不重复
            if (type != selectIndex)
            {
                return;
            }
            uIListView.ClearItems();
            MessageData msgBody = MessageData.CreateMessage(s);
            List<GameUserVo> values = new List<GameUserVo>();
            msgBody.Pakcet2Object(values);
            for (int i = 0; i < values.Count; i++)
            {
                // Each row receives its position i in the reply, the category and the player data.
                uIListView.AddItem<UIRankingItem>().SetInfo(i, selectIndex, values[i]);
            }
        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        }, () => type);
    }

    public override void OnPanelShut()
   {
        base.OnPanelShut();
        uIListView.ClearItems();
   }
}

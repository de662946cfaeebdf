/*
 * Shows the user's achievement list and point progress, and claims finished achievements in bulk.
 * Each refresh fetches the user's achievement data and adds one XAchievementItem per achievement
 * table row that the server also lists. It then shows the points as text and as a slider ratio.
 * "Claim all" collects the items whose AchievementNum is 1 into XAI, and AllGetAward claims and
 * removes only the last entry per call. The run finishes only if AllGetAward is called again after
 * each claim, which the static Instance allows from outside. Once XAI is empty during a run, a
 * completion tip appears and isGet is cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class XUIPanelAchievement : UIPanelExtension
{
    public Button buttonAward;
    public UIText uITextPointNum;
    public UIListView uIListViewItem;

    private XAchievementUserVo xAchievementUserVo;

    public Slider sliderAward;
    public UIText uITextCurrency;
    public Button buttonReturn;
    public Button buttonAllGetAward;

    private int numberID;
    private int numberLabelNum;

    // 保存table数据
    private List<AchievementTables> achievementTables = new List<AchievementTables>();

    private int countNumber;
    private int num = 1;
    private bool isStart;


    [HideInInspector]
    public List<XAchievementItem> XAI = new List<XAchievementItem>();
    /// <summary>
    /// Set on creation so that other classes can reach this panel's XAI and AllGetAward.
    /// </summary>
    public static XUIPanelAchievement Instance;
    /// <summary>
    /// True only during a claim-all run; AllGetAward does nothing while it is false.
    /// </summary>
    private bool isGet;

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        Instance = this;
        buttonAllGetAward.onClick.AddListener(ButtonAllGetAward);

        buttonAward.onClick.AddListener(PointTreasure);

        // Loaded once on creation; its row order decides the list order on every refresh.
        achievementTables = TableFileReader.Instance.LoadToBean<AchievementTables>();

        buttonReturn.onClick.AddListener(delegate { BasePanel.Shut(); });
    }

    public void ButtonAllGetAward()
    {
        // Cleared first so entries left over from an earlier, unfinished run are not claimed
        // again.
        XAI.Clear();
        isGet = true;
        for (int i = 0; i < uIListViewItem.GetLength(); i++)
        {
            XAchievementItem xAchievementItem = uIListViewItem.GetItem(i).GetComponent<XAchievementItem>();
            if (xAchievementItem.AchievementNum == 1)
            {
                XAI.Add(xAchievementItem);
            }
        }
        AllGetAward();
    }
    public void AllGetAward()
    {

        // Works from the end of XAI. For example, with three eligible items the first call claims
        // the third and leaves two.
        if (XAI.Count != 0 && isGet == true)
        {
            Debug.Log(XAI.Count-1);
            XAI[XAI.Count-1].ReceiveAward(XAI[XAI.Count-1].AchievementID);
            XAI.Remove(XAI[XAI.Count-1]);
        }
        else if (isGet == true && XAI.Count == 0)
        {
            // Reached on the call after the last claim, which ends the run.
            UITipsWindow.Instance.ShowDialog("领取完成", true);
            isGet = false;
        }
    }
    public override void OnPanelDisplay(object data)
    {
        base.OnPanelDisplay(data);
    }

    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();

        uITextCurrency.text = "" + XUserInfoManager.XUserInfo.money_one;

        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_user_achievement_info"), (b) =>
         {
             // The old items are destroyed only once a response arrives, so on error the previous
             // list stays.
             uIListViewItem.DestroyAllItems();

             XAchievementUserVo xAchievementUserVo = new XAchievementUserVo();
             MessageData.CreateMessage(b).Pakcet2Object(xAchievementUserVo);

             // The point-treasure button is enabled only when the points exactly equal the total.
             if (xAchievementUserVo.pointNum == xAchievementUserVo.allPointNum)
             {
                 buttonAward.interactable = true;
             }
             else
             {
                 buttonAward.interactable = false;
             }

             // The outer loop keeps table order. Find only tests whether the label is present, and
             // the inner loop adds one item per matching server entry, so a repeated labelId
             // produces repeated items.
             for (int i = 0; i < achievementTables.Count; i++)
             {
                 XLabelVo label = xAchievementUserVo.list.Find(v => v.labelId == achievementTables[i].id);
                 if (label != null)
                 {
                     for (int j = 0; j < xAchievementUserVo.list.Count; j++)
                     {
                         if (achievementTables[i].id == xAchievementUserVo.list[j].labelId)
                         {
                             numberID = xAchievementUserVo.list[j].labelId;
                             numberLabelNum = xAchievementUserVo.list[j].labelNum;
                             uIListViewItem.AddItem<XAchievementItem>(-1, false).SetInfo(xAchievementUserVo, achievementTables[i], numberID, numberLabelNum);
                         }
                     }
                 }
             }


             uITextPointNum.text = xAchievementUserVo.pointNum + "/" + xAchievementUserVo.allPointNum;

             // For example, 7 of 20 points gives 0.35. An allPointNum of 0 turns the double
             // division into NaN or infinity.
             double proportion = Math.Round(((double)xAchievementUserVo.pointNum / xAchievementUserVo.allPointNum), 3);
             sliderAward.value = (float)proportion;
             UITipsWindow.Instance.Shut();
         },
            erroText =>
            {
                UITipsWindow.Instance.ShowDialog("加载成就失败", true);
            },
            () =>
            {
                // The request body is just the user's id.
                return XUserInfoManager.XUserInfo.id;
            });
    }
    private void PointTreasure()
    {
        UITipsWindow.Instance.ShowDialog("什么都没有", true);
    }
}

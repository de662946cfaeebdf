/*
 * Shows three activity tabs built from ActivityTable rows: seven-day sign-in (type 3), daily (type
 * 1) and cumulative (type 2). Every tab switch, and every display of the panel, goes through
 * ActivityNumber. That method filters the table for the tab, posts a request and replaces the list
 * items with the response. Refresh re-syncs the global user info from the server and updates the
 * currency and the consecutive-day text from dayNumber, which SevenDays sets. The static
 * itemTables is loaded on creation and passed to every item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class XUIPanelActivity : UIPanelExtension
{
    [SerializeField]
    private UIListView uIListViewActivity;

    [SerializeField]
    private UIToggleRoot uIToggleRootActivity;

    [SerializeField]
    private Button buttonRtrun;

    [SerializeField]
    private UIText uITextCurrency;

    //活动列表
    private List<ActivityTable> activityTables = new List<ActivityTable>();

    [SerializeField]
    private UIText uITextSign;

    private int number;

    [SerializeField]
    private UIText uITextDay;

    /// <summary>
    /// Set by SevenDays from a non-negative sign-in status and read by OnPanelRefersh for the day
    /// label; it starts at 0.
    /// </summary>
    public int dayNumber;

    /// <summary>
    /// Set on creation so that other classes can reach the panel.
    /// </summary>
    public static XUIPanelActivity instance;
    [SerializeField]
    private GameObject npc;
    /// <summary>
    /// Static, so it is shared by every instance and reloaded whenever a panel is created.
    /// </summary>
    private static List<ItemTables> itemTables = new List<ItemTables>();

    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();

        UITipsWindow.Instance.ShowDialogLoading("loading...");
        // A leading int of 1 means there is nothing to sync: the loading tip closes and the stored
        // user info is kept. Otherwise the whole response is parsed into a new XUserInfoData that
        // replaces the global one.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("login_synchronization"), (b) =>
        {
            XUserInfoData xUserInfoData = new XUserInfoData();
            if (MessageData.CreateMessage(b).GetInt() == 1)
            {
                UITipsWindow.Instance.CloseDialogLoading();
                return;
            }
            MessageData.CreateMessage(b).Pakcet2Object(xUserInfoData);
            XUserInfoManager.XUserInfo = xUserInfoData;

            UITipsWindow.Instance.Shut();
        }, erroText =>
        {
            UITipsWindow.Instance.CloseDialogLoading();

        },
        () =>
        {
            // The id sent comes from stored user data under "userID" rather than from XUserInfo,
            // and int.Parse throws if that value is not numeric.
            return int.Parse(XUserInfoManager.GetUserData("userID"));
        });

        // These lines run right after the request is sent, not in its callback, so they show the
        // values held before the sync completes.
        uITextCurrency.text = "" + XUserInfoManager.XUserInfo.money_one;

        // Abs shows a negative stored count as positive, for example -3 as 3.
        uITextDay.text = "连续签到 " + Mathf.Abs(dayNumber) + " 天";
    }

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();

        itemTables = TableFileReader.Instance.LoadToBean<ItemTables>();

        instance = this;

        uITextDay.gameObject.SetActive(true);
        // The sign text stays hidden until SevenDays reports an end state.
        uITextSign.gameObject.SetActive(false);

        activityTables = TableFileReader.Instance.LoadToBean<ActivityTable>();
        buttonRtrun.onClick.AddListener(delegate { BasePanel.Shut(); });

        uIToggleRootActivity.SetToggleSelect(index =>
        {
            ActivityNumber(index);
        });
    }
    private void ActivityNumber(int index)
    {
        // Hidden on every tab switch so that an end message from the seven-day tab does not linger
        // on the other tabs.
        uITextSign.gameObject.SetActive(false);
        switch (index)
        {
            case 0:
                //7日
                SevenDays();
                break;
            case 1:
                //每日
                Everyday();
                break;
            case 2:
                //累计
                Accumulative();
                break;
        }
    }
    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        npc.SetActive(true);
        // Re-applies the current tab and reloads its content each time the panel is shown.
        uIToggleRootActivity.SetToggleIndex(uIToggleRootActivity.GetSelectIndex());
        ActivityNumber(uIToggleRootActivity.GetSelectIndex());
    }
    public override void OnPanelShut()
    {
        base.OnPanelShut();
        // The npc is visible only while this panel is displayed.
        npc.SetActive(false);
    }
    private void Everyday()
    {
        uITextDay.gameObject.SetActive(false);

        // Filtered to type 1 before the request and captured by the callback, which matches server
        // entries against it.
        List<ActivityTable> taskList = new List<ActivityTable>();
        for (int i = 0; i < activityTables.Count; i++)
        {
            if (activityTables[i].type == 1)
            {
                taskList.Add(activityTables[i]);
            }
        }
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        // Same endpoint as Accumulative; the two differ only in the row type and the item setter.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_every_day_task_info"), (b) =>
        {
            XEveryDayTaskVo xEveryDayTaskVo = new XEveryDayTaskVo();
            MessageData.CreateMessage(b).Pakcet2Object(xEveryDayTaskVo);
            uIListViewActivity.ClearItems();

            // Items follow table order, with one item per matching server entry; table rows the
            // server does not list are skipped.
            for (int i = 0; i < taskList.Count; i++)
            {
                XLabelVo label = xEveryDayTaskVo.list.Find(v => v.labelId == taskList[i].id);
                if (label != null)
                {
                    for (int j = 0; j < xEveryDayTaskVo.list.Count; j++)
                    {
                        if (taskList[i].id == xEveryDayTaskVo.list[j].labelId)
                        {
                            int numberID = xEveryDayTaskVo.list[j].labelId;
                            int numberLabelNum = xEveryDayTaskVo.list[j].labelNum;
                            uIListViewActivity.AddItem<XActivityItem>(-1, false).SetInfoEveryday(taskList[i], numberID, numberLabelNum, xEveryDayTaskVo, itemTables);
                        }
                    }
                }
            }
            UITipsWindow.Instance.Shut();
        },
         erroText =>
         {
             // The server's error text is shown, and because ClearItems runs only on success, the
             // previous items stay.
             UITipsWindow.Instance.ShowDialog(erroText, true);
         },
            () =>
            {
                return XUserInfoManager.XUserInfo.id;
            });
    }
    private void Accumulative()
    {
        uITextDay.gameObject.SetActive(false);
        // Type 2 rows, matched against the same daily-task response as Everyday but filled through
        // SetInfoAccumulative.
        List<ActivityTable> taskList = new List<ActivityTable>();
        for (int i = 0; i < activityTables.Count; i++)
        {
            if (activityTables[i].type == 2)
            {
                taskList.Add(activityTables[i]);
            }
        }
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_every_day_task_info"), (b) =>
        {
            XEveryDayTaskVo xEveryDayTaskVo = new XEveryDayTaskVo();
            MessageData.CreateMessage(b).Pakcet2Object(xEveryDayTaskVo);
            uIListViewActivity.ClearItems();
            for (int i = 0; i < taskList.Count; i++)
            {
                XLabelVo label = xEveryDayTaskVo.list.Find(v => v.labelId == taskList[i].id);
                if (label != null)
                {
                    for (int j = 0; j < xEveryDayTaskVo.list.Count; j++)
                    {
                        if (taskList[i].id == xEveryDayTaskVo.list[j].labelId)
                        {
                            int numberID = xEveryDayTaskVo.list[j].labelId;
                            int numberLabelNum = xEveryDayTaskVo.list[j].labelNum;
                            uIListViewActivity.AddItem<XActivityItem>(-1, false).SetInfoAccumulative(taskList[i], numberID, numberLabelNum, xEveryDayTaskVo, itemTables);
                        }
                    }
                }
            }
            UITipsWindow.Instance.Shut();
        },
         erroText =>
         {
             UITipsWindow.Instance.ShowDialog(erroText, true);
         },
            () =>
            {
                return XUserInfoManager.XUserInfo.id;
            });
    }
    /// <summary>
    /// Reads the response's leading int as the sign-in status s. Every type-3 row is added with
    /// |s|, and its claim button starts disabled. If s is 7 or s is 8 and above, an end message is
    /// shown and the method returns with every button still disabled. Otherwise the day text shows
    /// |s|, and for s of 0 or more only the item at position s is enabled (s = 2 enables the
    /// third). A negative s leaves all disabled.
    /// </summary>
    private void SevenDays()
    {
        uITextDay.gameObject.SetActive(true);
        List<ActivityTable> SevenDaysList = new List<ActivityTable>();
        for (int i = 0; i < activityTables.Count; i++)
        {
            if (activityTables[i].type == 3)
            {
                SevenDaysList.Add(activityTables[i]);
            }
        }
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_seven_signIn_status"), (b) =>
        {
            uIListViewActivity.ClearItems();
            for (int j = 0; j < SevenDaysList.Count; j++)
            {
                uIListViewActivity.AddItem<XActivityItem>(-1, false).SetInfoSevenDays(SevenDaysList[j], Mathf.Abs(MessageData.CreateMessage(b).GetInt()), itemTables);
                // Assumes each item has a child named "ButtonGetAward" and that GetItem(j) is the
                // item just added.
                uIListViewActivity.GetItem(j).transform.Find("ButtonGetAward").GetComponent<Button>().interactable = false;
            }
            Debug.Log("签到:" + MessageData.CreateMessage(b).GetInt());
            if (MessageData.CreateMessage(b).GetInt() == 7)
            {
                uITextSign.gameObject.SetActive(true);
                uITextSign.text = "签到结束";
                UITipsWindow.Instance.Shut();
                return;
            }
            else if (MessageData.CreateMessage(b).GetInt() >= 8)
            {
                uITextSign.gameObject.SetActive(true);
                uITextSign.text = "七日连续活动结束";

                UITipsWindow.Instance.Shut();
                return;
            }
            else if ((MessageData.CreateMessage(b).GetInt() < 0 || MessageData.CreateMessage(b).GetInt() < 7))
            {
                // The condition reduces to s < 7, since any negative s is also below 7.
                uITextDay.text = "你已连续签到 " + Mathf.Abs(MessageData.CreateMessage(b).GetInt()) + " 天";
            }
            if (MessageData.CreateMessage(b).GetInt() >= 0)
            {
                // Only a non-negative status updates dayNumber, which the next refresh shows.
                dayNumber = MessageData.CreateMessage(b).GetInt();
                for (int i = 0; i < SevenDaysList.Count; i++)
                {
                    // If s is not below the number of type-3 rows, no button is enabled.
                    if (dayNumber == i)
                    {
                        uIListViewActivity.GetItem(i).transform.Find("ButtonGetAward").GetComponent<Button>().interactable = true;
                    }
                }
            }
            UITipsWindow.Instance.Shut();
        },
          erroText =>
          {
              UITipsWindow.Instance.ShowDialog(erroText, true);
          },
            () =>
            {
                return XUserInfoManager.XUserInfo.id;
            });
    }
}

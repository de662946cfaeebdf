/*
 * Browser for uploaded levels, tabbed by UIToggleRoot. Selecting a tab stores it in the static
 * selectIndex and reloads page 1, and only tab 1 shows the front and next paging buttons.
 * LoadLevelInfo clears the list, posts the user id, tab index and page to get_allevel, and fills
 * rows from the returned XUserLevelVo list; currentPage tracks the page shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XNetData;

public class UIMainAllLevelWindow : HWindowBase
{
    private int currentPage = 1;
    public Button front, next;
    public UIListView uilist;
    public UIToggleRoot toggleRoot;
    public static int selectIndex = 0;
    protected override void OnWindowEnable()
    {
        base.OnWindowEnable();
        uilist.Init();

        LoadLevelInfo(0);
        front.gameObject.SetActive(false);
        next.gameObject.SetActive(false);
        toggleRoot.SetToggleSelect(i =>
        {
            selectIndex = i;
            LoadLevelInfo(selectIndex);
            if (i == 1)
            {
                front.gameObject.SetActive(true);
                next.gameObject.SetActive(true);
            }
            else
            {
                front.gameObject.SetActive(false);
                next.gameObject.SetActive(false);
            }
        });
        // Listeners are removed first because this runs on every enable; otherwise each reopening
        // would add another handler, and one click would load several times.
        front.onClick.RemoveAllListeners();
        next.onClick.RemoveAllListeners();
        front.onClick.AddListener(() =>
        {
            // The decrement can reach 0: from page 1 it gives 0, the clamp turns that into 1, and
            // LoadLevelInfo then sets currentPage back to 1.
            LoadLevelInfo(selectIndex, Mathf.Clamp(--currentPage, 1, 10000));
        });
        next.onClick.AddListener(() =>
        {
            LoadLevelInfo(selectIndex, ++currentPage);
        });
    }

    public void LoadLevelInfo(int index, int page =1)
    {
        uilist.ClearItems();
        currentPage = page;
        (HWindowManager.Instance.GetWindow("Canvas_Tip") as UITipsWindow).ShowDialog("正在获取关卡列表。。。", () => { });
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_allevel"),
             bytes =>
             {
                 HWindowManager.Instance.GetWindow("Canvas_Tip").Shut();
                 HWindowManager.Instance.GetWindow("Canvas_AllLevel").Display();
                 MessageData messageData = new MessageData(bytes);
                 List<XUserLevelVo> levels = new List<XUserLevelVo>();
                 messageData.Pakcet2Object(levels);
                 // On an empty page, currentPage steps back, and because the list was already
                 // cleared, confirming the dialog reloads page - 1. Example: next from page 3
                 // requests page 4, finds nothing and reloads page 3; an empty page 1 just stays
                 // empty.
                 if (levels.Count == 0)
                 {
                     UITipsWindow.Instance.ShowDialog("没有下一页数据", () =>
                     {
                         if (page > 1)
                         {
                             LoadLevelInfo(index, page - 1);//列表已清空，重新加载上一页
                         }
                     });
                     currentPage--;
                     return;
                 }
                 foreach (var v in levels)
                 {
                     uilist.AddItem<UIMineUploadItem>().SetLevelInfo(v);
                     // Each row carries both UIMineUploadItem and UIAllLevelItem; the second is
                     // reached through the item just added at the end.
                     uilist.GetItem(uilist.GetLength() - 1).GetComponent<UIAllLevelItem>().SetLevel(new UserLevel { levelName = v.levelName, levelUser = v.userName, levelURL = v.levelUrl, levelVo = v });
                 }
             }, (error =>
             {
                 UITipsWindow.Instance.ShowDialog(error, true);
             }), () =>
             {
                 MessageData message = new MessageData();
                 message.AddInt(UserInfoManager.userinfo.id);
                 message.AddInt(index);
                 message.AddInt(page);
                 return message;
             });
    }
    protected override void OnWindowDisable()
    {
        base.OnWindowDisable();
        uilist.ClearItems();
    }

    public void RemoveLevelItem(GameObject item)
    {
        uilist.RemoveItem(item);
    }

    public override void Display(object data)
    {
        base.Display(data);
    }
}

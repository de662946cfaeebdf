/*
 * Searches the challenge-mode levels by name (toggle index 0) or by numeric id (index 1), and
 * switches the input field's content type to match the mode. StartSearchFunction checks the input
 * and posts search_level. When there are hits it fills the all-levels list, moves the challenge
 * mode toggles so that list is shown, and closes this panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XUIPanelSearchFunction : MonoBehaviour
{
    public Button buttonRetrun;
    public Button buttonConfirm;
    public UIToggleRoot uIToggleRoot;
    public InputField inputFieldContent;
    public UIListView uIListViewAll;
    [SerializeField]
    GameObject goRecommendedLevels;
    [SerializeField]
    GameObject goAllList;
    [SerializeField]
    GameObject goAttentionList;
    [SerializeField]
    GameObject goShareList;
    /// <summary>
    /// Shows only the all-levels list, which is where search results go.
    /// </summary>
    void GoSwitch()
    {
        goRecommendedLevels.SetActive(false);
        goAllList.SetActive(true);
        goAttentionList.SetActive(false);
        goShareList.SetActive(false);
    }

    void Start()
    {
        buttonRetrun.onClick.AddListener(ButtonRetrunListener);
        buttonConfirm.onClick.AddListener(StartSearchFunction);
        // Index 1 limits typing to DecimalNumber, but StartSearchFunction still needs
        // int.TryParse, since input such as "1.5" is not an int.
        uIToggleRoot.SetToggleSelect((int index) =>
        {
            if (index == 0)
            {
                inputFieldContent.contentType = InputField.ContentType.Standard;
            }
            if (index == 1)
            {
                inputFieldContent.contentType = InputField.ContentType.DecimalNumber;
            }
        }
            );

    }
    /// <summary>
    /// 开始搜索功能
    /// </summary>
    void StartSearchFunction()
    {
        // Name mode rejects empty text and id mode rejects anything int.TryParse refuses, so "12"
        // passes while "abc" or "" are refused; in both cases no request is sent.
        if (uIToggleRoot.GetSelectIndex() == 0 && inputFieldContent.text == "")
        {
            UITipsWindow.Instance.ShowDialog("请输入关卡名字", true);
            return;
        }
        else if (uIToggleRoot.GetSelectIndex() == 1 && !int.TryParse(inputFieldContent.text, out _))
        {
            UITipsWindow.Instance.ShowDialog("请输入关卡ID", true);
            return;
        }
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("search_level"), (b) =>
       {
           List<XUserLevelVo> allLevels = new List<XUserLevelVo>();

           // A leading int of 0 means no match; any other value leads to parsing the list from a
           // new message over the same bytes.
           if (MessageData.CreateMessage(b).GetInt() == 0)
           {
               UITipsWindow.Instance.ShowDialog("没有查询到此关卡", true);
               return;
           }
           else
           {
               uIListViewAll.DestroyAllItems();
               GoSwitch();
               MessageData.CreateMessage(b).Pakcet2Object(allLevels);
               // Moves XUIPanelChallengeMode to title tab 5 and screen 0 so the filled list is the
               // one shown; each item is given its 1-based position.
               XUIPanelChallengeMode.Instance.uIToggleRootTitleBar.SetToggleIndex(5);
               XUIPanelChallengeMode.Instance.uIToggleRootScreen.SetToggleIndex(0);
               for (int i = 0; i < allLevels.Count; i++)
               {
                   uIListViewAll.AddItem<XUILoadItem>().setInfo(allLevels[i],uIListViewAll, i+1);
               }
           }

           UITipsWindow.Instance.Shut();

           ButtonRetrunListener();
       },

       (e) =>
       {
           UITipsWindow.Instance.ShowDialog("搜索关卡失败", true);
       },
       () =>
       {
           // The body is the mode and the viewer id, then for a name search the constant 1 and the
           // name, and for an id search the parsed id and an empty name; id "42" gives 1, viewer
           // id, 42, "".
           MessageData message = new MessageData();
           if (uIToggleRoot.GetSelectIndex() == 0)
           {
               //根据名字搜索
               message.AddInt(0);
               message.AddInt(XUserInfoManager.XUserInfo.id);
               message.AddInt(1);
               message.AddString(inputFieldContent.text);
           }
           else if (uIToggleRoot.GetSelectIndex() == 1)
           {
               //根据id查询
               message.AddInt(1);
               message.AddInt(XUserInfoManager.XUserInfo.id);
               message.AddInt(int.Parse(inputFieldContent.text));
               //id时名字传空
               message.AddString("");
           }
           return message;
       }); ;
    }
    /// <summary>
    /// Closes the panel and resets it to name mode with empty text; also called after a successful
    /// search.
    /// </summary>
    void ButtonRetrunListener()
    {
        gameObject.SetActive(false);
        inputFieldContent.text = "";
        uIToggleRoot.SetToggleIndex(0);
    }
}

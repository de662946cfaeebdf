/*
 * Shows a level leaderboard with one toggle tab per ranking type. Each tab selection, and each
 * display of the panel, calls ButtonRanking, which posts the tab index and user id and rebuilds
 * the list from XRankingItem rows. The current user's row is tinted gray and other rows white by
 * recolouring the list template before each AddItem. isContain and rankingNum decide which
 * XRankingItem setter fills the user's row. Separate buttons open and close the explanation and
 * award popups.
 */
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.UI;

public class XUIPanelRanking : UIPanelExtension
{
    public Button buttonReturn;
    public Button buttonReturnOne;
    public Button buttonReturnTwo;
    public GameObject goSpecification;
    public GameObject goAward;

    public Button buttonExplain;
    public UIText uITextCurrency;
    public UIText uITextCurrencyOne;
    public UIText uITextCurrencyTwo;

    public UIToggleRoot uIToggleRoot;
    public UIListView uIListView;

    private int number;
    public UIText uIText;

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        buttonReturn.onClick.AddListener(delegate {BasePanel.Shut(); });
        buttonReturnOne.onClick.AddListener(delegate { goSpecification.SetActive(false); });
        buttonReturnTwo.onClick.AddListener(delegate { goAward.SetActive(false); });
        buttonExplain.onClick.AddListener(delegate { goSpecification.SetActive(true); });

        uIToggleRoot.SetToggleSelect(index =>
        {
            ButtonRanking(index);
        });
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        // Loads tab 0 and then selects toggle 0, so each display starts on the first tab.
        ButtonRanking(0);
        uIToggleRoot.SetToggleIndex(0);
    }
    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();
        // The same coin amount is mirrored into three labels: the main view and the two popups.
        uITextCurrency.text = "" + XUserInfoManager.XUserInfo.money_one;
        uITextCurrencyOne.text = "" + XUserInfoManager.XUserInfo.money_one;
        uITextCurrencyTwo.text = "" + XUserInfoManager.XUserInfo.money_one;
    }

    private void ButtonRanking(int number)
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("m_level_ranking"),(b) =>
        {
            #region
            // The list is cleared before the status check, so a failed status leaves it empty and
            // shows the error tip.
            uIListView.DestroyAllItems();

            XLevelRankingUserVo xLevelRankingUserVo = new XLevelRankingUserVo();
            // A leading int of 0 means the ranking could not be loaded.
            if (MessageData.CreateMessage(b).GetInt() == 0)
            {
                UITipsWindow.Instance.ShowDialog("加载排行失败", true);
                return;
            }
            MessageData.CreateMessage(b).Pakcet2Object(xLevelRankingUserVo);
            for (int i = 0; i < xLevelRankingUserVo.list.Count; i++)
            {
                Debug.Log(xLevelRankingUserVo.isContain);
                if (xLevelRankingUserVo.list[i].uid == XUserInfoManager.XUserInfo.id)
                {
                    Debug.Log(1111);
                }
                // For the user's own row, isContain 1 leads to SetInfoUserNone when rankingNum is
                // -1 (no score) and to SetInfoUser otherwise. isContain 0 leads to the ordinary
                // SetInfo, which also shows this row's award button.
                if (xLevelRankingUserVo.list[i].uid == XUserInfoManager.XUserInfo.id && xLevelRankingUserVo.isContain == 1)
                {
                    Debug.Log("不包含");
                    // The tint is set on the template, so it applies to the item created next; the
                    // else branch resets it to white for other players.
                    uIListView.listItem.GetComponent<Image>().color = Color.gray;
                    if (xLevelRankingUserVo.list[i].rankingNum == -1)
                    {
                        uIListView.AddItem<XRankingItem>(-1, false).SetInfoUserNone();
                    }
                    else
                    {
                        // Passes the toggle's current index rather than the number captured for
                        // the request.
                        uIListView.AddItem<XRankingItem>(-1, false).SetInfoUser(xLevelRankingUserVo.list[i], uIToggleRoot.GetSelectIndex());
                    }
                        
                }
                else if (xLevelRankingUserVo.list[i].uid == XUserInfoManager.XUserInfo.id && xLevelRankingUserVo.isContain == 0)
                {
                    Debug.Log("包含");
                    uIListView.listItem.GetComponent<Image>().color = Color.gray;
                    uIListView.AddItem<XRankingItem>(-1, false).SetInfo(xLevelRankingUserVo.list[i], uIToggleRoot.GetSelectIndex());
                }
                else if (xLevelRankingUserVo.list[i].uid != XUserInfoManager.XUserInfo.id)
                {
                    uIListView.listItem.GetComponent<Image>().color = Color.white;
                    uIListView.AddItem<XRankingItem>(-1, false).SetInfo(xLevelRankingUserVo.list[i], uIToggleRoot.GetSelectIndex());
                }
            }
            UITipsWindow.Instance.Shut();
            #endregion
        }, erroText =>
        {
            UITipsWindow.Instance.ShowDialog("加载排行失败", true);
        },
        () =>
        {
            // Body: tab index, then user id. XRankingItem.ButtonAward sends the same two ints when
            // claiming.
            MessageData messageData = new MessageData();
            messageData.AddInt(number);
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            return messageData;
        });
    }
}

/*
 * Lists the official adventure levels from AdventureTables and unlocks them up to the user's
 * progress. Refresh first syncs user info, and the list is built inside that response. Two
 * templates take turns in uIListView.listItem: gameObjectOne for level rows and gameObjectTwo for
 * chapter headers. A header is inserted before any row whose Plot differs from the previous row's.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class XUIPanelAdventure : UIPanelExtension
{
    [SerializeField]
    private Button buttonRetrun;

    public UIText uITextCurrency;
    public UIListView uIListView;
    private List<AdventureTables> adventureTables = new List<AdventureTables>();

    //最开始对应冒险关卡的声明的预制体
    public GameObject gameObjectOne;

    public GameObject gameObjectTwo;

    [SerializeField]
    private GameObject npc;
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        buttonRetrun.onClick.AddListener(delegate { BasePanel.Shut(); });
        adventureTables = TableFileReader.Instance.LoadToBean<AdventureTables>();
    }
    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        npc.SetActive(true);
    }
    public override void OnPanelShut()
    {
        base.OnPanelShut();
        npc.SetActive(false);
    }
    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();

        UITipsWindow.Instance.ShowDialogLoading("正在加载官方关卡");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("login_synchronization"), (b) =>
        {
            // The items are destroyed before the sync check, so a response whose leading int is 1
            // returns with the list empty.
            uIListView.DestroyAllItems();
            XUserInfoData xUserInfoData = new XUserInfoData();
            if (MessageData.CreateMessage(b).GetInt() == 1)
            {
                Debug.Log(1111);
                UITipsWindow.Instance.CloseDialogLoading();
                return;
            }
            MessageData.CreateMessage(b).Pakcet2Object(xUserInfoData);
            XUserInfoManager.XUserInfo = xUserInfoData;

            int nubmer = XUserInfoManager.XUserInfo.officialNum;
            Debug.Log(nubmer);
            // Capped at 16, so at most 17 level rows are unlocked.
            if (nubmer >= 17)
            {
                nubmer = 16;
            }
            for (int i = 0; i < adventureTables.Count; i++)
            {
                if (i == 0)
                {
                    uIListView.listItem = gameObjectOne;
                    uIListView.AddItem<XUIAdventureItem>(-1, false).SetInfo(i + 1, adventureTables[i]);
                }
                else if (adventureTables[i].Plot == adventureTables[i - 1].Plot)
                {
                    uIListView.listItem = gameObjectOne;
                    uIListView.AddItem<XUIAdventureItem>(-1, false).SetInfo(i + 1, adventureTables[i]);
                }
                else
                {
                    uIListView.listItem = gameObjectTwo;
                    // The header text is written on the template itself just before AddItem, and
                    // NumberConversion turns the Plot value into the label.
                    uIListView.listItem.transform.Find("UIText_Flag").GetComponent<UIText>().text = XUtilitys.NumberConversion(adventureTables[i].Plot);
                    // The untyped AddItem adds a header with no SetInfo call.
                    uIListView.AddItem();

                    uIListView.listItem = gameObjectOne;

                    // Levels are numbered i + 1 by table position, so headers do not shift the
                    // numbers.
                    uIListView.AddItem<XUIAdventureItem>(-1, false).SetInfo(i + 1, adventureTables[i]);
                }

            }

            // Walks list positions, headers included. A header has no "Image_BG", so each header
            // met raises nubmer and extends the loop by one. Example: with rows L1, L2, L3, a
            // header, then L4, an officialNum of 3 unlocks L1–L4 and finishes with nubmer at 4.
            for (int i = 0; i < nubmer + 1; i++)
            {
                if (uIListView.GetItem(i).transform.Find("Image_BG") != null)
                {
                    uIListView.GetItem(i).transform.Find("Image_BG").gameObject.SetActive(true);
                    uIListView.GetItem(i).GetComponentInChildren<Button>().interactable = true;
                }
                else
                {
                    nubmer += 1;
                }
            }

            // Scrolls to the position just past the last unlocked row, counting headers.
            uIListView.MoveTo(nubmer + 1);
            uITextCurrency.text = "" + XUserInfoManager.XUserInfo.money_one;

            UITipsWindow.Instance.Shut();
        }, erroText =>
        {
            UITipsWindow.Instance.CloseDialogLoading();
        },
        () =>
        {
            // The id comes from stored user data under "userID".
            return int.Parse(XUserInfoManager.GetUserData("userID"));
        });
    }
}

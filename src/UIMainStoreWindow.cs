/*
 * Store window with two tabs. Index 0 shows the gold and diamond root. Index 1 shows the goods
 * root, fetches the goods list from get_store_goods and rebuilds listView with one
 * UIMainCollectItem per entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XNetData;

public class UIMainStoreWindow : HWindowBase
{
    private int currentIndex = 0;

    public UIToggleRoot mToggleRoot;
    public UIListView listView;

    public ScrollRect scrollRect;

    public GameObject gold_diam_root;
    public GameObject goods_root;
    public GameObject[] goods;
    public List<RoleInfo> infos;

    List<StoreGoods> goodsinfo = new List<StoreGoods>();

    protected override void OnCreate()
    {
        base.OnCreate();
        listView.Init();
        mToggleRoot.SetToggleSelect(OnToggleSelect);
    }

    protected override void OnWindowEnable()
    {
        base.OnWindowEnable();
        // Reselects the tab last stored in currentIndex, so the window reopens on that tab.
        mToggleRoot.SelectToggle(currentIndex);
    }

    /// <summary>
    /// 0金币钻石，1商品
    /// </summary>
    void OnToggleSelect(int index)
    {
        currentIndex = index;
        gold_diam_root.SetActive(index == 0);
        goods_root.SetActive(index == 1);
        if (index == 1)
        {
            // Goods are requested again each time tab 1 is selected; tab 0 makes no request.
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_store_goods"), (byte[] b) =>
            {
                goodsinfo = new List<StoreGoods>();
                MessageData.CreateMessage(b).Pakcet2Object(goodsinfo);
                listView.ClearItems();
                foreach (StoreGoods item in goodsinfo)
                {
                    listView.AddItem<UIMainCollectItem>().SetInfo(item);
                }
            }, e => UITipsWindow.Instance.ShowDialog(e, true), () => UserInfoManager.userinfo.id);
        }
    }
}

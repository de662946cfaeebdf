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
}

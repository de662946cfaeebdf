/*
 * Renders a store goods tile. The id overload shows one item's sprite and price. The StoreGoods
 * overload resets badges; for classId 1 only, it picks one border badge by priority, sets the
 * goods and currency sprites and the price, then applies the owned or buyable look. SetEnable,
 * SetDisable and SetLight set the background and price visibility for those states.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMainCollectItem : MonoBehaviour {
    public Image glodimg;
    public Image itemimg;
    public Image img_background;
    public Image img_border;
    public Text text_border;
    public Text text_goodprice;
    public Text text_goodprice1;
    public GameObject zengsongobj;
    

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetInfo(string id) {
        ItemInfo info = ChartManager.Instance.GetItemInfoByID(id);
        itemimg.sprite = AssetManager.Instance.LoadSprite(info.texture, "");
        text_goodprice.text = info.price.count.ToString();
        itemimg.SetNativeSize();
        // Only id "1025" is doubled in scale after SetNativeSize.
        if (id == "1025") {
            itemimg.transform.localScale = Vector2.one * 2;
        }
    }
    public void SetInfo(StoreGoods goods){
        // Badges are hidden and the text colour reset first, so a reused tile drops the last
        // goods' badges; classId other than 1 stops with no sprite or price set.
        img_border.gameObject.SetActive(false);
        text_goodprice1.gameObject.SetActive(false);
        zengsongobj.gameObject.SetActive(false);
        text_border.color = Color.white;
        if (goods.classId != 1)
        {
            return;
        }
        if (goods.overtime != "0")//限时
        {
            img_border.gameObject.SetActive(true);
            img_border.sprite = AssetManager.Instance.LoadSprite("ui_store_border_rationing", "");
            text_border.color = new Color(1, 0x56 / 255f, 0x56 / 255f, 1);
            text_border.text = GameUtils.DateTimeToString(goods.overtime);
        }
        if (goods.zhekou != 0)//促销
        {
            // Each later badge checks activeSelf, so only the first match sets the border, in the
            // order time limit, discount, gift, hot.
            if (!img_border.gameObject.activeSelf)
            {
                img_border.gameObject.SetActive(true);
                img_border.sprite = AssetManager.Instance.LoadSprite("ui_store_border_sale", "");
                text_border.text = "-" + (100 - goods.zhekou) + "%";
            }
            // zhekou is the percent charged: zhekou 80 on a price of 50 shows -20% and 40, and the
            // full 50 goes to text_goodprice1 further down.
            text_goodprice1.gameObject.SetActive(true);
            text_goodprice.text = (goods.listprice[0].value * (goods.zhekou * 1f / 100f)).ToString();
        }
        if (goods.song.Count > 0)//赠送
        {
            if (!img_border.gameObject.activeSelf)
            {
                img_border.gameObject.SetActive(true);
                img_border.sprite = AssetManager.Instance.LoadSprite("ui_store_border_zengsong", "");
                text_border.text = ChartManager.Instance.GetTextInfoByID("1100002").content;
            }
            zengsongobj.SetActive(true);
            // Only the first gift entry is shown: its key picks the sprite and its value the
            // count.
            zengsongobj.transform.Find("Image").GetComponent<Image>().sprite = AssetManager.Instance.LoadSprite(ChartManager.Instance.GetItemInfoByID(goods.song[0].key + "").texture, "");
            zengsongobj.transform.Find("Text_num").GetComponent<Text>().text = goods.song[0].value + "";
        }
        if (goods.rexiao != 0)//热销
        {
            if (!img_border.gameObject.activeSelf)
            {
                img_border.gameObject.SetActive(true);
                img_border.sprite = AssetManager.Instance.LoadSprite("ui_store_border_hot", "");
                text_border.color = Color.yellow;
                text_border.text = ChartManager.Instance.GetTextInfoByID("1100001").content;
            }
        }
        itemimg.sprite = AssetManager.Instance.LoadSprite(ChartManager.Instance.GetItemInfoByID(goods.listgoods[0].key + "").texture,"");
        itemimg.SetNativeSize();
        glodimg.sprite = AssetManager.Instance.LoadSprite(ChartManager.Instance.GetItemInfoByID(goods.listprice[0].key + "").texture , "");
        // If the discount line is active, it gets the list price and text_goodprice keeps the
        // discounted value; otherwise text_goodprice gets the list price.
        if (text_goodprice1.IsActive())
        {
            text_goodprice1.text = goods.listprice[0].value + "";
        }
        else {
            text_goodprice.text = goods.listprice[0].value + "";
        }
        // A first goods key found in userHasItem gets SetEnable, which hides prices and badges and
        // removes click listeners; SetDisable does not add them back.
        if (UserInfoManager.userHasItem.IndexOf(goods.listgoods[0].key) != -1) {
            SetEnable();
        }
        else { SetDisable(); }
    }

    public void SetDisable() {
        glodimg.gameObject.SetActive(true);
        text_goodprice.gameObject.SetActive(true);
        img_background.sprite = AssetManager.Instance.LoadSprite("ui_store_goods_back_select", "");
        img_background.SetNativeSize();
    }

    /// <summary>
    /// Uses the same background as SetDisable but hides the prices and the border badge.
    /// </summary>
    public void SetLight() {
        glodimg.gameObject.SetActive(false);
        text_goodprice.gameObject.SetActive(false);
        img_background.sprite = AssetManager.Instance.LoadSprite("ui_store_goods_back_select", "");
        img_background.SetNativeSize();
        img_border.gameObject.SetActive(false);
    }

    public void SetEnable() {
        glodimg.gameObject.SetActive(false);
        text_goodprice.gameObject.SetActive(false);
        text_goodprice1.gameObject.SetActive(false);
        img_background.sprite = AssetManager.Instance.LoadSprite("ui_store_goods_back_dark", "");
        img_background.SetNativeSize();
        img_border.gameObject.SetActive(false);
        zengsongobj.SetActive(false);
        GetComponent<Button>().onClick.RemoveAllListeners();
    }
}

/*
 * Shows one shop entry and marks it as bought when its id appears in the purchased list. Pressing
 * buy opens the shop's purchase view through XUIPanelShop and passes it this entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XShopItem : MonoBehaviour
{
    [SerializeField]
    private Image imageItem;

    [SerializeField]
    private UIText uITextNumber;

    [SerializeField]
    private UIText uITextMoney;

    [SerializeField]
    private Button buttonBuy;
    [SerializeField]
    private Text uITextBuy;
    private ShopTables shopTables;



    private void Start()
    {
        buttonBuy.onClick.AddListener(ButtonBuyListener);
    }

    /// <summary>
    /// 购买界面弹出
    /// </summary>
    private void ButtonBuyListener()
    {
        // The purchase view is opened before the entry is assigned, so it receives this row's
        // table entry after opening.
        XUIPanelShop.Instance.OpenButtonListener(0);
        XUIPanelShop.Instance.DataAssignment(shopTables);
    }


    public void SetInfo(ShopTables shopTables, List<XShopItemID> xShopItemID)
    {
        this.shopTables = shopTables;
        // Bought status depends on the id match alone. Find returns null when no purchased id
        // equals this entry's id, which keeps the button usable.
        XShopItemID shopItemID = xShopItemID.Find((XShopItemID v) => { return v.id == shopTables.id; });
        if (shopItemID != null)
        {
            buttonBuy.interactable = false;
            uITextBuy.text = "已购买";
        }
        else
        {

            buttonBuy.interactable =true;
            uITextBuy.text = "购买";

        }
        // A quantity of 1 shows no number, while 5, for example, shows "5".
        if (shopTables.Number == 1)
        {
            uITextNumber.text = "";
        }
        else
        {
            uITextNumber.text = shopTables.Number + ""; 
        }

        imageItem.sprite = XResourcesUtils.ResourcesImage(shopTables.ItemPicture);
        uITextMoney.text = shopTables.ItemPrice + "";
    }
}

/*
 * Runs the shop. The shop table is loaded once, and each tab lists the rows whose ItemType matches
 * it: tab 0 shows type 2, tab 1 type 3 and tab 2 type 4. Purchase records from the server are
 * handed to every list item. DataAssignment fills the buy dialog with the row that the buy request
 * then sends. On result 0 the buy shows the reward, deducts the price locally and rebuilds the
 * list; results 1 and 2 show a message.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店
/// </summary>
public class XUIPanelShop : UIPanelExtension
{
	[SerializeField] UIText uITextCurrency;
	[SerializeField] Button buttonRetrun;

	[SerializeField] UIToggleRoot uIToggleRootShop;
	[SerializeField] UIListView uIListViewShop;

	List<ShopTables> allShopTables = new List<ShopTables>();

	[SerializeField] GameObject goBuyItem;
	[SerializeField] Button buttonRetrunOne;
	[SerializeField] UIText uITextCurrencyOne;
	[SerializeField] Button buttonCancelOne;
	[SerializeField] Button buttonBuyOne;

	[SerializeField] GameObject goHint;
	[SerializeField] Button buttonRetrunTwo;
	[SerializeField] UIText uITextCurrencyTwo;
	[SerializeField] Button buttonCancelTwo;
	[SerializeField] Button buttonBuyTwo;

	[SerializeField]Image image;
	[SerializeField]UIText uITextItemName;
	[SerializeField]UIText uITextMoney;

	/// <summary>
	/// 记录要购买的东西(购买记录)
	/// </summary>
	List<XShopItemID> xShopItemID = new List<XShopItemID>();
	/// <summary>
	/// Set to 0 after a successful buy and to -1 after result 1 or 2.
	/// </summary>
	public int number = -1;
	//所购买的东西的资料
	ShopTables item = new ShopTables();

	[SerializeField] GameObject npc;

	[HideInInspector]public static XUIPanelShop Instance;

	public override void OnPanelCreate()
	{
		base.OnPanelCreate();
		Instance = this;

		allShopTables = TableFileReader.Instance.LoadToBean<ShopTables>(null);

		buttonRetrunOne.onClick.AddListener(()=> { CancelButtonListener(0); });
		buttonCancelOne.onClick.AddListener(() => { CancelButtonListener(0); });
		buttonBuyOne.onClick.AddListener(()=> { DataRequest(); });

		buttonRetrun.onClick.AddListener(() => { BasePanel.Shut(); });

		uIToggleRootShop.SetToggleSelect(index =>
		{
			UIToggleRootShop(index);
		});
	}

	public override void OnPanelDisplay()
	{
		base.OnPanelDisplay();

		UIToggleRootShop(uIToggleRootShop.GetSelectIndex());

		npc.SetActive(true);
	}

	public override void OnPanelShut()
	{
		base.OnPanelShut();

		npc.SetActive(false);
	}

	void ItemAdd()
	{
		UITipsWindow.Instance.ShowDialogLoading("正在加载商城物品");

		BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("buyed_goods"), (b) =>
		{
			MessageData.CreateMessage(b).Pakcet2Object(xShopItemID);
			UIToggleRootShop(uIToggleRootShop.GetSelectIndex());//列表在回包前已建好，按购买记录重建

			UITipsWindow.Instance.Shut();
		}, (e) =>  {
			UITipsWindow.Instance.ShowDialog(e, true);
		}, () =>
		{
			MessageData messageData = new MessageData();
			messageData.AddInt(XUserInfoManager.XUserInfo.id);
			return messageData;
		});
	}

	public override void OnPanelRefersh()
	{
		// ItemAdd only starts a request, so the list is rebuilt on the next frame and again when
		// the response arrives. The +2 maps the tab to its ItemType in the same way as
		// UIToggleRootShop; for example, tab 1 gives type 3.
		ItemAdd();
		base.OnPanelRefersh();

		uITextCurrency.text = XUserInfoManager.XUserInfo.money_one + "";
		uITextCurrencyOne.text = XUserInfoManager.XUserInfo.money_one + "";

		StartCoroutine(HTimer.FrameNext(()=> 
		{
			DataRequest(uIToggleRootShop.GetSelectIndex() + 2);
		}));
	}

	/// <summary>
	/// 切换显示
	/// </summary>
	/// <param name="number"></param>
	void UIToggleRootShop(int number)
	{
		// Indexes outside 0 to 2 fall through and leave the list unchanged.
		switch (number)
		{
			case 0:
				DataRequest(2);
			break;
			case 1:
				DataRequest(3);
				break;
			case 2:
				DataRequest(4);
				break;
		}
	}

	void DataRequest(int itemType)
	{
		uIListViewShop.ClearItems();

		// A type with no rows leaves the list empty after the clear.
		List<ShopTables> shopTables = allShopTables.FindAll(v => v.ItemType == itemType);

		for(int i = 0;i < shopTables.Count;i++)
		{
			uIListViewShop.AddItem<XShopItem>(-1, false).SetInfo(shopTables[i], xShopItemID);
		}
	}

	void CancelButtonListener(int index)
	{
		switch (index)
		{
			case 0:
				goBuyItem.SetActive(false);
				break;
			case 1:
				goHint.SetActive(false);
				break;
		}
	}

	public void OpenButtonListener(int index)
	{
		goBuyItem.SetActive(false);
		Debug.Log(index);
		// Only index 0 reopens the buy dialog. Any other index, such as the 1 sent when funds are
		// short, just hides it.
		if (index == 0)
		{
			goBuyItem.SetActive(true);
			Debug.Log("来了");
		}
	}

	/// <summary>
	/// 数据赋值
	/// </summary>
	/// <param name="shopTables"></param>
	public void DataAssignment(ShopTables shopTables)
	{
		item = shopTables;
		image.sprite = XResourcesUtils.ResourcesImage(item.ItemPicture);
		uITextItemName.text = item.ItemName;
		uITextMoney.text = " X " + item.ItemPrice;
		// Buying is allowed when the price equals the balance: a price of 100 with a balance of
		// 100 enables the button, and a price of 101 disables it.
		if (item.ItemPrice > XUserInfoManager.XUserInfo.money_one)
		{
			buttonBuyOne.interactable = false;
		}
		else
		{
			buttonBuyOne.interactable = true;
		}
	}

	public void DataRequest()
	{
		UITipsWindow.Instance.ShowDialogLoading("正在加载商城物品");

		BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("buy_goods"), (b) =>
		{
			Debug.Log(MessageData.CreateMessage(b).GetInt());

			// Each branch parses the bytes afresh, so every GetInt reads the same first int.
			if(MessageData.CreateMessage(b).GetInt() == 0)
			{
				AwardItem awardItem = new AwardItem { id = item.id, number = item.Number };
				HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelReceiveAward>().BasePanel.Display(awardItem);
				number = 0;
				CancelButtonListener(0);
				// The balance is reduced locally rather than fetched again. The currency labels
				// are only set in OnPanelRefersh.
				XUserInfoManager.XUserInfo.money_one = XUserInfoManager.XUserInfo.money_one - item.ItemPrice;
				UIToggleRootShop(uIToggleRootShop.GetSelectIndex());
				UITipsWindow.Instance.Shut();
			}
			else if (MessageData.CreateMessage(b).GetInt() == 1)
			{
				number = -1;
				UITipsWindow.Instance.ShowDialog("你已经用户这个物品了，不能再次购买", true);
			}
			else if (MessageData.CreateMessage(b).GetInt() == 2)
			{
				number = -1;
				UITipsWindow.Instance.ShowDialog("你的结晶不足", true);
				OpenButtonListener(1);
			}
		}, (e) => {
			UITipsWindow.Instance.ShowDialog(e, true);
		}, () =>
		{
			MessageData messageData = new MessageData();
			messageData.AddInt(XUserInfoManager.XUserInfo.id);
			messageData.AddInt(item.id);
			return messageData;
		});
	}
}

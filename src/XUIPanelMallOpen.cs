/*
 * Shows one mail in detail and lets it be claimed or deleted. OnPanelDisplay takes the XLevelEmail
 * to show. SetMailItem supplies the list view and list item the mail came from, and the claim and
 * delete callbacks update them. Both actions post the user id, the mail id and an action code to
 * the same endpoint: 1 to claim, 2 to delete.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 邮件
/// </summary>
public class XUIPanelMallOpen : UIPanelExtension
{
	public Button buttonRetrun;
	public UIText uITextCurrency;

	public UIText uITextUserName;
	public UIText uITextContent;

	public UIText uITextAward;
	public Button buttonAward;//领取
	public Button buttonAwardDel;//删除

	XLevelEmail xLevelEmail;
	UIListView uIListView;
	XMallItem xMallItem;

	public override void OnPanelCreate()
	{
		base.OnPanelCreate();

		buttonRetrun.onClick.AddListener(() => 
		{
			BasePanel.Shut();
			uITextUserName.text = "";
			uITextContent.text = "";
			uITextAward.text = "";
		});

		buttonAward.onClick.AddListener(ButtonAwardListener);
		buttonAwardDel.onClick.AddListener(ButtonAwardDelListener);
	}

	public override void OnPanelDisplay(object data)
	{
		base.OnPanelDisplay(data);

		// The data must be an XLevelEmail. Any other type throws on this cast, and null fails on
		// the next field read.
		xLevelEmail = (XLevelEmail)data;

		uITextCurrency.text = XUserInfoManager.XUserInfo.money_one + "";

		uITextUserName.text = xLevelEmail.emailTitle ?? "";
		uITextContent.text = xLevelEmail.emailText ?? "";
		uITextAward.text = xLevelEmail.goodsNum + "";
		// isReceive 0 enables claiming and 1 disables it. Any other value leaves the button as it
		// was for the previous mail.
		if (xLevelEmail.isReceive == 0)
		{
			buttonAward.interactable = true;
		}
		else if (xLevelEmail.isReceive == 1)
		{
			buttonAward.interactable = false;
		}
	}

	public override void OnPanelRefersh()
	{
		base.OnPanelRefersh();

		uITextCurrency.text = XUserInfoManager.XUserInfo.money_one + "";
	}

	/// <summary>
	///邮件领取
	/// </summary>
	void ButtonAwardListener()
	{
		UITipsWindow.Instance.ShowDialogLoading("loading...");

		BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("read_receive_del_email_prize"), (b) =>
		{
			if (MessageData.CreateMessage(b).GetInt() == 0)
			{
				AwardItem awardItem = new AwardItem { id = xLevelEmail.goodsId, number = xLevelEmail.goodsNum };
				HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelReceiveAward>().BasePanel.Display(awardItem);
				BasePanel.Shut();
				// Both the list item and this email are marked as claimed, so reopening the same
				// email disables the claim button.
				xMallItem.AlreadyReceived(1);
				xLevelEmail.isReceive = 1;
			}
			else
			{
				UITipsWindow.Instance.ShowDialog("领取失败", true);
			}

			UITipsWindow.Instance.Shut();

		}, (e) =>
		{
			UITipsWindow.Instance.ShowDialog(e, true);

		}, () =>
		{
			MessageData messageData = new MessageData();
			messageData.AddInt(XUserInfoManager.XUserInfo.id);
			messageData.AddInt(xLevelEmail.id);
			messageData.AddInt(1);
			return messageData;
		});
	}

	/// <summary>
	/// 传输item里的
	/// </summary>
	/// <param name="uIListView"></param>
	/// <param name="xMallItem"></param>
	public void SetMailItem(UIListView uIListView,XMallItem xMallItem)
	{
		this.uIListView = uIListView;
		this.xMallItem = xMallItem;
	}

	void ButtonAwardDelListener()
	{
		UITipsWindow.Instance.ShowDialogLoading("loading...");

		BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("read_receive_del_email_prize"), (b) =>
		{
			if (MessageData.CreateMessage(b).GetInt() == 0)
			{
				UITipsWindow.Instance.ShowDialogLoading("loading...");

				// After a successful delete, the whole mail list is fetched again and the list
				// view from SetMailItem is rebuilt before this panel shuts.
				BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_player_email"), (by) =>
				{
					uIListView.DestroyAllItems();

					List<XLevelEmail> XLE = new List<XLevelEmail>();
					MessageData.CreateMessage(by).Pakcet2Object(XLE);

					for (int i = 0; i < XLE.Count; i++)
					{
						uIListView.AddItem<XMallItem>(-1, false).SetInfo(XLE[i], uIListView);
					}

					BasePanel.Shut();
					UITipsWindow.Instance.Shut();

				}, (e) =>
				{
					UITipsWindow.Instance.ShowDialog("请求关卡数据失败", true);
				}, () =>
				{
					MessageData messageData = new MessageData();
					messageData.AddInt(XUserInfoManager.XUserInfo.id);
					return messageData;
				});
			}
			else
			{
				UITipsWindow.Instance.ShowDialog("错误操作", true);
			}

			UITipsWindow.Instance.Shut();

		}, (e) =>
		{
			UITipsWindow.Instance.ShowDialog(e, true);

		}, () =>
		{
			MessageData messageData = new MessageData();
			messageData.AddInt(XUserInfoManager.XUserInfo.id);
			messageData.AddInt(xLevelEmail.id);
			messageData.AddInt(2);
			return messageData;
		});
	}
}

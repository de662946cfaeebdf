/*
 * Runs a three-tab panel for mail, feedback and code entry. The toggle callback hides all three
 * roots and then shows the chosen one. Mail is loaded from the server into list items. The
 * claim-all and delete-all buttons fill the shared XLE queue and set isGet to pick the action;
 * AKeyToSend then walks the queue one request at a time and reloads the mail list at the end.
 * Feedback is fetched, split into two groups and added to its list over the next two frames, and
 * new feedback is posted from the input field.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 邮件和反馈窗口
/// </summary>
public class XUIPanelMail : UIPanelExtension
{
	[SerializeField] UIToggleRoot uIToggleRootMall;
	[SerializeField] GameObject goMall;
	[SerializeField] GameObject goFeedback;
	[SerializeField] GameObject goRedeemCode;

	[SerializeField] UIListView uIListViewMall;
	[SerializeField] Button buttonReturn;

	[SerializeField] Button buttonReturnTwo;
	[SerializeField] Button buttonReturnThree;

	[SerializeField] UIText uITextCurrency;
	[SerializeField] UIText uITextCurrencyTwo;
	[SerializeField] UIText uITextCurrencyThree;

	[SerializeField] Button buttonGet;
	[SerializeField] Button buttonDel;
	[SerializeField] Button buttonConversion;
	[SerializeField] Button buttonSubmit;

	[SerializeField] UIListView uIListViewFeedback;
	[SerializeField] InputField inputField;
	[SerializeField] InputField inputFieldRedeemCode;

	/// <summary>
	/// Queue for the bulk actions. AKeyToSend reads it by index in both the request and the
	/// response, so it must not change while a chain is running.
	/// </summary>
	List<XLevelEmail> XLE = new List<XLevelEmail>();

	/// <summary>
	/// True for claim-all and false for delete-all. It selects the action code that is sent and
	/// whether a reward panel is shown.
	/// </summary>
	bool isGet;

	public override void OnPanelCreate()
	{
		base.OnPanelCreate();

		uIToggleRootMall.SetToggleSelect(index =>
		{
			goMall.SetActive(false);
			goFeedback.SetActive(false);
			goRedeemCode.SetActive(false);

			switch (index)
			{
				case 0:
					MallDisplay();
					goMall.SetActive(true);
					break;
				case 1:
					FeedbackDisplay();
					// Switching to the feedback tab also destroys the mail list items; tab 0
					// rebuilds them from the server.
					uIListViewMall.DestroyAllItems();
					goFeedback.SetActive(true);
					break;
				case 2:
					goRedeemCode.SetActive(true);
					break;
				default:
					break;
			}
		});

		buttonReturn.onClick.AddListener(() => { BasePanel.Shut(); });

		buttonReturnTwo.onClick.AddListener(() =>
		{
			uIToggleRootMall.SetToggleIndex(0);
			MallDisplay();
			goFeedback.SetActive(false);
			goMall.SetActive(true);
		});

		buttonReturnThree.onClick.AddListener(() =>
		{
			uIToggleRootMall.SetToggleIndex(0);
			MallDisplay();
			goRedeemCode.SetActive(false);
			goMall.SetActive(true);
		});

		buttonGet.onClick.AddListener(AKeyToGetListener);
		buttonDel.onClick.AddListener(AKeyToDel);

		buttonConversion.onClick.AddListener(FeedbackListener);
		buttonSubmit.onClick.AddListener(RedeemCode);

	}

	public override void OnPanelDisplay(object data)
	{
		base.OnPanelDisplay(data);
		uIToggleRootMall.SetToggleIndex(0);
	}

	public override void OnPanelRefersh()
	{
		base.OnPanelRefersh();
		uITextCurrency.text = XUserInfoManager.XUserInfo.money_one + "";
		uITextCurrencyTwo.text = XUserInfoManager.XUserInfo.money_one + "";
		uITextCurrencyThree.text = XUserInfoManager.XUserInfo.money_one + "";
	}

	public override void OnPanelDisplay()
	{
		base.OnPanelDisplay();
		MallDisplay();
	}

	/// <summary>
	/// 邮件显示
	/// </summary>
	void MallDisplay()
	{
		UITipsWindow.Instance.ShowDialogLoading("loading...");

		BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_player_email"), (b) =>
		{
			uIListViewMall.DestroyAllItems();

			// A local list that shadows the XLE field, so reloading mail never touches the
			// bulk-action queue.
			List<XLevelEmail> XLE = new List<XLevelEmail>();
			MessageData.CreateMessage(b).Pakcet2Object(XLE);

			// A fresh MessageData over the same bytes reads its first int independently of the
			// list parse. A value of 0 shows the no-mail notice.
			if (MessageData.CreateMessage(b).GetInt() == 0)
			{
				UITipsWindow.Instance.ShowDialog("你没有邮件", true);
			}

			for (int i = 0; i < XLE.Count; i++)
			{
				uIListViewMall.AddItem<XMallItem>(-1, false).SetInfo(XLE[i], uIListViewMall);
			}

			UITipsWindow.Instance.Shut();

		}, (e) =>
		{
			UITipsWindow.Instance.ShowDialog("请求邮件数据失败", true);
		}, () =>
		{
			MessageData messageData = new MessageData();
			messageData.AddInt(XUserInfoManager.XUserInfo.id);
			return messageData;
		});
	}

	void AKeyToGetListener()
	{
		XLE.Clear();
		isGet = true;

		// Only unclaimed mails (isReceive 0) are queued. For example, of three mails with
		// isReceive 0, 1 and 0, the first and third are claimed.
		for (int i = 0; i < uIListViewMall.GetLength(); i++)
		{
			XLevelEmail xLevelEmail = uIListViewMall.GetItem(i).GetComponent<XMallItem>().xLevelEmail;

			if (xLevelEmail.isReceive == 0)
			{
				XLE.Add(xLevelEmail);
			}
		}
		AKeyToSend(0);
	}

	void AKeyToDel()
	{
		XLE.Clear();
		isGet = false;

		for (int i = 0; i < uIListViewMall.GetLength(); i++)
		{
			XLE.Add(uIListViewMall.GetItem(i).GetComponent<XMallItem>().xLevelEmail);
		}
		AKeyToSend(0);
	}

	/// <summary>
	/// 逐封领取（isGet）或删除XLE里的邮件，领到的显示出来，完成后刷新邮件
	/// </summary>
	void AKeyToSend(int index)
	{
		// End of the chain: reload the mail list. With an empty queue this runs at once and no
		// request is sent.
		if (index >= XLE.Count)
		{
			MallDisplay();
			return;
		}

		BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("read_receive_del_email_prize"), (b) =>
		{
			if (isGet && MessageData.CreateMessage(b).GetInt() == 0)
			{
				AwardItem awardItem = new AwardItem { id = XLE[index].goodsId, number = XLE[index].goodsNum };
				HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelReceiveAward>().BasePanel.Display(awardItem);
			}
			// The next request is sent only from this success callback, so requests go out
			// strictly one after another. The error callback does not continue the chain, so a
			// failure leaves the remaining mails unsent and the list not reloaded.
			AKeyToSend(index + 1);

		}, (e) =>
		{
			UITipsWindow.Instance.ShowDialog(e, true);
		}, () =>
		{
			MessageData messageData = new MessageData();
			messageData.AddInt(XUserInfoManager.XUserInfo.id);
			messageData.AddInt(XLE[index].id);
			// Action code 1 claims and 2 deletes; XUIPanelMallOpen sends the same codes.
			messageData.AddInt(isGet ? 1 : 2);
			return messageData;
		});
	}

	/// <summary>
	/// 反馈
	/// </summary>
	void FeedbackDisplay()
	{
		UITipsWindow.Instance.ShowDialogLoading("loading...");

		BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_palyer_bug_text"),
		(b) =>
		{
			uIListViewFeedback.DestroyAllItems();

			List<XFeedback> xFeedback = new List<XFeedback>();
			MessageData.CreateMessage(b).Pakcet2Object(xFeedback);

			List<XFeedback> officialFeedbacks = new List<XFeedback>();
			List<XFeedback> userFeedbacks = new List<XFeedback>();

			Debug.Log(xFeedback.Count);

			for (int i = 0; i < xFeedback.Count; i++)
			{
				// Only entries with both userId 1 and bugId 1 go to the group that is added last
				// in gray. An entry with userId 1 and any other bugId stays in the first group,
				// where it is shown with SetInfoofficial.
				if (xFeedback[i].userId == 1 && xFeedback[i].bugId == 1)
				{
					officialFeedbacks.Add(xFeedback[i]);
				}
				else
				{
					userFeedbacks.Add(xFeedback[i]);
				}
			}

			// The first group is added on the next frame and the second group one frame after
			// that, and then the list scrolls to the top. The colour on listItem is set before
			// each add.
			StartCoroutine(HTimer.FrameNext(() =>
			{
				for (int i = 0; i < userFeedbacks.Count; i++)
				{
					if (userFeedbacks[i].userId == 1)
					{
						uIListViewFeedback.listItem.GetComponent<Image>().color = Color.white;

						uIListViewFeedback.AddItem<XFeedbackItem>(-1, false).SetInfoofficial(userFeedbacks[i]);
					}
					else
					{
						uIListViewFeedback.listItem.GetComponent<Image>().color = Color.white;

						uIListViewFeedback.AddItem<XFeedbackItem>(-1, false).SetInfoUser(userFeedbacks[i]);
					}
				}


				StartCoroutine(HTimer.FrameNext(() =>
				{
					for (int i = 0; i < officialFeedbacks.Count; i++)
					{
						uIListViewFeedback.listItem.GetComponent<Image>().color = Color.gray;
						uIListViewFeedback.AddItem<XFeedbackItem>(-1, false).SetInfoofficial(officialFeedbacks[i]);
					}

					uIListViewFeedback.MoveTop();
				}));
			}));

			// This runs at once, before either deferred frame has filled the list.
			UITipsWindow.Instance.Shut();

		}, (e) =>
		{
			UITipsWindow.Instance.ShowDialog("反馈失败", true);

		}, () =>
		{
			// Unlike the other requests, the body here is the bare user id rather than a
			// MessageData.
			return XUserInfoManager.XUserInfo.id;
		});
	}

	void FeedbackListener()
	{
		// Only an exactly empty string is rejected; text made only of whitespace is still sent.
		if (inputField.text == "")
		{
			UITipsWindow.Instance.ShowDialog("请输入要反馈的内容", true);
			return;
		}

		UITipsWindow.Instance.ShowDialogLoading("loading...");

		BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("palyer_bug_text_feed"),
		(b) =>
		{
			if (MessageData.CreateMessage(b).GetInt() == 0)
			{
				UITipsWindow.Instance.ShowDialog("反馈成功", true);

				uIListViewFeedback.listItem.GetComponent<Image>().color = Color.white;

				uIListViewFeedback.AddItem<XFeedbackItem>(-1, false).SteInfo(inputField.text);
				uIListViewFeedback.MoveTop();
			}

			// The input is cleared whatever the result code, but not when the request fails.
			inputField.text = "";
			UITipsWindow.Instance.Shut();

		}, (e) =>
		{
			UITipsWindow.Instance.ShowDialog("反馈失败", true);

		}, () =>
		{
			MessageData messageData = new MessageData();
			messageData.AddInt(XUserInfoManager.XUserInfo.id);
			messageData.AddString(XUserInfoManager.XUserInfo.username);
			messageData.AddString(inputField.text);
			return messageData;
		});
	}

	void RedeemCode()
	{
		UITipsWindow.Instance.ShowDialog("兑换码无效", true);
		inputFieldRedeemCode.text = "";
	}
}

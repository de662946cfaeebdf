/*
 * Fills and drives one row of the activity list. SetInfoSevenDays shows the sign-in button, which
 * calls DataRequest. SetInfoEveryday and SetInfoAccumulative show the claim button, which calls
 * DataRequestAward. Each setup method looks up the reward name in the supplied item table and
 * shows the reward icon and count. A server reply code of 0 shows the reward through AwardItemCtrl
 * and locks the button, and a code of 1 shows a failure dialog. activityTables and ID are read
 * when a reply arrives, so a setup call must come before any click.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 活动列表单项
/// </summary>
public class XActivityItem : MonoBehaviour
{
    /// <summary>
    /// 成就名字
    /// </summary>
    [SerializeField]
    private UIText uITextName;

	/// <summary>
	/// 成就次数
	/// </summary>
	[SerializeField]
	private UIText uITextTime;

	/// <summary>
	/// 成就ICON
	/// </summary>
	[SerializeField]
	private Image imageAward;

	/// <summary>
	/// 奖励名
	/// </summary>
	[SerializeField]
	private UIText uITextAward;

	/// <summary>
	/// 按钮
	/// </summary>
	[SerializeField]
	private Button buttonGetAward;

	/// <summary>
	/// 按钮字
	/// </summary>
	[SerializeField]
	private Text textButton;

	/// <summary>
	/// 领取按钮
	/// </summary>
	[SerializeField]
	private Button buttonAward;

	/// <summary>
	/// 领取按钮上的文本
	/// </summary>
	[SerializeField]
	private Text textButtonAward;

	/// <summary>
	/// 奖品名称
	/// </summary>
	[SerializeField]
	private UIText UIText;

	/// <summary>
	/// 奖品表
	/// </summary>
	private ActivityTable activityTables;

	/// <summary>
	/// Task ID sent with a claim request; it stays 0 for rows set up only as sign-in rows.
	/// </summary>
	private int ID;

	private void Start()
	{
		// Listeners are added once, in Start; each click starts one request.
		buttonGetAward.onClick.AddListener(() =>
		{
			DataRequest();
		});

		buttonAward.onClick.AddListener(() =>
		{
			DataRequestAward();

		});
	}
	/// <summary>
	/// 七日签到后的领取操作
	/// </summary>
	private void DataRequestAward()
	{
		UITipsWindow.Instance.ShowDialogLoading("正在领取奖励");
		BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("recive_every_day_task"), (b) =>
			{
		
			// The first int of the reply is a status code. It is read again below from a fresh
			// message, so both checks see the same value.
			if(MessageData.CreateMessage(b).GetInt()==0)
			{
				
					AwardItemCtrl();
					Debug.Log("来了");
					// The button is locked and labelled as claimed only on code 0.
					buttonAward.interactable = false;
					textButtonAward.text = "已领取";
					HWindowManager.Instance.RefirshActiveWindow();


			}
				// On code 1 the method returns before Shut; any other code only shuts the loading
				// tip.
				if(MessageData.CreateMessage(b).GetInt() == 1)
				{
					UITipsWindow.Instance.ShowDialog("领取奖励失败", true);
					return;
				}
			UITipsWindow.Instance.Shut();
			
			}, e =>
			{
				UITipsWindow.Instance.ShowDialog(e, true);
			},()=> 
			{
				// Request body order: user id, then the row's task ID.
				MessageData messageData = new MessageData();
				messageData.AddInt(XUserInfoManager.XUserInfo.id);
				messageData.AddInt(ID);
				return messageData;
			});
	}

	/// <summary>
	/// 设置信息
	/// </summary>
	/// <param name="activityTables">每日签到</param>
	public void SetInfoSevenDays(ActivityTable activityTables,int signedDays,System.Collections.Generic.List<ItemTables> itemTables)
	{
		for (int i = 0; i < itemTables.Count; i++)
		{
			// If several table entries match, the last one wins; with no match the name label
			// keeps its previous text.
			if (itemTables[i].id==activityTables.RewardItemsID)
			{
				UIText.text = itemTables[i].ItemName;
			}	
		}
		
		buttonGetAward.gameObject.SetActive(true);
		buttonAward.gameObject.SetActive(false);
		this.activityTables = activityTables;
		uITextName.text = activityTables.name;
		uITextTime.gameObject.SetActive(false);
		// The icon and count come from the activity table row, not from the item table.
		imageAward.sprite=XResourcesUtils.ResourcesImage(XUtilitys.ItemTablesSprite(activityTables.RewardItemsID));
		uITextAward.text ="X" +  activityTables.RewardNumber;
		textButton.text = "签到";
		
	}

	/// <summary>
	/// 设置每日成就信息
	/// </summary>
	/// <param name="activityTables">每日成就</param>
	/// <param name="id">ID</param>
	public void SetInfoEveryday(ActivityTable activityTables, int id,int state, XEveryDayTaskVo xEveryDayTaskVo, System.Collections.Generic.List<ItemTables> itemTables)
	{
       
		this.activityTables = activityTables;
		for (int i = 0; i < itemTables.Count; i++)
		{
			if (itemTables[i].id == activityTables.RewardItemsID)
			{
				UIText.text = itemTables[i].ItemName;
			}
		}
		
		buttonGetAward.gameObject.SetActive(false);
		buttonAward.gameObject.SetActive(true);

		ID = id;
		Debug.Log(state);
		// State 1 enables claiming, state 2 shows the row as already claimed, and any other value
		// shows it as not achieved with the button disabled.
		if (state == 1)
		{
			textButtonAward.text = "领取";
			buttonAward.interactable = true;
		}
		else if (state == 2)
		{
			textButtonAward.text = "已领取";
			buttonAward.interactable = false;
		}
		else
		{
			textButtonAward.text = "未达成";
			buttonAward.interactable = false;
		}

		uITextName.text = activityTables.name;
		uITextTime.gameObject.SetActive(true);
		// For ids 1001 to 1004, progress is shown as a count over the condition, capped at the
		// condition. With condition "3", an uploadNum of 5 shows "3/3" and an uploadNum of 1 shows
		// "1/3". The condition must parse as an int for these ids, and any other id leaves the
		// previous text.
		switch (id)
		{
			case 1001:
				if (xEveryDayTaskVo.uploadNum >= int.Parse(activityTables.condition))
				{
					uITextTime.text = activityTables.condition + "/" + activityTables.condition;

				}
				else
				{
					uITextTime.text = xEveryDayTaskVo.uploadNum + "/" + activityTables.condition;
				}
				break;
			case 1002:
				if (xEveryDayTaskVo.challNum >= int.Parse(activityTables.condition))
				{
					uITextTime.text = activityTables.condition + "/" + activityTables.condition;

				}
				else
				{
					uITextTime.text = xEveryDayTaskVo.challNum + "/" + activityTables.condition;
				}
				break;
			case 1003:
				if (xEveryDayTaskVo.praiseNum >= int.Parse(activityTables.condition))
				{
					uITextTime.text = activityTables.condition + "/" + activityTables.condition;

				}
				else
				{
					uITextTime.text = xEveryDayTaskVo.praiseNum + "/" + activityTables.condition;
				}
				break;
			case 1004:
				if (xEveryDayTaskVo.CommentNum >= int.Parse(activityTables.condition))
				{
					uITextTime.text = activityTables.condition + "/" + activityTables.condition;

				}
				else
				{
					uITextTime.text = xEveryDayTaskVo.CommentNum + "/" + activityTables.condition;
				}
				break;
			
		}
		imageAward.sprite = XResourcesUtils.ResourcesImage(XUtilitys.ItemTablesSprite(activityTables.RewardItemsID));
		uITextAward.text = "X" + activityTables.RewardNumber;
	}

	/// <summary>
	/// 累计任务
	/// </summary>
	public void SetInfoAccumulative(ActivityTable activityTables, int id, int state, XEveryDayTaskVo xEveryDayTaskVo, System.Collections.Generic.List<ItemTables> itemTables)
	{
		buttonGetAward.gameObject.SetActive(false);
		buttonAward.gameObject.SetActive(true);
		// Same name lookup as the other setup methods: the last match wins.
		for (int i = 0; i < itemTables.Count; i++)
		{
			if (itemTables[i].id == activityTables.RewardItemsID)
			{
				UIText.text = itemTables[i].ItemName;
			}
		}
		
		ID = id;
		
		this.activityTables = activityTables;
		if (state == 1)
		{
			textButtonAward.text = "领取";
			buttonAward.interactable = true;
		}
		else if (state == 2)
		{
			textButtonAward.text = "已领取";
			buttonAward.interactable = false;
		}
		else
		{
			textButtonAward.text = "未达成";
			buttonAward.interactable = false;
		}
		
		uITextTime.gameObject.SetActive(true);
		// Ids 1005 to 1008 show the condition followed by the word for minutes; any other id keeps
		// the previous text.
		switch (id)
		{
			case 1005:
				uITextTime.text = activityTables.condition + "分钟";
				break;
			case 1006:
				uITextTime.text = activityTables.condition + "分钟";
				break;
			case 1007:
				uITextTime.text = activityTables.condition + "分钟";

				break;
			case 1008:
				uITextTime.text = activityTables.condition + "分钟";
				break;
		}
		uITextName.text = activityTables.name;
		imageAward.sprite = XResourcesUtils.ResourcesImage(XUtilitys.ItemTablesSprite(activityTables.RewardItemsID));
		uITextAward.text = "X" + activityTables.RewardNumber;
		// The hidden sign-in button's label is still set here.
		textButton.text = "领取";

	}
	/// <summary>
	/// 每日签到
	/// </summary>
	private void DataRequest()
	{
		UITipsWindow.Instance.ShowDialogLoading("正在签到");
		BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("recive_seven_sign_goods"), (b) =>
		{
			
			// On success, the shared day counter on the activity panel is incremented before the
			// window refresh so the refreshed window reflects it.
			if (MessageData.CreateMessage(b).GetInt() == 0)
			{

				AwardItemCtrl();
				XUIPanelActivity.instance.dayNumber++;             
				HWindowManager.Instance.RefirshActiveWindow();
				buttonGetAward.interactable = false;
				HWindowManager.Instance.RefirshActiveWindow();

			}
			if (MessageData.CreateMessage(b).GetInt() == 1)
			{
				UITipsWindow.Instance.ShowDialog("签到失败", true);
				return;
			}
			UITipsWindow.Instance.Shut();
			
		}, e =>
		{
			UITipsWindow.Instance.ShowDialog(e, true);
		},()=> 
		{
			MessageData messageData = new MessageData();
			// The sign-in request carries only the user id.
			messageData.AddInt(XUserInfoManager.XUserInfo.id);
			return messageData;
		});
	}
	private void AwardItemCtrl()
	{
		
        // Built from the row's current activityTables, which a setup method must already have set.
        AwardItem awardItem = new AwardItem() { id = activityTables.RewardItemsID, number = activityTables.RewardNumber };
        HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelReceiveAward>().BasePanel.Display(awardItem);
	}

    private void ButtonSwitch(int num)
	{
		// 0 enables the sign-in button, 1 disables it, and any other value leaves it unchanged.
		switch (num)
		{
			case 0:

				buttonGetAward.interactable = true;
				break;
			case 1:

				buttonGetAward.interactable = false;
				break;
		}
	}
}

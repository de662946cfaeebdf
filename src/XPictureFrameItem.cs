/*
 * Shows one frame entry in the frame list and handles selecting and using it. SetInfo keeps the
 * table row and shows its sprite. A click copies the row's name, time and description into the
 * XUIPictureFrame panel through its static Instance, and rebinds that panel's shared use button to
 * this entry. Using the frame posts the user's id, name, new head string and synopsis. On result 0
 * the new head is stored locally and the active window is refreshed.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;

public class XPictureFrameItem : MonoBehaviour
{
	[SerializeField]Image imageBackground;

	[SerializeField] Text textLabel;

	[SerializeField] Button buttonItem;

	ItemTables pictureFrameItem;

	public void SetInfo(ItemTables pictureFrameItem)
	{
		this.pictureFrameItem = pictureFrameItem;
		// The listener is added, not replaced, so each call to SetInfo adds one more handler to
		// the same button.
		buttonItem.onClick.AddListener(ButtonItemListener);

		imageBackground.sprite = XResourcesUtils.ResourcesImage(XUtilitys.ItemTablesSprite(pictureFrameItem.id));
	}

	void ButtonItemListener()
	{
		// 显示这个头像框的信息
		XUIPictureFrame.Instance.imagePictureFrame.sprite = XResourcesUtils.ResourcesImage(XUtilitys.ItemTablesSprite(pictureFrameItem.id));
		XUIPictureFrame.Instance.uITextName.text = pictureFrameItem.ItemName;
		XUIPictureFrame.Instance.uITextUseTime.text = pictureFrameItem.ItemTime == null ? "" : pictureFrameItem.ItemTime.ToString();
		XUIPictureFrame.Instance.uITextContent.text = pictureFrameItem.ItemDescribe;

		// The use button is shared by every entry, so it is cleared first; a click on use then
		// acts only for the entry selected last.
		XUIPictureFrame.Instance.buttonUse.onClick.RemoveAllListeners();
		XUIPictureFrame.Instance.buttonUse.onClick.AddListener(ButtonUseListener);
	}

	void ButtonUseListener()
	{
		Debug.Log(pictureFrameItem.id);
		UITipsWindow.Instance.ShowDialogLoading("loading...");

		BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("reset_UserName_Or_Head"), (b) =>
		{
			if (MessageData.CreateMessage(b).GetInt() == 0)
			{
				// The head string keeps the part before the first comma and puts this item's
				// sprite name after it. For example, "3,oldFrame" becomes "3,newFrame", and a head
				// of "3" with no comma also becomes "3,newFrame".
				string head = XUserInfoManager.XUserInfo.head.Split(',')[0] + "," + XUtilitys.ItemTablesSprite(pictureFrameItem.id);
				UITipsWindow.Instance.ShowDialog("修改成功！", true);
				XUserInfoManager.XUserInfo.head = head;
				HWindowManager.Instance.RefirshActiveWindow();
			}
			else
			{
				UITipsWindow.Instance.ShowDialog("修改失败！", true);
			}

			UITipsWindow.Instance.Shut();

		}, (e) =>
		{
			UITipsWindow.Instance.ShowDialog(e, true);

		}, () =>
		{
			string head = XUserInfoManager.XUserInfo.head.Split(',')[0] + "," + XUtilitys.ItemTablesSprite(pictureFrameItem.id);
			MessageData messageData = new MessageData();
			messageData.AddInt(XUserInfoManager.XUserInfo.id);
			messageData.AddString(XUserInfoManager.XUserInfo.username);
			messageData.AddString(head);
			messageData.AddString(XUserInfoManager.XUserInfo.playSynopais);
			return messageData;
		});
	}
}

/*
 * Binds a visitor account to a username and password. Display clears both fields. The bind button
 * checks the lengths and posts them with the user id, and on success it replaces the local user
 * info from the reply and opens Panel_wsxy.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelMainSetBindAccount : UIPanel
{
	public InputField input_username;
	public InputField input_password;
	public Button btn_bind;
	protected override void OnDisplay()
	{
		base.OnDisplay();
		input_username.text = "";
		input_password.text = "";
	}
	protected override void OnCreate()
	{
		base.OnCreate();
		btn_bind.onClick.AddListener(delegate ()
		{
			// Usernames must be 4 to 10 characters and passwords 6 to 16, both inclusive.
			if (input_username.text.Length < 4 || input_username.text.Length > 10 ||
				input_password.text.Length < 6 || input_password.text.Length > 16)
			{
				UITipsWindow.Instance.ShowDialog(ChartManager.Instance.GetTextInfoByID("100502").content, true);
				return;
			}
			UITipsWindow.Instance.ShowDialog("loading..", true);
			BerryNetObj.Instance.HttpPostBytes(HttpUrls.BindVisitorAccount, (b) =>
			{
				UITipsWindow.Instance.ShowDialog(ChartManager.Instance.GetTextInfoByID("1200102").content, true);
				// The reply is unpacked straight into the shared user info object.
				MessageData.CreateMessage(b).Pakcet2Object(UserInfoManager.userinfo);
				windowParent.OpenPanel("Panel_wsxy");
			}, (e) =>
			{
				UITipsWindow.Instance.ShowDialog(e, true);
			}, () =>
			{
				MessageData data = new MessageData();
				data.AddInt(UserInfoManager.userinfo.id);
				data.AddString(input_username.text);
				data.AddString(input_password.text);
				return data;
			});
		});
	}
}

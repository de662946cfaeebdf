/*
 * One row of a mail list. SetInfo stores the mail and its list, picks the read or unread icon, and
 * fills in the title and send time, showing null as empty. Pressing the row posts an open request
 * for that mail. On success it displays the mail-open panel with the mail, then hands that panel
 * the list and this row.
 */
using UnityEngine;
using UnityEngine.UI;

public class XMallItem : MonoBehaviour
{
    public Image imageMall;

    public UIText uITextContent;
    public UIText uITextTime;

    public Button buttonOpenMall;

    public XLevelEmail xLevelEmail;

    private UIListView uIListView;

    private void Start()
    {
        buttonOpenMall.onClick.AddListener(ButtonOpenMall);
    }

    public void SetInfo(XLevelEmail xLevelEmail, UIListView uIListView)
    {
        this.xLevelEmail = xLevelEmail;
        this.uIListView = uIListView;
        AlreadyReceived(xLevelEmail.isRead);

        uITextContent.text = xLevelEmail.emailTitle ?? "";
        uITextTime.text = xLevelEmail.sendTime ?? "";
    }


    /// <summary>
    /// Switches the icon only for 0 and 1; any other value keeps the current sprite.
    /// </summary>
    public void AlreadyReceived(int isRead)
    {
        switch (isRead)
        {
            case 0:
                imageMall.sprite = Resources.Load<Sprite>("Texture/Mall/ui-youjiantubiao1");
                break;
            case 1:
                imageMall.sprite = Resources.Load<Sprite>("Texture/Mall/ui-youjiantubiao2");
                break;
        }
    }

    private void ButtonOpenMall()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");

        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("read_receive_del_email_prize"), (b) =>
        {
            MessageData messageData = MessageData.CreateMessage(b);
            int state = messageData.GetInt();
            // On status 0 the same child panel is looked up twice: first displayed with the mail,
            // then given the list and this row.
            if (state == 0)
            {

                HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelMallOpen>().BasePanel.Display(xLevelEmail);

                HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelMallOpen>().SetMailItem(uIListView, this);
            }
            else
            {

                // A non-zero status shows an error dialog and opens nothing.
                UITipsWindow.Instance.ShowDialog("错误操作", true);
            }
            // Runs after either branch, so the loading dialog closes whether or not the open
            // succeeded.
            UITipsWindow.Instance.Shut();

        }, (e) =>
        {
            // Transport errors show the error text; the loading dialog is not shut on this path.
            UITipsWindow.Instance.ShowDialog(e, true);
        }, () =>
        {
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);//玩家ID playerID
            messageData.AddInt(xLevelEmail.id);//邮件ID
            messageData.AddInt(0);//是打开操作 messageState==0
            return messageData;

        });
    }
}

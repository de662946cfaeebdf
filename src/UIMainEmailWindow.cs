/*
 * Mailbox window. LoadEmails fetches the user's emails and rebuilds the list, and each row opens
 * its email through EmailOperation. Every server action goes through EmailOperation with a code (0
 * open, 1 claim, 2 delete) for currentEmail, and its callback runs only when the reply's first int
 * is 0. Claiming shows the rewards in UIGainItemWindow and reloads; deleting reloads.
 */
using System.Collections.Generic;
using XNetData;
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// 邮件
/// </summary>
public class UIMainEmailWindow : HWindowBase
{
    public UIListView list_email;
    public UIEmailContentPanel contentPanel;
    private Email currentEmail;
    List<Email> emails = new List<Email>();

    protected override void OnCreate()
    {
        base.OnCreate();
        list_email.Init();
        // Both buttons act on currentEmail, which is set only when a mail row is clicked.
        contentPanel.btn_draw.onClick.AddListener(() => EmailOperation(1, () =>
        {
            UIGainItemWindow.Instance.AddShowItem(currentEmail.rewards);
            LoadEmails();
        }));
        contentPanel.btn_delete.onClick.AddListener(() => EmailOperation(2, LoadEmails));
    }

    protected override void OnWindowEnable()
    {
        base.OnWindowEnable();
        LoadEmails();
    }

    /// <summary>
    /// 获取邮件列表
    /// </summary>
    void LoadEmails()
    {
        // The content panel is hidden on every reload, so after a claim or delete it no longer
        // shows the email that was changed.
        contentPanel.HideContentPanel();
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_email"), (byte[] b) =>
        {
            emails = new List<Email>();
            MessageData.CreateMessage(b).Pakcet2Object(emails);
            list_email.ClearItems();
            foreach (Email email in emails)
            {
                UIMailItem item = list_email.AddItem<UIMailItem>();
                item.SetMailTile(email.zhutiName);
                item.SetMailDate(email.faTime);
                item.SetMailStatus(email.stateRead == 1);
                // Clearing first keeps a single click handler on the row's button.
                item.GetComponent<Button>().onClick.RemoveAllListeners();
                item.GetComponent<Button>().onClick.AddListener(() =>
                {
                    currentEmail = email;
                    // The row is marked read and shown only after the server accepts the open
                    // request.
                    EmailOperation(0, () => ShowEmail(item));
                });
            }
        }, e => UITipsWindow.Instance.ShowDialog(e, true), () => UserInfoManager.userinfo.id);
    }

    /// <summary>
    /// 显示打开的邮件：标题、时间、正文、奖励，有奖励时可领取
    /// </summary>
    void ShowEmail(UIMailItem item)
    {
        item.SetRead();
        contentPanel.ShowContentPanel();
        contentPanel.SetEmailTitle(currentEmail.zhutiName);
        contentPanel.SetInDate(currentEmail.faTime);
        contentPanel.SetEmailContent(currentEmail.message);
        contentPanel.AddReward(currentEmail.rewards);
        // Claiming is possible only for emails with at least one reward.
        contentPanel.btn_draw.interactable = currentEmail.rewards.Count > 0;
    }

    /// <summary>
    /// 当前邮件的操作：0打开，1领取，2删除
    /// </summary>
    void EmailOperation(int operation, System.Action done)
    {
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("read_receive_del_email_prize"), (byte[] b) =>
        {
            if (MessageData.CreateMessage(b).GetInt() == 0)
            {
                done();
            }
            else
            {
                UITipsWindow.Instance.ShowDialog("错误操作", true);
            }
        }, e => UITipsWindow.Instance.ShowDialog(e, true), () =>
        {
            MessageData data = new MessageData();
            data.AddInt(UserInfoManager.userinfo.id);
            data.AddInt(currentEmail.faId);
            data.AddInt(operation);
            return data;
        });
    }
}

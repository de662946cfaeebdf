/*
 * Lets the player pick one of two heroes through a toggle group, which shows that hero's model and
 * description and saves the choice in the "Role" setting. On display it asks the server for the
 * player's goods, and the reply decides whether hUIToggle can be clicked. It then selects the
 * toggle for the saved role. The request is asynchronous, so the toggle is selected before the
 * reply arrives. Shutting the panel hides both models.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelRoleChoices : UIPanelExtension
{
    [SerializeField]
    private UIToggleRoot uiToggleRoot;

    [SerializeField]
    private GameObject boyRole;
    [SerializeField]
    private GameObject girlRole;
    [SerializeField]
    private UIText uiTextHero;
    private string localIndex;
    [SerializeField]
    private UIText uITextCurrency;

    [SerializeField]
    private HUIToggle hUIToggle;
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        // Each selection in the toggle group passes its index to MessageDisplay, which swaps the
        // visible model and stores the index.
        uiToggleRoot.SetToggleSelect((int index) =>
        {
            MessageDisplay(index);
        });
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();

        RoleData();
        localIndex = ChartManager.Instance.GetSetingValue("Role");
        // An empty saved value falls back to index 0, so "1" selects the second toggle and "" the
        // first. Any other value must parse as an integer, or int.Parse throws.
        uiToggleRoot.SelectToggle((localIndex == "" ? 0 : int.Parse(localIndex)));  


    }

    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();

        uITextCurrency.text = XUserInfoManager.XUserInfo.money_one + "";

    }

    public override void OnPanelShut()
    {
        base.OnPanelShut();

        boyRole.SetActive(false);
        girlRole.SetActive(false);
    }
    void MessageDisplay(int number)
    {
        boyRole.SetActive(false);
        girlRole.SetActive(false);
        // Both models are hidden first so at most one is visible afterwards; an index other than 0
        // or 1 leaves both hidden and saves nothing.
        switch (number)
        {
            case 0:
                girlRole.SetActive(true);
                this.uiTextHero.text = "一个背上行囊寻找失踪探险家的魔法公主；“您好，看到我的王子了吗？我想他。”";
                ChartManager.Instance.PutAndSaveSetingValue("Role", number+"");
                break;
            case 1:
                boyRole.SetActive(true);
                this.uiTextHero.text = "一个盗取了黑暗魔法师宝石的探险家；“冒险家你愿意和我一起冒险吗？”";
                ChartManager.Instance.PutAndSaveSetingValue("Role", number + "");
                break;
        }
    }


    void RoleData()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");

        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_player_goods"), (b) =>
        {
           MessageData messageData = MessageData.CreateMessage(b);
            // The reply's first int is a status: 0 disables hUIToggle and any other value enables
            // it, and the loading dialog is shut either way.
            int state=messageData.GetInt();
            if (state == 0)
            {
                hUIToggle.interactable = false;
                UITipsWindow.Instance.Shut();
            }
            else
            {
                hUIToggle.interactable = true;
                UITipsWindow.Instance.Shut();
            }

        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog("获取角色失败", true);
        }, () =>
        {
            // Request body: the player id followed by the constant 2, written in that order.
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            messageData.AddInt(2);
            return messageData;

        });
    }

}

/*
 * Fills the main panel's name and avatar and wires its lock, avatar and settings buttons.
 * OnPanelRefersh is also called once at creation, so the header is filled before the first
 * display.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelMainExtension : UIPanelExtension
{
    public Text textName;
    public Button buttonLock;
	public Button buttonChallenge;
    public Button buttonSetting;
	public GameObject imgLock;

    public Image avatar;
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        buttonLock.onClick.AddListener(delegate ()
        {
            UITipsWindow.Instance.ShowDialog("您需要完成冒险模式新手关卡后才可解锁此模式",()=>{ },"");
        });
        avatar.GetComponentInParent<Button>().onClick.AddListener(delegate ()
        {
            // Opens the parent window's self-info panel with the argument -1.
            BasePanel.windowParent.GetChildPanelExtension<UIPanelSelfInfomation>().BasePanel.Display(-1);
        });

        buttonSetting.onClick.AddListener(()=>{
            HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<UIPanelSetting>().BasePanel.Display();
        });
        OnPanelRefersh();

    }
    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();

    }

    public override void OnPanelRefersh()
    {
        string name = UserInfoManager.userinfo.username;
        // LuaUtils.StringToInt turns heard into the avatars index.
        string heard = UserInfoManager.avatars[LuaUtils.StringToInt(UserInfoManager.userinfo.heard)];
        textName.text = name;
        avatar.sprite = AssetManager.Instance.LoadSprite(heard, "Texture/2019/UI/" + heard);
        int pass = UserInfoManager.userinfo.officialNum;
        Debug.Log("名字："+UserInfoManager.userinfo.username);
        Debug.Log(pass);
		// An officialNum of two or more unlocks challenge mode. Below that nothing changes, so an
		// already unlocked button is not locked again here.
		if (pass >= 2)
		{
			buttonChallenge.interactable = true;
			imgLock.SetActive(false);
		}

    }

}

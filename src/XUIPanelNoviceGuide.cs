/*
 * A scripted first-time guide that steps through seven dialogue lines. It alternates NPC and
 * player speech bubbles and highlights three locations in turn. Each step hides every bubble and
 * highlight, then shows only those for the current step. The step after the last line shuts the
 * guide, opens the adventure panel, and clears the new-user flag on XMainScenes.
 */
using UnityEngine;
using UnityEngine.UI;

public class XUIPanelNoviceGuide : UIPanelExtension
{
    [SerializeField]
    private GameObject goNPC;
    [SerializeField]
    private GameObject goPlayer;

    [SerializeField]
    private UIText uITextNPC;
    [SerializeField]
    private UIText uITextPlayer;

    private int number;
    [SerializeField]
    private GameObject goOne;
    [SerializeField]
    private GameObject goTwo;
    [SerializeField]
    private GameObject goThree;
    [SerializeField]
    private Button buttonNPC;
    [SerializeField]
    private Button buttonPlayer;

    private string strOne = "造梦师你好，欢迎来到幻境制造。";
    private string strTwo = "这里是【梦境师学院】，帮助你熟悉梦境中的物品，给你灵感。";
    private string strThree = "这里是【挑战者工会】有其他造梦师的制造的梦境，通关这些梦境可以获得经验哦。";
    private string strFuor = "这里是【梦境制造工坊】，你可以在这里制造属于你的梦境，制造完毕后，其他造梦师就可以挑战了。";
    private string strFive = "我知道了。";
    private string strSix = "让我们开始挑战第一个关卡吧。";
    private string strSeven = "我都等不及了！";
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        // Both buttons share one counter: each click shows the current step and then moves number
        // on, so either button advances the guide.
        buttonNPC.onClick.AddListener(() =>
        {
            PlayerNPCDialogue(number);
            number++;
        });

        buttonPlayer.onClick.AddListener(() =>
        {
            PlayerNPCDialogue(number);
            number++;
        });
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();

        // Shows the step at the current number, which is 0 on first display, then sets number to 1
        // so the first click shows step 1. On a later display number keeps its old value; past 7
        // the call only hides everything.
        PlayerNPCDialogue(number);
        number = 1;
    }

    private void PlayerNPCDialogue(int number)
    {
        goNPC.SetActive(false);
        goPlayer.SetActive(false);
        goOne.SetActive(false);
        goTwo.SetActive(false);
        goThree.SetActive(false);
        uITextNPC.text = "";
        uITextPlayer.text = "";

        // Numbers above 7 match no case, leaving every bubble and highlight hidden.
        switch (number)
        {
            case 0:
                goNPC.SetActive(true);
                uITextNPC.text = strOne;
                break;
            case 1:
                goOne.SetActive(true);
                goNPC.SetActive(true);
                uITextNPC.text = strTwo;
                break;
            case 2:
                goTwo.SetActive(true);
                goNPC.SetActive(true);
                uITextNPC.text = strThree;
                break;
            case 3:
                goThree.SetActive(true);
                goNPC.SetActive(true);
                uITextNPC.text = strFuor;
                break;
            case 4:
                goPlayer.SetActive(true);
                uITextPlayer.text = strFive;
                break;
            case 5:
                goNPC.SetActive(true);
                uITextNPC.text = strSix;
                break;
            case 6:
                goPlayer.SetActive(true);
                uITextPlayer.text = strSeven;
                break;
            case 7:
                // The guide shuts itself before the adventure panel is displayed, and the main
                // scene's flags are updated after both.
                BasePanel.Shut();
                HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelAdventure>().BasePanel.Display();
                XMainScenes.Instance.isNewUser = false;
                XMainScenes.Instance.show = true;
                break;
        }
    }

    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();
    }
}

/*
 * One row of an achievement list. SetInfo stores the player's counters and the achievement's table
 * entry, sets the claim button from the status code, and fills a progress bar. For each of six
 * achievement types, progress is one counter measured against the table's requirement, shown as
 * "count/requirement" and capped at full. Pressing the button posts a claim; on success it builds
 * an AwardItem from the table's reward and displays the reward panel on the Canvas_newMain window.
 * SetInfo must run before a claim, since the success callback reads achievementTables.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class XAchievementItem : MonoBehaviour
{
    public UIText uITextName;
    public UIText uITextNumber;
    public UIText uITextSlider;
    public Slider slider;
    public Button buttonGet;
    public Text uITextGet;

    /// <summary>
    /// Both are kept from SetInfo; the claim's success callback reads the reward goods id and count
    /// from achievementTables.
    /// </summary>
    private XAchievementUserVo xAchievementUserVo;
    private AchievementTables achievementTables;
    /// <summary>
    /// 获得存储ID
    /// </summary>
    public int AchievementID;

    /// <summary>
    /// 0未完成，1完成，2已领取
    /// </summary>
    public int AchievementNum;

    public Image imageAward;
    private void Start()
    {
        // Registered once; the handler reads AchievementID at click time, so it claims whatever id
        // the latest SetInfo stored.
        buttonGet.onClick.AddListener(ReceiveAwardListener);
    }

    /// <summary>
    /// 记录传入数据
    /// </summary>
    public void SetInfo(XAchievementUserVo xAchievementUserVo, AchievementTables achievementTables, int achievementId, int labelNum)
    {
        AchievementID = achievementId;
        AchievementNum = labelNum;
        this.xAchievementUserVo = xAchievementUserVo;
        this.achievementTables = achievementTables;
        uITextName.text = achievementTables.name;
        uITextNumber.text = achievementTables.rewardNum+"";
        imageAward.sprite = XResourcesUtils.ResourcesImage(XUtilitys.ItemTablesSprite(achievementTables.rewardGoods));
        // Only status 1 enables the button. Status 2 also relabels it as claimed. Any other value
        // leaves the button untouched, and uITextGet is written only for status 2.
        if (AchievementNum == 0)
        {
            buttonGet.interactable = false;
        }
        else if (AchievementNum == 1)
        {
            buttonGet.interactable = true;
        }
        else if (AchievementNum == 2)
        {
            buttonGet.interactable = false;
            uITextGet.text = "已领取";
        }
        // type picks the counter: 1 oNum, 2 cNum, 3 uNum, 4 gpNum, 5 pNum, 6 coNum. Every case
        // uses the same logic on its own counter.
        switch (achievementTables.type)
        {
            case 1:
                Debug.Log("通过数：" + xAchievementUserVo.oNum);
                // Once the counter reaches the requirement, the text shows requirement/requirement
                // instead of the real count, so any overshoot is hidden and the bar is full.
                if (xAchievementUserVo.oNum >= achievementTables.requirement)
                {
                    uITextSlider.text = achievementTables.requirement + "/" + achievementTables.requirement;
                    slider.value = 1;
                }
                else
                {
                    uITextSlider.text = xAchievementUserVo.oNum + "/" + achievementTables.requirement;
                    // Ratio rounded to three decimals. For example, oNum 7 with requirement 30
                    // gives 0.2333..., and the slider gets 0.233. A requirement of 0 never reaches
                    // this line for counts of zero or more, since they take the full branch above.
                    double dNum = Math.Round((double)xAchievementUserVo.oNum / achievementTables.requirement, 3);
                    slider.value = (float)dNum;
                }
                break;
            case 2:
                Debug.Log("挑战数：" + xAchievementUserVo.cNum);
                if (xAchievementUserVo.cNum >= achievementTables.requirement)
                {
                    uITextSlider.text = achievementTables.requirement + "/" + achievementTables.requirement;
                    slider.value = 1;
                }
                else
                {
                    uITextSlider.text = xAchievementUserVo.cNum + "/" + achievementTables.requirement;
                    double dNum = Math.Round((double)xAchievementUserVo.cNum / achievementTables.requirement, 3);
                    slider.value = (float)dNum;
                }
                break;
            case 3:
                Debug.Log("上次数：" + xAchievementUserVo.uNum);
                if (xAchievementUserVo.uNum >= achievementTables.requirement)
                {
                    uITextSlider.text = achievementTables.requirement + "/" + achievementTables.requirement;
                    slider.value = 1;
                }
                else
                {
                    uITextSlider.text = xAchievementUserVo.uNum + "/" + achievementTables.requirement;
                    double dNum = Math.Round((double)xAchievementUserVo.uNum / achievementTables.requirement, 3);
                    slider.value = (float)dNum;
                }
                break;
            case 4:
                Debug.Log("获得点赞数：" + xAchievementUserVo.gpNum);
                if (xAchievementUserVo.gpNum >= achievementTables.requirement)
                {
                    uITextSlider.text = achievementTables.requirement + "/" + achievementTables.requirement;
                    slider.value = 1;
                }
                else
                {
                    uITextSlider.text = xAchievementUserVo.gpNum + "/" + achievementTables.requirement;
                    double dNum = Math.Round((double)xAchievementUserVo.gpNum / achievementTables.requirement, 3);
                    slider.value = (float)dNum;
                }
                break;
            case 5:
                Debug.Log("点赞数：" + xAchievementUserVo.pNum);
                if (xAchievementUserVo.pNum >= achievementTables.requirement)
                {
                    uITextSlider.text = achievementTables.requirement + "/" + achievementTables.requirement;
                    slider.value = 1;
                }
                else
                {
                    uITextSlider.text = xAchievementUserVo.pNum + "/" + achievementTables.requirement;
                    double dNum = Math.Round((double)xAchievementUserVo.pNum / achievementTables.requirement, 3);
                    slider.value = (float)dNum;
                }
                break;
            case 6:
                Debug.Log("评论数：" + xAchievementUserVo.coNum);
                if (xAchievementUserVo.coNum >= achievementTables.requirement)
                {
                    uITextSlider.text = achievementTables.requirement + "/" + achievementTables.requirement;
                    slider.value = 1;
                }
                else
                {
                    uITextSlider.text = xAchievementUserVo.coNum + "/" + achievementTables.requirement;
                    double dNum = Math.Round((double)xAchievementUserVo.coNum / achievementTables.requirement, 3);
                    slider.value = (float)dNum;
                }
                break;
            // Unknown types leave the progress text and slider as they were.
            default:

                break;
        }

    }

    /// <summary>
    /// Button handler; it passes the stored AchievementID rather than taking one from the click.
    /// </summary>
    private void ReceiveAwardListener()
    {
        ReceiveAward(AchievementID);
    }
    public void ReceiveAward(int achievementId)
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");

        // The loading dialog shown above is shut by the success callback after either branch. The
        // error callback shows the error text in a dialog instead.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("receive_achievement_reward"), (b) =>
        {
            MessageData messageData = MessageData.CreateMessage(b);
            int state=messageData.GetInt();
            // Status 0 means success. The reward item comes from this row's table entry, the
            // active window is refreshed, and then the reward panel is displayed with the item as
            // its data.
            if (state == 0)
            {
                AwardItem item = new AwardItem();
                item.id = achievementTables.rewardGoods;
                item.number = achievementTables.rewardNum;
                HWindowManager.Instance.RefirshActiveWindow();
                HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelReceiveAward>().BasePanel.Display(item);
                Debug.Log("来了");
            }
            else
            {
                // Any non-zero status shows a failure dialog instead of the reward panel.
                UITipsWindow.Instance.ShowDialog("领取奖励失败", true);
            }
            UITipsWindow.Instance.Shut();

        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        }, () =>
        {
            // Request body: player id, then achievement id, in that order.
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);//玩家ID
            messageData.AddInt(achievementId);//成就ID
            return messageData;

        });
    }  
}

/*
 * Shows results for one uploaded level, passed in as UploadItemData: votes, jackpot, play count
 * and a reward area. Level state 0 waits for settlement, state 1 offers a claim button, and any
 * other state shows it as claimed. Non-empty comments are added to a list view, and each one's
 * alignment is deferred through HTimer.FrameNext.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelCommnet : UIPanelExtension
{

    public UIListView listView;

    public Text textTitle;
    public Text textLevelPassNum;
    public Text textUp;
    public Text textDown;
    public Text textRewardPool;
    public Button buttonReward;
    public Text textTips;
    public Text textPercentage;
    public GameObject reward;
    private UploadItemData uploadItemData;


    public override void OnPanelCreate()
    {
        // The base create hook is not called here.
        listView.Init();
        this.transform.Find("Content").localScale = Vector3.one;
    }

    public override void OnPanelDisplay()
    {
        // The parameterless display only clears the comment items.
        listView.DestroyAllItems();
    }

    public override void OnPanelDisplay(System.Object data)
    {
        base.OnPanelDisplay(data);
        uploadItemData = (UploadItemData)data;
        textUp.text = uploadItemData.levelDetail.praise + "";
        textDown.text = uploadItemData.levelDetail.tread + "";
        textRewardPool.text = uploadItemData.levelDetail.jackpot + "";
        textLevelPassNum.text = uploadItemData.levelDetail.playLevelNum + "次";
        textTitle.text = uploadItemData.userLevel.levelName;
        // The approval ratio is praise / (praise + tread), and 0 when there are no votes.
        float votes = uploadItemData.levelDetail.tread + uploadItemData.levelDetail.praise;
        float percentage = votes == 0 ? 0 : uploadItemData.levelDetail.praise / votes;
        // Example: 3 up and 1 down give 0.75, shown as "75%". 1 up and 19 down give 0.05, shown as
        // "10%" and counted as 0.1.
        float number = CalPercentage(percentage);
        reward.SetActive(false);
        if (uploadItemData.levelDetail.state == 0)
        {
            textTips.text = "等待结算";
            reward.SetActive(false);
            buttonReward.gameObject.SetActive(false);

        }
        else if (uploadItemData.levelDetail.state == 1)
        {
            buttonReward.gameObject.SetActive(true);
            // The panel is reused for different levels, so old claim handlers are cleared before
            // one for this level is added.
            buttonReward.onClick.RemoveAllListeners();
            reward.SetActive(true);
            // Example: a ratio of 0.75 on a 200 jackpot shows 150.
            reward.GetComponentInChildren<Text>().text = (int)(number * uploadItemData.levelDetail.jackpot) + "";
            buttonReward.onClick.AddListener(() =>
            {
                //领取奖励
                BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("player_getgold"), (data) =>
                {
                    // After a successful claim, the active window refreshes, the text shows
                    // claimed, and the button and reward area are hidden.
                    HWindowManager.Instance.RefirshActiveWindow();
                    UITipsWindow.Instance.ShowDialog("领取成功！", true);
                    textTips.text = "已领取";
                    buttonReward.gameObject.SetActive(false);
                    reward.SetActive(false);
                }, (err) =>
                {
                    UITipsWindow.Instance.ShowDialog(err, true);
                }, () =>
                {
                    MessageData msg = new MessageData();
                    msg.AddInt(UserInfoManager.userinfo.id);
                    msg.AddInt(uploadItemData.userLevel.levelId);
                    return msg;
                });
            });
        }
        else
        {
            reward.SetActive(false);
            textTips.text = "已领取";
            buttonReward.gameObject.SetActive(false);
        }


        for (int i = 0; i < uploadItemData.levelDetail.list.Count; i++)
        {

            // Entries with empty text are skipped.
            if (uploadItemData.levelDetail.list[i].commentText != "")
            {
                UICommentItem comment = listView.AddItem<UICommentItem>(1, false);
                comment.SetComment(1 + "", uploadItemData.levelDetail.list[i].name, uploadItemData.levelDetail.list[i].commentText);
                // The comment's height is read and the list aligned in the later callback.
                StartCoroutine(HTimer.FrameNext(() =>
                {

                    listView.AlignVertical(comment.GetComponent<RectTransform>().sizeDelta.y, -1);
                    listView.scrollRect.velocity = Vector2.zero;
                    listView.MoveEnd();
                    // Each new comment is moved to the first sibling slot, so later comments end
                    // up above earlier ones.
                    comment.transform.SetSiblingIndex(0);
                }));
            }
        }
    }

    /// <summary>
    /// Sets the percentage label as a side effect. Ratios below 0.1 are raised to 0.1 and shown as
    /// "10%"; others show truncated whole percent.
    /// </summary>
    float CalPercentage(float value)
    {
        float result = 0;
        if (value < 0.1f)
        {
            textPercentage.text = "10%";
            result = 0.1f;
        }
        else
        {
            textPercentage.text = ((int)(value * 100)) + "%";
            result = value;
        }
        return result;
    }

    public override void OnPanelRefersh()
    {
    }
}

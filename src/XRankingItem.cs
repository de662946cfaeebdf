/*
 * Fills one leaderboard row with a rank badge or number, a name, a score and caption, an avatar, a
 * frame, and a reward button for the row's owner. XUIPanelRanking adds these rows and calls one of
 * three setters on each. It calls SetInfo for ordinary rows, SetInfoUser for the user's own row
 * when it carries a score, and SetInfoUserNone when the user has no score. A head string of the
 * form "avatar,frame" is split so that the first part picks one of six avatar sprites and the
 * second part names a frame image. A click on the award button posts a claim, disables the button
 * on success and opens the reward panel.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Events;

public class XRankingItem : MonoBehaviour {

    /// <summary>
    /// Sprite names indexed by the first field of a head string, so valid indices run from 0 to 5
    /// (index 0 gives "ui_avatar1"). Each name serves both as the asset key and as the last segment
    /// of the load path.
    /// </summary>
    private string[] avatars = { "ui_avatar1", "ui_avatar2", "ui_avatar3", "ui_avatar4", "ui_avatar5", "ui_avatar6" };

    public Image imageRanking;
    public UIText uITextRanking;
    public Image imagePictureFrame;
    public Image imageHead;
    public UIText uITextUserName;
    public UIText uITextLikeNumber;
    public Button buttonAward;
    public UIText uIText;
    public Image image;
    private void Start()
    {
        // Registered once; every later click goes to ButtonAward.
        buttonAward.onClick.AddListener(delegate { ButtonAward(); });
    }
    /// <summary>
    /// The award button is shown only when the row's uid equals the logged-in user's id, so only
    /// that player's row can claim. A rankingType outside 0–3 leaves the caption and the extra
    /// image as they were.
    /// </summary>
    public void SetInfo(XLevelRankingVo xLevelRankingVo,int rankingType)
    {
        imageRanking.gameObject.SetActive(true);
        if (xLevelRankingVo.uid == XUserInfoManager.XUserInfo.id)
        {
            buttonAward.gameObject.SetActive(true);
        }
        else
        {
            buttonAward.gameObject.SetActive(false);
        }
        switch (rankingType)
        {
            case 0:
                // Only type 0 shows the extra image beside the score.
                image.gameObject.SetActive(true);
                uIText.text = "关卡获得赞数";
                break;
            case 1:
                image.gameObject.SetActive(false);
                uIText.text = "挑战关卡数";
                break;
            case 2:
                image.gameObject.SetActive(false);
                uIText.text = "关卡最快通关数";
                break;
            case 3:
                image.gameObject.SetActive(false);
                uIText.text = "首次通关数";
                break;
        }
        // RankingImage sets a medal sprite for ranks 1–3 and hides the badge above 3. A rank of 0
        // or below keeps the badge visible with its previous sprite.
        RankingImage(xLevelRankingVo.index);
        PictureFrameImage();
        uITextUserName.text = xLevelRankingVo.username ?? "";
        uITextLikeNumber.text = "" + xLevelRankingVo.rankingNum;
        // Ranks 1–3 rely on the medal badge alone, so the number is hidden. From rank 4 on, for
        // example index 12, the text shows "12" and RankingImage has already hidden the badge.
        if (xLevelRankingVo.index == 1)
        {
            uITextRanking.gameObject.SetActive(false);
        }
        else if (xLevelRankingVo.index == 2)
        {
            uITextRanking.gameObject.SetActive(false);
        }
        else if (xLevelRankingVo.index == 3)
        {
            uITextRanking.gameObject.SetActive(false);
        }
        else
        {
            uITextRanking.gameObject.SetActive(true);
            uITextRanking.text = "" + xLevelRankingVo.index;
        }
        // For example, "2,frameName" gives avatar index 2 ("ui_avatar3") and the frame name
        // "frameName".
        string[] head = xLevelRankingVo.head.Split(',');
        // Only a comma-free string goes down this branch. There head[1] does not exist, so the
        // frame is requested with an empty name instead.
        if (!Regex.IsMatch(xLevelRankingVo.head, ","))
        {
            imagePictureFrame.sprite = XResourcesUtils.ResourcesImage("");
        }
        else
        {
            imagePictureFrame.sprite = XResourcesUtils.ResourcesImage(head[1]);
        }
        // int.Parse throws on a non-numeric first field, and an index outside 0–5 throws
        // IndexOutOfRangeException before any sprite is set.
        imageHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(head[0])], "Texture/2019/UI/" + avatars[int.Parse(head[0])]);

        // istrue 1 allows claiming, while 0 and 2 block it. Any other value keeps the button's
        // previous interactable state.
        if (xLevelRankingVo.istrue == 0)
        {
            buttonAward.interactable = false;
        }
        else if(xLevelRankingVo.istrue == 1)
        {
            buttonAward.interactable = true;
        }
        else if(xLevelRankingVo.istrue == 2)
        {
            buttonAward.interactable = false;
        }
    }
    /// <summary>
    /// 用户自己
    /// </summary>
    /// <param name="xLevelRankingVo"></param>
    /// <param name="rankingType"></param>
    public void SetInfoUser(XLevelRankingVo xLevelRankingVo,int rankingType)
    {
        // Unlike SetInfo, this takes the name from the logged-in user instead of the row, and it
        // does not change whether the award button or the badge text's parent row is shown.
        Debug.Log(xLevelRankingVo.index);
        RankingImage(xLevelRankingVo.index);
        PictureFrameImage();
        uITextUserName.text = XUserInfoManager.XUserInfo.username ?? "";
        uITextLikeNumber.text = "" + xLevelRankingVo.rankingNum;
        switch (rankingType)
        {
            case 0:
                image.gameObject.SetActive(true);
                uIText.text = "关卡获得赞数";
                break;
            case 1:
                image.gameObject.SetActive(false);
                uIText.text = "挑战关卡数";
                break;
            case 2:
                image.gameObject.SetActive(false);
                uIText.text = "关卡最快通关数";
                break;
            case 3:
                image.gameObject.SetActive(false);
                uIText.text = "首次通关数";
                break;
        }
        if (xLevelRankingVo.index == 1)
        {
            uITextRanking.gameObject.SetActive(false);
        }
        else if (xLevelRankingVo.index == 2)
        {
            uITextRanking.gameObject.SetActive(false);
        }
        else if (xLevelRankingVo.index == 3)
        {
            uITextRanking.gameObject.SetActive(false);
        }
        else
        {
            uITextRanking.gameObject.SetActive(true);
            uITextRanking.text = "" + xLevelRankingVo.index;
        }

        string[] head = xLevelRankingVo.head.Split(',');
        if (!Regex.IsMatch(xLevelRankingVo.head, ","))
        {
            imagePictureFrame.sprite = XResourcesUtils.ResourcesImage("");
        }
        else
        {
            imagePictureFrame.sprite = XResourcesUtils.ResourcesImage(head[1]);
        }
        imageHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(head[0])], "Texture/2019/UI/" + avatars[int.Parse(head[0])]);
        if (xLevelRankingVo.istrue == 0)
        {
            buttonAward.interactable = false;
        }
        else if (xLevelRankingVo.istrue == 1)
        {
            buttonAward.interactable = true;
        }
        else if (xLevelRankingVo.istrue == 2)
        {
            buttonAward.interactable = false;
        }
    }
    private void PictureFrameImage()
    {
    }
    /// <summary>
    /// 无排行榜图标
    /// </summary>
    public void SetInfoUserNone()
    {
        // There is no row data here, so avatar and frame come from the logged-in user's own head
        // string, and placeholders replace the score and rank.
        imageRanking.gameObject.SetActive(false);
        PictureFrameImage();
        uITextUserName.text = XUserInfoManager.XUserInfo.username ?? "";
        image.gameObject.SetActive(false);
        uIText.text = "你还没有数据。快去挑战吧";
        uITextLikeNumber.text = "- -";
        uITextRanking.text = "无数据";
        // The avatar is parsed from the first field before the comma check, so it is loaded even
        // when the head string has no frame part.
        string[] head = XUserInfoManager.XUserInfo.head.Split(',');
        imageHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(head[0])], "Texture/2019/UI/" + avatars[int.Parse(head[0])]);
        if (!Regex.IsMatch(XUserInfoManager.XUserInfo.head, ","))
        {
            imagePictureFrame.sprite = XResourcesUtils.ResourcesImage("");
        }
        else
        {
            imagePictureFrame.sprite = XResourcesUtils.ResourcesImage(head[1]);
        }


        // With no score there is nothing to claim.
        buttonAward.interactable = false;
    }
    /// <summary>
    /// Example: rank 2 loads the second medal and stays visible, while rank 5 hides the badge and
    /// keeps its old sprite.
    /// </summary>
    private void RankingImage(int rank)
    {
        imageRanking.gameObject.SetActive(true);
        switch (rank)
        {
            case 1:
                imageRanking.sprite = Resources.Load<Sprite>("Texture/Ranking/ui-Ranking1");
                break;
            case 2:
                imageRanking.sprite = Resources.Load<Sprite>("Texture/Ranking/ui-Ranking2");
                break;
            case 3:
                imageRanking.sprite = Resources.Load<Sprite>("Texture/Ranking/ui-Ranking3");
                break;
        }
        if (rank > 3)
        {
            imageRanking.gameObject.SetActive(false);
        }
    }
    private void ButtonAwardListener()
    {
    }
    private void ButtonAward()
    {
        // The third lambda builds the body when the request is sent: the parent XUIPanelRanking's
        // selected tab index, then the user id. The row must therefore sit under an
        // XUIPanelRanking.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("receive_ranking_reward"), (b) =>
        {
            AwardItem awardItem = new AwardItem();
            MessageData.CreateMessage(b).Pakcet2Object(awardItem);
            // Disabling after a successful response stops the same row from sending a second claim
            // until it is filled again.
            buttonAward.interactable = false;

            // The active window is refreshed first, and then the parsed AwardItem is handed to the
            // reward panel on the main canvas.
            HWindowManager.Instance.RefirshActiveWindow();
            HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelReceiveAward>().BasePanel.Display(awardItem);
        }, (e) =>
        {
            // On error the server text is shown and the button keeps its state, so the claim can
            // be retried.
            UITipsWindow.Instance.ShowDialog(e, true);
        }, () =>
        {
            MessageData messageData = new MessageData();
            messageData.AddInt(GetComponentInParent<XUIPanelRanking>().uIToggleRoot.GetSelectIndex());
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            return messageData;
        });
    }
}

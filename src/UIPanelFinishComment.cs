/*
 * Shows comments and up/down ratings for the current level and collects new ones. On display it
 * resets the counters and labels and requests the level's comments with the user id and level id.
 * It then adds a row for each non-empty comment and enables or disables the comment and rating
 * controls from the returned state. Submitting a comment adds the row locally before posting it,
 * and a successful reply then disables further commenting.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelFinishComment : UIPanelExtension
{
    public UIListView listView;
    public Button btnUp;
    public Button btnDown;
    public Button btnComment;
    public InputField inputField;
    public Text textCompliment;
    public Text textComment;
    /// <summary>
    /// Reused for every display; each response is unpacked into this same object.
    /// </summary>
    LevelCommenVo levelCommenVo = new LevelCommenVo();
    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        listView.ClearItems();
        btnUp.GetComponentInChildren<Text>().text = "0";
        btnDown.GetComponentInChildren<Text>().text = "0";
        inputField.text = "";
		// The labels are reset here because the state switch below only overwrites them for states
		// that block an action.
		textComment.text = "评论本关";
		textCompliment.text = "评价本关";
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_challenge_comments"), (b) =>
        {
            MessageData data = MessageData.CreateMessage(b);
            data.Pakcet2Object(levelCommenVo);
            for (int i = 0; i < levelCommenVo.comments.Count; i++)
            {
                Debug.Log(levelCommenVo.comments[i].name);
                // Comments with empty text are skipped, so the row count can be lower than
                // comments.Count.
                if (levelCommenVo.comments[i].commentText != "")
                {
                    UICommentItem item = listView.AddItem<UICommentItem>(1,false);
                    // Every loaded row passes the literal "1" as its first argument, while a newly
                    // posted row passes the user's heard value.
                    item.SetComment("" + 1, levelCommenVo.comments[i].name, levelCommenVo.comments[i].commentText);
                    // The alignment runs later through a coroutine and uses the row's height from
                    // its RectTransform at that time. It stops scrolling, moves to the end and
                    // then makes the row the first sibling.
                    StartCoroutine(HTimer.FrameNext(() =>
                    {   
                        listView.AlignVertical(item.GetComponent<RectTransform>().sizeDelta.y);
                        listView.scrollRect.velocity = Vector2.zero;
                        listView.MoveEnd();
                        item.transform.SetSiblingIndex(0);
                    }));
                }
            }

            Debug.LogError("+" + levelCommenVo.state+" "+levelCommenVo.comments.Count);
            // State 0 allows both actions, 1 blocks rating, 2 blocks commenting and 3 blocks both.
            // Any other value leaves the controls as they were.
            switch (levelCommenVo.state)
            {
                case 0:
                    inputField.interactable = true;
                    btnUp.interactable = true;
                    btnDown.interactable = true;
                    btnComment.interactable = true;
                    break;
                case 1:
                    inputField.interactable = true;
                    btnComment.interactable = true;
                    btnUp.interactable = false;
                    btnDown.interactable = false;
                    textCompliment.text = "您已经评价过";
                    break;
                case 2:
                    inputField.interactable = false;
                    btnComment.interactable = false;
                    btnUp.interactable = true;
                    btnDown.interactable = true;
                    textComment.text = "您已经评论过";
                    break;
                case 3:
                    inputField.interactable = false;
                    btnComment.interactable = false;
                    btnUp.interactable = false;
                    btnDown.interactable = false;
                    textComment.text = "您已经评论过";
                    textCompliment.text = "您已经评价过";
                    break;
            }
            btnUp.GetComponentInChildren<Text>().text = "" + levelCommenVo.praise;
            btnDown.GetComponentInChildren<Text>().text = "" + levelCommenVo.tread;
        }, (e) =>
        {
            // On a failed load, the dialog's callback shuts the whole panel.
            UITipsWindow.Instance.ShowDialog(e, () => { BasePanel.Shut(); }, "");
        }, () =>
        {
            MessageData data = new MessageData();
            data.AddInt(UserInfoManager.userinfo.id);
            data.AddInt(GameCenter.Instance.userLevelVo.levelId);
            return data;
        });

    }
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        btnComment.onClick.AddListener(delegate ()
        {
            // Only empty input is refused; there is no upper length check here.
            if (inputField.text.Length<= 0)
            {
                UITipsWindow.Instance.ShowDialog("评论不能为空！",true);
                return;
            }
            UITipsWindow.Instance.ShowDialogLoading("加载中...");
            // The row is added before the server answers and stays even if the post fails.
            UICommentItem item = listView.AddItem<UICommentItem>(1, false);
            item.SetComment(UserInfoManager.userinfo.heard,UserInfoManager.userinfo.username, inputField.text);
            StartCoroutine(HTimer.FrameNext(() =>
            {
                listView.AlignVertical(item.GetComponent<RectTransform>().sizeDelta.y);
                listView.scrollRect.velocity = Vector2.zero;
                listView.MoveEnd();
                item.transform.SetSiblingIndex(0);
            }));
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("user_challenge_comment"), (b) =>
            {
                UITipsWindow.Instance.Shut();
                // After a successful post, the input and button stay disabled until a later
                // display sets them again from the state.
                inputField.interactable = false;
                btnComment.interactable = false;
            }, (e) =>
            {
                UITipsWindow.Instance.Shut();
            }, () =>
            {
                MessageData data = new MessageData();
                data.AddInt(UserInfoManager.userinfo.id);
                data.AddInt(GameCenter.Instance.userLevelVo.levelId);
                // The payload is user id, level id, 2, 0 and the text, in that order.
                data.AddInt(2);
                data.AddInt(0);
                data.AddString(inputField.text);
                return data;
            });
        });

        listView.Init();
        // Forces the first child back to unit scale once at creation.
        transform.GetChild(0).localScale = Vector3.one;
    }


    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();
    }
}

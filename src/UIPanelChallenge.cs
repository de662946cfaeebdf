/*
 * Drives a level-browsing panel with three right-side tabs. Tab 0 fetches recommended levels and
 * tab 1 fetches quality levels, both from the same endpoint. Tab 2 shows a locally cached set of
 * challenge levels and asks the server for a new set when no cache exists or six or more of them
 * are passed. Clicking a level fetches its jackpot and votes into a description pane and remembers
 * it in currentUserLevel. The start button then checks gold on the server, downloads that level's
 * data and hands it to GameCenter to play. The refresh request also sends the filter chosen by
 * refineIndex and the input field.
 */
using LitJson;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIPanelChallenge : UIPanelExtension
{
    /// <summary>
    /// Indexed by int.Parse(head) in OnLevelItemClick, so a head value must parse to 0–5 or the
    /// lookup throws.
    /// </summary>
    private string[] avatars = new string[] { "ui_avatar1", "ui_avatar2", "ui_avatar3", "ui_avatar4", "ui_avatar5", "ui_avatar6" };

    public Text textLevelName; //挑战关卡
    public Text textLevelJiangchi;//关卡奖池
    public Text textAuthor;//作者
    public Text textDemand;//挑战要求
    public Image imgAvatar;//作者头像

    public Text textLike;
    public Text textDislike;

    public Button buttonStart;//挑战关卡

    /// <summary>
    /// Current challenge set, taken from the server or the saved cache. LoadUILevels indexes
    /// listChallengeItems by its positions, so it must not hold more entries than there are items.
    /// </summary>
    public List<XUserLevelVo> challengeLevels = new List<XUserLevelVo>();
    /// <summary>
    /// Filled as each level's data download finishes, so its order follows response arrival, not
    /// item index. The recommendation and challenge refreshes clear it first.
    /// </summary>
    public List<EditSceneInfo> listEditSceneInfo = new List<EditSceneInfo>();

    /// <summary>
    /// Set only by a level item click. CheckGoldIsEnough and LoadLevel read its levelId and
    /// levelUrl, so the start button depends on a prior click.
    /// </summary>
    private XUserLevelVo currentUserLevel;
    /// <summary>
    /// Selected filter toggle, sent as the third int of the challenge refresh request. Value 4 is
    /// the only one that enables free-text input.
    /// </summary>
    private int refineIndex;


    public Button btnRefresh;
    public Button btnRefine;
    public GameObject paneLevelDescription;
    public List<UIChallengeItem> listChallengeItems;
    public List<UIChallengeItem> listChallengeItems2;
    public UIToggleRoot uiToggleRoot;
    public InputField inputField;
    public Sprite[] sprites;
    public Image imageLable;
    public Transform panelRefine;
    public UIToggleRoot toggleRootRightSide;
    public GameObject[] panels;
    /// <summary>
    /// Selected right-side tab. UpdateInfo uses 0 for recommendations, 1 for quality levels and 2
    /// for the challenge set. Refresh callbacks redraw the challenge items only while it is 2.
    /// </summary>
    public int currentRightSideIndex;
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        // Paid refresh. The 100-gold check uses the locally stored gold value. When it passes, the
        // request goes out with type 1, where automatic refreshes use 0.
        btnRefresh.onClick.AddListener(() =>
        {
            UITipsWindow.Instance.ShowDialog("是否花费100金币刷新关卡？\n(全部打通6关可自动刷新)", () =>
            {
                if (UserInfoManager.userinfo.gold >= 100)
                {
                    RefershChallengeLevels(1);
                }
                else
                {
                    Debug.Log("刷新关卡");
                    UITipsWindow.Instance.ShowDialog("金币不足", () =>
                    {
                    }, "");
                }
            }, () =>
            {

            });
        });
        buttonStart.onClick.AddListener(() =>
        {
            CheckGoldIsEnough();
        });

        uiToggleRoot.SetToggleSelect(OnToggleSelect);
        // Tabs 0 and 2 share panels[0] because both draw into listChallengeItems, while tab 1 uses
        // panels[1] and listChallengeItems2. Refresh and refine buttons appear only on tab 2.
        toggleRootRightSide.SetToggleSelect((index) =>
        {
            currentRightSideIndex = index;
            panels[0].gameObject.SetActive(index == 0 || index == 2);
            panels[1].gameObject.SetActive(index == 1);
            btnRefresh.gameObject.SetActive(index == 2);
            btnRefine.gameObject.SetActive(index == 2);
            UpdateInfo();
        });

        // Called directly so refineIndex, the input field state and the label sprite start in step
        // with filter 0.
        OnToggleSelect(0);
        paneLevelDescription.transform.GetChild(0).localScale = Vector3.one;
    }
    /// <summary>
    /// Switching filters always clears the typed text. The label sprite comes from sprites[index],
    /// so sprites needs one entry per toggle.
    /// </summary>
    public void OnToggleSelect(int index)
    {
        refineIndex = index;
        inputField.text = "";
        if (refineIndex == 4)
        {
            inputField.interactable = true;
        }
        else
        {
            inputField.interactable = false;
        }
        imageLable.sprite = sprites[index];
    }
    /// <summary>
    /// Returns to the first tab and stops this component's coroutines. It then replays the
    /// non-looping "begin" animation on track 0 for every child skeleton and for the base bar's
    /// skeleton.
    /// </summary>
    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        toggleRootRightSide.SelectToggle(0);
        StopAllCoroutines();
        foreach (var item in GetComponentsInChildren<SkeletonGraphic>())
        {
            item.AnimationState.SetAnimation(0, "begin",false);
        }
        BasePanel.windowParent.GetChildPanel("UIPanelBaseBar").GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0,"begin",false);
    }
    /// <summary>
    /// Hides any open level description, then applies the same cache rule as UpdateInfo's tab 2.
    /// Unlike UpdateInfo, it redraws the cached set only when tab 2 is showing.
    /// </summary>
    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();
        paneLevelDescription.SetActive(false);
        ChallengeData challenge = UserInfoManager.LoadChallengeData();
        if (challenge == null)
        {
            Debug.Log(1);
            RefershChallengeLevels(0);
        }
        else if (challenge.challengeLevels.FindAll(v1 => v1.isPassed == 1).Count >= 6)
        {
            Debug.Log(2);
            RefershChallengeLevels(0);
        }
        else
        {
            Debug.Log(3);
            challengeLevels = challenge.challengeLevels;
            if (currentRightSideIndex == 2)
            {
                LoadUILevels();
            }


        }

    }
    public override void OnPanelShut()
    {
        base.OnPanelShut();
    }

    /// <summary>
    /// Runs the loader for the current tab. The recommendation and quality loaders always go to the
    /// network, while the challenge tab prefers the saved set.
    /// </summary>
    public void UpdateInfo()
    {
        switch (currentRightSideIndex)
        {
            case 0:
                Debug.Log("------");
                RefershRacomendation();
                break;
            case 1:
                RefershQualityLevel();
                break;
            case 2:
                Debug.Log("+++++");
                ChallengeData challenge = XUserInfoManager.LoadChallengeData();
                if (challenge == null)
                {
                    Debug.Log(1);
                    RefershChallengeLevels(0);
                }
                else if (challenge.challengeLevels.FindAll(v1 => v1.isPassed == 1).Count >= 6)
                {
                    Debug.Log(2);
                    RefershChallengeLevels(0);
                }
                else
                {
                    challengeLevels = challenge.challengeLevels;
                    LoadUILevels();
                }

                break;
        }
    }


    /// <summary>
    /// 刷新推荐
    /// </summary>
    public void RefershRacomendation()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        // The request body is just 0. The same endpoint with body 1 serves RefershQualityLevel.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("offical_recommendation_levels"), (data) =>
        {

            BasePanel.windowParent.GetChildPanel("UIPanelBaseBar").OnRefersh();
            this.listEditSceneInfo.Clear();
            List<XUserLevelVo> levels = new List<XUserLevelVo>();
            MessageData.CreateMessage(data).Pakcet2Object(levels);
            // All items are hidden first, then one is shown per returned level. Slots beyond the
            // result count stay hidden, and more results than items would index past the list.
            for (int i = 0; i < listChallengeItems.Count; i++)
            {
                listChallengeItems[i].gameObject.SetActive(false);

            }
            for (int i = 0; i < levels.Count; i++)
            {
                listChallengeItems[i].gameObject.SetActive(true);
                listChallengeItems[i].SetItemInfo(levels[i].isPassed, levels[i].levelName, levels[i].userName, levels[i].head);
                // The default type 0 routes the screenshot to listChallengeItems.
                LoadLevelsData(levels[i].levelUrl, i);
                OnLevelItemClick(listChallengeItems[i].GetComponent<Button>(), i, levels[i]);
                OnPlayerHeadClick(listChallengeItems[i].imgAvatar.GetComponent<Button>(), levels[i].uid);
            }
            UITipsWindow.Instance.Shut();
        }, (err) =>
        {
            UITipsWindow.Instance.ShowDialog(err, true);
        }, () => { return 0; });
    }

    /// <summary>
    /// 刷新优质
    /// </summary>
    public void RefershQualityLevel()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        // Mirrors RefershRacomendation but sends body 1, draws into listChallengeItems2 and passes
        // type 1 so screenshots land in that list.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("offical_recommendation_levels"), (data) =>
        {
            List<XUserLevelVo> levels = new List<XUserLevelVo>();
            MessageData.CreateMessage(data).Pakcet2Object(levels);
            for (int i = 0; i < listChallengeItems2.Count; i++)
            {
                listChallengeItems2[i].gameObject.SetActive(false);

            }
            for (int i = 0; i < levels.Count; i++)
            {
                listChallengeItems2[i].gameObject.SetActive(true);
                listChallengeItems2[i].SetItemInfo(levels[i].isPassed, levels[i].levelName, levels[i].userName, levels[i].head);
                LoadLevelsData(levels[i].levelUrl, i, 1);
                OnLevelItemClick(listChallengeItems2[i].GetComponent<Button>(), i, levels[i]);
                OnPlayerHeadClick(listChallengeItems2[i].imgAvatar.GetComponent<Button>(), levels[i].uid);
            }
            UITipsWindow.Instance.Shut();
        }, (err) =>
        {
            UITipsWindow.Instance.ShowDialog(err, true);
        }, () => { return 1; });
    }

    /// <summary>
    /// 更换关卡
    /// </summary>
    public void RefershChallengeLevels(int type)
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        // On success, the base bar is refreshed and cached scene info is cleared before the result
        // is parsed.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_challenge_level"), (data) =>
         {
             BasePanel.windowParent.GetChildPanel("UIPanelBaseBar").OnRefersh();
             this.listEditSceneInfo.Clear();
             List<XUserLevelVo> levels = new List<XUserLevelVo>();
             MessageData.CreateMessage(data).Pakcet2Object(levels);
             // An empty result only shows a not-found dialog, keeping the previous challengeLevels
             // and cache. The later redraw then shows the old set again.
             if (levels.Count == 0)
             {
                 UITipsWindow.Instance.ShowDialog("未找到此关卡！", () =>
                 {
                 }, "");
             }
             else
             {
                 // A non-empty result replaces the set and is saved, so OnPanelRefersh and
                 // UpdateInfo reuse it until six levels are passed.
                 this.challengeLevels = levels;
                 UserInfoManager.SaveChallengeData(new ChallengeData(challengeLevels));
                 UITipsWindow.Instance.Shut();
             }
             if (currentRightSideIndex == 2)
                 LoadUILevels();
         }, (err) =>
         {
             UITipsWindow.Instance.ShowDialog(err, true);
         }, () =>
         {
             // The body is written in this order: user id, refresh type, refineIndex, then the
             // input text.
             MessageData msg = new MessageData();
             msg.AddInt(UserInfoManager.userinfo.id);
             msg.AddInt(type);
             msg.AddInt(refineIndex);
             msg.AddString(inputField.text);
             return msg;
         });
    }

    /// <summary>
    /// Draws challengeLevels into listChallengeItems: items are hidden first, then each level's
    /// item is shown, filled, given a screenshot download and click handlers.
    /// </summary>
    public void LoadUILevels()
    {

        for (int i = 0; i < listChallengeItems.Count; i++)
        {
            listChallengeItems[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < challengeLevels.Count; i++)
        {
            listChallengeItems[i].gameObject.SetActive(true);
            listChallengeItems[i].SetItemInfo(challengeLevels[i].isPassed, challengeLevels[i].levelName, challengeLevels[i].userName, challengeLevels[i].head);
            LoadLevelsData(challengeLevels[i].levelUrl, i);
            OnLevelItemClick(listChallengeItems[i].GetComponent<Button>(), i, challengeLevels[i]);
            OnPlayerHeadClick(listChallengeItems[i].imgAvatar.GetComponent<Button>(), challengeLevels[i].uid);

        }
    }
    /// <summary>
    /// Downloads a level file, deserializes it into EditSceneInfo and decodes its base64 "capture"
    /// meta value into a texture. Type 0 targets listChallengeItems and any other value targets
    /// listChallengeItems2. Download errors are ignored, so that item keeps its previous texture.
    /// </summary>
    public void LoadLevelsData(string url, int index, int type = 0)
    {
        BerryNetObj.Instance.HttpGetBytes(url, (data) =>
        {
            EditSceneInfo sceneInfo = new EditSceneInfo();
            MessageData.CreateMessage(data).Pakcet2Object(sceneInfo);
            listEditSceneInfo.Add(sceneInfo);
            //截图
            byte[] capture = Convert.FromBase64String(sceneInfo.GetMetaValue("capture"));
            Texture2D texture = new Texture2D(150, 100, TextureFormat.RGB24, false);
            // LoadImage replaces the 150×100 placeholder size with the decoded image's own size.
            texture.LoadImage(capture);
            if (type == 0)
            {
                listChallengeItems[index].SetTexture(texture);
            }
            else
            {
                listChallengeItems2[index].SetTexture(texture);
            }

        }, (err) =>
        {
        });
    }
    public void OnPlayerHeadClick(Button btn, int id)
    {
        // Item buttons are reused across refreshes, so old listeners are removed and each click
        // opens only the latest uid.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            var panel = BasePanel.windowParent.GetChildPanelExtension<UIPanelSelfInfomation>();
            panel.BasePanel.Display(id);
        });
    }

    public void OnLevelItemClick(Button btn, int index, XUserLevelVo userLevelVo)
    {
        // Clearing first keeps a reused item from firing handlers for levels it showed earlier.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            currentUserLevel = userLevelVo;
            UITipsWindow.Instance.ShowDialogLoading("loading...");
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("check_challengeJackpot_level"), (data) =>
            {
                // The response is read as three ints in order: jackpot, likes, dislikes.
                MessageData msg = MessageData.CreateMessage(data);
                int jackpot = msg.GetInt();
                int like = msg.GetInt();
                int dislike = msg.GetInt();
                textLike.text = like + "";
                textDislike.text = dislike + "";
                textLevelName.text = userLevelVo.levelName;
                textAuthor.text = userLevelVo.userName;
                // The demand is 10% of the jackpot, truncated and clamped to 0–500. Example: a
                // jackpot of 3456 gives 345, and 8000 gives 800, shown as 500.
                var demand = (int)(jackpot * 0.1);
                textDemand.text = Mathf.Clamp(demand,0,500) + "";
                textLevelJiangchi.text = jackpot + "";
                imgAvatar.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(userLevelVo.head)], "Texture/2019/UI/" + avatars[int.Parse(userLevelVo.head)]);
                paneLevelDescription.SetActive(true);
                OnPlayerHeadClick(imgAvatar.GetComponent<Button>(), userLevelVo.uid);
                UITipsWindow.Instance.Shut();
            }, (err) =>
            {
                UITipsWindow.Instance.ShowDialog(err, true);
            }, () =>
            {
                // The body is the user id followed by the clicked level's id.
                MessageData msg = new MessageData();
                msg.AddInt(UserInfoManager.userinfo.id);
                msg.AddInt(userLevelVo.levelId);
                return msg;
            });
        });
    }
    /// <summary>
    /// 消耗金币
    /// </summary>
    private void CheckGoldIsEnough()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("before_challengeAccounts_level"), (data) =>
        {
            int result = MessageData.CreateMessage(data).GetInt();
            if (result == 0)
            {
                UITipsWindow.Instance.CloseDialogLoading();
                LoadLevel();
            }
            else
            {
                UITipsWindow.Instance.ShowDialog("没有足够的金币", true);
            }

        }, (err) =>
        {
            UITipsWindow.Instance.ShowDialog(err, true);
        }, () =>
        {
            MessageData msg = new MessageData();
            msg.AddInt(UserInfoManager.userinfo.id);
            msg.AddInt(currentUserLevel.levelId);
            return msg;
        });
    }
    /// <summary>
    /// 挑战关卡
    /// </summary>
    private void LoadLevel()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpGetBytes(currentUserLevel.levelUrl, (data) =>
        {
            UITipsWindow.Instance.CloseDialogLoading();
            GameCenter.Instance.PutSceneInfo(data);
            GameCenter.Instance.PutPalyerLevel(currentUserLevel);
            GameCenter.Instance.GameStatus = GameStatus.Gaming;
            GameCenter.Instance.LoadSceneAsync("EditScene");
        }, (err) =>
        {
            UITipsWindow.Instance.ShowDialog(err, true);
        });
    }
    public override void OnPanelDisplay(object data)
    {
        base.OnPanelDisplay(data);
    }
}

/// <summary>
/// Container saved and loaded through UserInfoManager to remember the current challenge set. The
/// parameterless constructor leaves an empty list.
/// </summary>
public class ChallengeData
{
    public List<XUserLevelVo> challengeLevels = new List<XUserLevelVo>();
    public ChallengeData(List<XUserLevelVo> challengeLevels)
    {
        this.challengeLevels = challengeLevels;
    }
    public ChallengeData()
    {
    }
}

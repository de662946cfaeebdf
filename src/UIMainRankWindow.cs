/*
 * Shows a leaderboard with week and history tabs, each with a designer list and a level list. All
 * four lists come from one static cache, UserInfoManager.currentCacheRankList, which is fetched
 * when the window is enabled and is missing or marked failed. The toggles, the enable path and the
 * search results all redraw the shared listView through the four Refirsh methods. Clicking a row
 * loads that user's levels into playlevelListView. Each level's play button downloads the level
 * and starts EditScene in test status.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIMainRankWindow : HWindowBase
{
    /// <summary>
    /// weekRoot and historyRoot are swapped only by OnWeekToggleSelect, and GetSelectIndex and the
    /// search routing read weekRoot's active state.
    /// </summary>
    public GameObject weekRoot;
    public GameObject historyRoot;

    public HUIToggle toggle_week;
    public HUIToggle toggle_history;

    /// <summary>
    /// listView holds the rank rows for whichever of the four lists is drawn. playlevelListView
    /// holds the levels of the last clicked user.
    /// </summary>
    public UIListView listView;

    public Toggle toggle_week_designer;
    public Toggle toggle_week_level;

    public Toggle toggle_history_designer;
    public Toggle toggle_history_level;

    public UIListView playlevelListView;

    public GameObject text_item;
    public GameObject gold_item;

    public InputField inputfieldSearch;
    public Button btn_search;

    //排行榜获取失败：缓存里只有空列表，下次打开时重新获取
    private static bool rankListFailed;

    /// <summary>
    /// Listeners are added once at creation, and both list views are initialised before any refresh
    /// can add items to them.
    /// </summary>
    protected override void OnCreate()
    {
        base.OnCreate();
        toggle_history.onValueChanged.AddListener(OnHistoryToggleSelect);
        toggle_week.onValueChanged.AddListener(OnWeekToggleSelect);
        toggle_week_designer.onValueChanged.AddListener(OnWeekDesignerSelect);
        toggle_week_level.onValueChanged.AddListener(OnWeekLevelSelect);
        toggle_history_designer.onValueChanged.AddListener(OnHistoryDesignerSelect);
        toggle_history_level.onValueChanged.AddListener(OnHistoryLevelSelect);
        listView.Init();
        playlevelListView.Init();

        btn_search.onClick.AddListener(() =>
        {
            // The keyword is read when the button is clicked. The category comes from
            // GetSelectIndex, which runs when the request body callback is invoked.
            string keyWards = inputfieldSearch.text;
            UITipsWindow.Instance.ShowDialogLoading("正在搜索中...");
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.SearchUserURL, (data) =>
            {
                UITipsWindow.Instance.CloseDialogLoading();
                List<UserPriseVO> ranks = new List<UserPriseVO>();
                MessageData.CreateMessage(data).Pakcet2Object(ranks);
                // Results go through the same checks, in the same order, as GetSelectIndex, so
                // they are drawn into the list type that the request named.
                if (weekRoot.activeSelf && toggle_week_designer.isOn)
                {
                    RefirshWeekDesigner(true, ranks);
                }
                else if (weekRoot.activeSelf && toggle_week_level.isOn)
                {
                    RefirshWeekLevel(true, ranks);
                }
                else if (toggle_history_designer.isOn)
                {
                    RefirshHistoryDesigner(true, ranks);
                }
                else
                {
                    RefirshHistoryLevel(true, ranks);
                }
            },
            (error) =>
            {
                UITipsWindow.Instance.ShowDialog("搜索异常", true);
            }
            , () =>
            {
                MessageData data = new MessageData();
                data.AddInt(GetSelectIndex());
                data.AddString(keyWards);
                return data;
            });
        });
    }
    /// <summary>
    /// Maps the visible tab and sub-toggle to a request code. A week sub-toggle counts only while
    /// weekRoot is active. For example, the week tab with the level toggle on gives 2, and the
    /// history tab with the designer toggle on gives 4. Any other state, including the history
    /// level list, gives 3.
    /// </summary>
    private int GetSelectIndex()
    {
        int type = 0;
        if (weekRoot.activeSelf && toggle_week_designer.isOn)
        {
            type = 1;
        }
        else if (weekRoot.activeSelf && toggle_week_level.isOn)
        {
            type = 2;
        }
        else if (toggle_history_designer.isOn)
        {
            type = 4;
        }
        else
        {
            type = 3;
        }
        return type;
    }
    /// <summary>
    /// The cached lists are used when present. A fetch happens only on the first enable, or after
    /// the last fetch failed.
    /// </summary>
    protected override void OnWindowEnable()
    {
        base.OnWindowEnable();
        listView.ClearItems();
        if (UserInfoManager.currentCacheRankList == null || rankListFailed)
        {
            // The flag is reset before the request, so only a new failure sets it again.
            rankListFailed = false;
            UITipsWindow.Instance.ShowDialogLoading("...");
            // The cache gets an empty RankList before the request is sent, so it is not null while
            // the request is pending.
            UserInfoManager.currentCacheRankList = new RankList();
            BerryNetObj.Instance.HttpGetBytes(HttpUrls.GetRankListURL, (b) =>
            {
                UITipsWindow.Instance.CloseDialogLoading();
                MessageData data = MessageData.CreateMessage(b);
                data.Pakcet2Object(UserInfoManager.currentCacheRankList);
                // Selects the week tab, which draws the week designer list from the freshly filled
                // cache.
                OnWeekToggleSelect(true);
            }, (e) =>
            {
                // Marks the empty cache as failed, so the next OnWindowEnable fetches again
                // instead of showing empty lists.
                rankListFailed = true;
                UITipsWindow.Instance.ShowDialog(e, true);
            });
        }
        else
        {
            // Redraws from the cache for the first sub-toggle that is on and whose parent object
            // is active. If none matches, it falls back to the history level list.
            if (toggle_week_designer.transform.parent.gameObject.activeSelf && toggle_week_designer.isOn)
            {
                RefirshWeekDesigner(true, UserInfoManager.currentCacheRankList.listweek);
            }
            else if (toggle_week_level.transform.parent.gameObject.activeSelf && toggle_week_level.isOn)
            {
                RefirshWeekLevel(true, UserInfoManager.currentCacheRankList.listconstructor);
            }
            else if (toggle_history_designer.transform.parent.gameObject.activeSelf && toggle_history_designer.isOn)
            {
                RefirshHistoryDesigner(true, UserInfoManager.currentCacheRankList.listhistory);
            }
            else
            {
                RefirshHistoryLevel(true, UserInfoManager.currentCacheRankList.listrist);
            }
        }
    }


    /// <summary>
    /// Turning the week toggle on shows the week root, and turning it off shows the history root.
    /// The redraw below does nothing when toggle is false.
    /// </summary>
    private void OnWeekToggleSelect(bool toggle)
    {
        if (toggle)
        {
            weekRoot.SetActive(true);
            historyRoot.SetActive(false);
        }
        else
        {
            weekRoot.SetActive(false);
            historyRoot.SetActive(true);
        }
        RefirshWeekDesigner(toggle, UserInfoManager.currentCacheRankList.listweek);
        // Forces the designer sub-toggle on to match the designer list just drawn. If this changes
        // its value, Toggle raises onValueChanged, which runs OnWeekDesignerSelect.
        toggle_week_designer.isOn = true;
    }

    /// <summary>
    /// The roots are not switched here. This only draws the history designer list and turns its
    /// sub-toggle on.
    /// </summary>
    private void OnHistoryToggleSelect(bool toggle)
    {
        RefirshHistoryDesigner(toggle, UserInfoManager.currentCacheRankList.listhistory);
        toggle_history_designer.isOn = true;
    }
    private void OnWeekDesignerSelect(bool toggle)
    {
        RefirshWeekDesigner(toggle, UserInfoManager.currentCacheRankList.listweek);
    }

    /// <summary>
    /// A false toggle returns at once, so the off event of a toggle leaves the list as it is. Each
    /// row gets the user's name, a click handler and one info item showing gamePraise.
    /// </summary>
    private void RefirshWeekDesigner(bool toggle, List<UserPriseVO> ranks)
    {
        if (toggle == false)
        {
            return;
        }
        listView.ClearItems();
        for (int i = 0; i < ranks.Count; i++)
        {
            UIMainRankItem item = listView.AddItem().GetComponent<UIMainRankItem>();
            item.Clear();
            item.playerName.text = ranks[i].userNikename;
            OnRankItemClick(item.GetComponent<Button>(), ranks[i]);
            // The top three rows show a trophy image instead of a number. Index 0 loads "Trophy1",
            // and index 3 shows the 1-based text "4".
            if (i < 3)
            {
                item.rankImage.gameObject.SetActive(true);
                item.rankImage.sprite = AssetManager.Instance.LoadSprite("Trophy" + (i + 1));
                item.rankText.text = "";
            }
            else
            {
                item.rankImage.gameObject.SetActive(false);
                item.rankText.text = Convert.ToString(i + 1);
                
            }
            // A new Rank_TextItem is instantiated from Resources for every row, then handed to the
            // row through AddRankInfoItem.
            UIMainRankTextItem textItem = GameObject.Instantiate(Resources.Load<GameObject>("UI/Rank_TextItem")).GetComponent<UIMainRankTextItem>();
            textItem.texts[0].text = ChartManager.Instance.GetTextInfoByID("500102").content;
            textItem.texts[1].text = ranks[i].gamePraise;
            item.AddRankInfoItem(textItem.transform);
            
            // Sets the row's sibling index to i, so the on-screen order matches the list order.
            item.transform.SetSiblingIndex(i);
        }
    }

    private void OnWeekLevelSelect(bool toggle)
    {
        RefirshWeekLevel(toggle, UserInfoManager.currentCacheRankList.listconstructor);
    }
    /// <summary>
    /// Same row layout as the designer list, but the single info item shows levelNum.
    /// </summary>
    private void RefirshWeekLevel(bool toggle, List<UserPriseVO> ranks)
    {
        if (toggle == false)
        {
            return;
        }
        listView.ClearItems();
        for (int i = 0; i < ranks.Count; i++)
        {
            UIMainRankItem item = listView.AddItem().GetComponent<UIMainRankItem>();
            item.Clear();
            item.playerName.text = ranks[i].userNikename;
            OnRankItemClick(item.GetComponent<Button>(), ranks[i]);

            //关卡数
            UIMainRankTextItem textItem = GameObject.Instantiate(Resources.Load<GameObject>("UI/Rank_TextItem")).GetComponent<UIMainRankTextItem>();
            textItem.texts[0].text = ChartManager.Instance.GetTextInfoByID("500006").content;
            textItem.texts[1].text = Convert.ToString(ranks[i].levelNum);
            if (i < 3)
            {
                item.rankImage.gameObject.SetActive(true);
                item.rankImage.sprite = AssetManager.Instance.LoadSprite("Trophy" + (i + 1));
                item.rankText.text = "";
            }
            else
            {
                item.rankImage.gameObject.SetActive(false);
                item.rankText.text = Convert.ToString(i + 1);

            }
            item.AddRankInfoItem(textItem.transform);
            item.transform.SetSiblingIndex(i);
        }
    }

    private void OnHistoryDesignerSelect(bool toggle)
    {
        RefirshHistoryDesigner(toggle, UserInfoManager.currentCacheRankList.listhistory);
    }
    /// <summary>
    /// Same layout as RefirshWeekDesigner, applied to the history list.
    /// </summary>
    private void RefirshHistoryDesigner(bool toggle, List<UserPriseVO> ranks)
    {
        if (toggle == false)
        {
            return;
        }
        listView.ClearItems();
        for (int i = 0; i < ranks.Count; i++)
        {
            UIMainRankItem item = listView.AddItem().GetComponent<UIMainRankItem>();
            item.Clear();
            item.playerName.text = ranks[i].userNikename;
            OnRankItemClick(item.GetComponent<Button>(), ranks[i]);

            if (i < 3)
            {
                item.rankImage.gameObject.SetActive(true);
                item.rankImage.sprite = AssetManager.Instance.LoadSprite("Trophy" + (i + 1));
                item.rankText.text = "";
            }
            else
            {
                item.rankText.text = Convert.ToString(i + 1);
                item.rankImage.gameObject.SetActive(false);
            }

            UIMainRankTextItem textItem = GameObject.Instantiate(Resources.Load<GameObject>("UI/Rank_TextItem")).GetComponent<UIMainRankTextItem>();
            textItem.texts[0].text = ChartManager.Instance.GetTextInfoByID("500102").content;
            textItem.texts[1].text = ranks[i].gamePraise;
            item.AddRankInfoItem(textItem.transform);

            item.transform.SetSiblingIndex(i);
        }
    }

    private void OnHistoryLevelSelect(bool toggle)
    {
        RefirshHistoryLevel(toggle, UserInfoManager.currentCacheRankList.listrist);
    }
    /// <summary>
    /// Each row carries three info items, added in order: the level name, the praise count and the
    /// tread count.
    /// </summary>
    private void RefirshHistoryLevel(bool toggle, List<UserPriseVO> ranks)
    {
        if (toggle == false)
        {
            return;
        }
        listView.ClearItems();
        for (int i = 0; i < ranks.Count; i++)
        {
            UIMainRankItem item = listView.AddItem().GetComponent<UIMainRankItem>();
            OnRankItemClick(item.GetComponent<Button>(), ranks[i]);

            item.Clear();
            item.playerName.text = ranks[i].userNikename;
            if (i < 3)
            {
                item.rankImage.gameObject.SetActive(true);
                item.rankImage.sprite = AssetManager.Instance.LoadSprite("Trophy" + (i + 1));
                item.rankText.text = "";
            }
            else
            {
                item.rankText.text = Convert.ToString(i + 1);
                item.rankImage.gameObject.SetActive(false);
            }
            UIMainRankTextItem textItem = GameObject.Instantiate(Resources.Load<GameObject>("UI/Rank_TextItem")).GetComponent<UIMainRankTextItem>();
            textItem.texts[0].text = ChartManager.Instance.GetTextInfoByID("500007").content;
            textItem.texts[1].text = ranks[i].gameName;
            item.AddRankInfoItem(textItem.transform);

            //点赞
            UIMainRankTextItem praiseItem = GameObject.Instantiate(Resources.Load<GameObject>("UI/Rank_TextItem")).GetComponent<UIMainRankTextItem>();
            praiseItem.texts[0].text = ChartManager.Instance.GetTextInfoByID("500008").content;
            praiseItem.texts[1].text = ranks[i].gamePraise;
            item.AddRankInfoItem(praiseItem.transform);


            //差评
            UIMainRankTextItem treadItem = GameObject.Instantiate(Resources.Load<GameObject>("UI/Rank_TextItem")).GetComponent<UIMainRankTextItem>();
            treadItem.texts[0].text = ChartManager.Instance.GetTextInfoByID("500009").content;
            treadItem.texts[1].text = ranks[i].gameTread;
            item.AddRankInfoItem(treadItem.transform);
            item.transform.SetSiblingIndex(i);

        }
    }

    /// <summary>
    /// Old listeners are removed first, so each button only requests the levels of the rank it was
    /// last wired with.
    /// </summary>
    private void OnRankItemClick(Button btn, UserPriseVO rank)
    {
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(()=> {

            // The old levels are cleared before the request, so they are not shown while the new
            // ones load.
            playlevelListView.ClearItems();
            UITipsWindow.Instance.ShowDialogLoading(ChartManager.Instance.GetTextInfoByID("100508").content);
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetUserLevelsURL, (data) =>
            {
                // The player-levels panel is opened only after a successful reply. It is then
                // filled with one item per level, and the list is scrolled to the top.
                OpenPanel("Panel_playerLevels");
                UITipsWindow.Instance.CloseDialogLoading();
                List<RankUserLevel> levels = new List<RankUserLevel>();
                MessageData dataParse = MessageData.CreateMessage(data);
                dataParse.Pakcet2Object(levels);
                Debug.Log(levels.Count);
                for (int i = 0; i < levels.Count; i++)
                {
                    GameObject item = playlevelListView.AddItem();
                    item.transform.Find("Text").GetComponent<Text>().text = levels[i].gameName;
                    item.transform.Find("Text_up").GetComponent<Text>().text = Convert.ToString(levels[i].praiseNum);
                    item.transform.Find("Text_down").GetComponent<Text>().text = Convert.ToString(levels[i].treatNum);
                    LoadGame(item.transform.Find("Button_Play").GetComponent<Button>(), levels[i], rank);
                }
                playlevelListView.MoveTop();
            }, (e) =>
            {
                // On failure, only the loading dialog is closed, and the level list stays empty.
                UITipsWindow.Instance.CloseDialogLoading();
            }, () =>
            {
                // The request body is the clicked user's id.
                return rank.userId;
            });
        });
    }
    /// <summary>
    /// Wires a play button to download the level from level.url, mark the game as being in test
    /// status with this level, and load EditScene.
    /// </summary>
    private void LoadGame(Button btn, RankUserLevel level, UserPriseVO rank)
    {
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => {

            UITipsWindow.Instance.ShowDialogLoading(ChartManager.Instance.GetTextInfoByID("100508").content);
            BerryNetObj.Instance.HttpGetBytes(level.url, (bytes) =>
            {
                UITipsWindow.Instance.CloseDialogLoading();
                GameCenter.Instance.GameStatus = GameStatus.Test;
                UserLevel userLevel = new UserLevel();
                userLevel.levelName = level.gameName;
                userLevel.levelUser = rank.userNikename;
                GameCenter.Instance.testGameRank = level;
                // The downloaded bytes are parsed into the shared mEditSceneInfo before the scene
                // load starts.
                HttpUtils.PacketBytes2Object(bytes, GameCenter.Instance.mEditSceneInfo);
                GameCenter.Instance.LoadSceneAsync("EditScene");
            }, (e) =>
            {
                UITipsWindow.Instance.CloseDialogLoading();
            });

        });
    }
}

/*
 * Browses challenge levels in six top tabs: recommended, hot, followed, ranking, recent and all.
 * Each tab fills a list view from an HTTP post built by BerryNetObj. UIToggleRootNumber hides all
 * four list containers, clears the chosen list, resets its page counter and requests page one.
 * Each response callback reads a leading count int and then parses level objects into list items;
 * one frame later it scrolls the list and shuts the loading dialog. Update polls three lists for a
 * drag flag and then either appends the next page or reloads page one. Hot, ranking and recent
 * share uIListView_Share and goShareList, and the all tab also sends the screenNumber filter and
 * the difficulty label.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class XUIPanelChallengeMode : UIPanelExtension
{


    //关卡列表顶部筛选
    public UIToggleRoot uIToggleRootTitleBar;
    //关卡列表底部筛选
    public UIToggleRoot uIToggleRootScreen;
    //全部关卡列表
    public UIListView uIListView_All;
    //推荐关卡列表
    public UIListView uIListView_Recommend;
    //排行关卡列表
    public UIListView uIListView_Share;
    //好友关卡列表
    public UIListView uIListView_Attention;
    //好友列表
    public UIListView uIListView_Friend;

    public Button buttonReturn;

    public Button buttonSeek;

    public Transform searchFunction;

    //置顶
    public Button button_Stick;

    //全部关卡item
    public List<XUIChallengeItem> listChallengeItems;

    //全部关卡筛选值
    private int screenNumber;
    //全部关卡难度
    string label = "1001";

    public UIText uITextShow;
    //推荐关卡
    public GameObject goRecommendedLevels;

    //全部关卡
    public GameObject goAllList;

    //关注关卡
    public GameObject goAttentionList;

    //排行关卡
    public GameObject goShareList;
    //货币
    public Text uITextCurrency;

    /// <summary>
    /// 热门关卡
    /// </summary>

    //存储最上面整体Rect
    float numberHot;
    //最大的物体
    public RectTransform rectTransformHotList;
    //第一个物体
    public RectTransform rectTransformHot;
    //当前页数
    int PageHot = 1;

    /// <summary>
    /// 关注关卡
    /// </summary>

    //存储最上面整体Rect
    float numberAttention;
    //最大的物体
    public RectTransform rectTransformAttentionList;
    //第一个物体
    public RectTransform rectTransformAttention;
    //当前页数
    int PageAttention = 1;

    /// <summary>
    /// 全部关卡
    /// </summary>
    int indexNumber;
    //存储最上面整体Rect
    float numberAll;
    //最大的物体
    public RectTransform rectTransformAllList;
    //第一个物体
    public RectTransform rectTransformAll;
    //当前页数
    int PageAll = 1;

    /// <summary>
    /// 选项卡
    /// </summary>
    public Dropdown dropdown;

    /// <summary>
    /// 推荐关卡
    /// </summary>

    //存储最上面整体Rect
    float numberRecommended;
    //最大的物体
    public RectTransform rectTransformRecommendedList;
    //第一个物体
    public RectTransform rectTransformRecommended;
    //当前页数
    int PageRecommended = 1;

    private int mun;

    private int numOen;

    /// <summary>
    /// Assigned in OnPanelCreate, so it refers to the most recently created panel.
    /// </summary>
    public static XUIPanelChallengeMode Instance;

    /// <summary>
    /// Initializes the four level lists; the friend list is not initialized here.
    /// </summary>
    public void Init()
    {
        uIListView_All.Init();
        uIListView_Recommend.Init();
        uIListView_Share.Init();
        uIListView_Attention.Init();
    }
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        // Listeners are added here, once per creation, whereas the toggle handlers in
        // OnPanelDisplay are registered again on every display.
        Instance = this;
        buttonReturn.onClick.AddListener(ButtonReturnListener);
        buttonSeek.onClick.AddListener(ButtonSeekListener);
        button_Stick.onClick.AddListener(LeveltickListener);
        dropdown.onValueChanged.AddListener(SingleDropdownListener);

    }

    /// <summary>
    /// 选项卡监听
    /// </summary>
    /// <param name="number"></param>
    private void SingleDropdownListener(int number)
    {
        // Dropdown index 0 changes nothing; every other index becomes the difficulty label.
        if(number==0)
        {
            return;
        }
        // Index n becomes label "100n" (as 1000 + n), so index 2 gives "1002" and the default
        // "1001" matches index 1.
        label = "" + (number + 1000);
        uIListView_All.ClearItems();
        // Bottom toggle index 3 matches the filter value 4 sent below, because the bottom toggle
        // handler sends index + 1.
        uIToggleRootScreen.SetToggleIndex(3);
        AllListLevels(1,4,label);
    }

    public List<EditSceneInfo> listEditSceneInfo = new List<EditSceneInfo>();

    
    public override void OnPanelShut()
    {
        base.OnPanelShut();
    }


    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();
        uITextCurrency.text=XUserInfoManager.XUserInfo.money_one+"";
        // When the followed tab (index 2) is open, a refresh reloads both its level list and the
        // followed-player list.
        if(uIToggleRootTitleBar.GetSelectIndex()==2)
        {
            UIToggleRootNumber(2);
            FriendLevel();
        }
        }

    public override void OnPanelDisplay()
    {
        base. OnPanelDisplay();
        // Shows the content of whichever top tab is already selected, before the handlers below
        // are attached.
        UIToggleRootNumber(uIToggleRootTitleBar.GetSelectIndex());
        uIToggleRootTitleBar.SetToggleIndex(uIToggleRootTitleBar.GetSelectIndex()) ;//刷新初始数据
        uIToggleRootTitleBar.SetToggleSelect((index) =>
        {
            // indexNumber keeps the last chosen top tab.
            indexNumber = index;
            UIToggleRootNumber(index);
        });
        uIToggleRootScreen.SetToggleSelect((index) =>
        {
            uIListView_All.ClearItems();
            // A bottom toggle index becomes filter value index + 1, so index 0 sends filter 1; the
            // all list then restarts at page 1.
            screenNumber = index + 1;
            PageAll = 1;
            AllListLevels(PageAll,screenNumber,label);
        });
    }
    public void ButtonSeekListener()
    {
        // Only reveals the search overlay; the search itself is handled elsewhere.
        searchFunction.gameObject.SetActive(true);
    }
    public void ButtonReturnListener()
    {
        BasePanel.Shut();
    }
    /// <summary>
    /// 顶部选项卡切换
    /// </summary>
    /// <param name="number"></param>
    private void UIToggleRootNumber(int number)
    {
        // All four containers are hidden first so that only the chosen tab's container is visible;
        // hot, ranking and recent all show goShareList.
        goRecommendedLevels.SetActive(false);
        goAllList.SetActive(false);
        goAttentionList.SetActive(false);
        goShareList.SetActive(false);
        switch (number)//uIToggleRoot中的
        {
            case 0://推荐
                PageRecommended=1;
                uIListView_Recommend.ClearItems();
                RecommendedLevels(1);
                goRecommendedLevels.SetActive(true);

                break;
            case 1://1最热
                PageHot = 1;
                uIListView_Share.ClearItems();
                HotListLevels("get_hot_level_list",1);
                goShareList.SetActive(true);
                break;
            case 2://关注

                // Case 2 requests the followed players and then page one of their levels,
                // resetting PageAttention before the request.
                Debug.Log(1111111111111111);
                uIListView_Attention.ClearItems();
                FriendLevel();
                PageAttention = 1;
                AttentionListLevels(1);
                goAttentionList.SetActive(true);
                break;
            case 3://排行
                // The ranking tab is not paged, and its list is cleared again when the response
                // arrives.
                uIListView_Share.ClearItems();
                ShareListLevels("get_collect_or_praise_level");
                goShareList.SetActive(true);
                break;
            case 4://最近
                uIListView_Share.ClearItems();
                PageHot = 1;
                HotListLevels("get_recently_play_level",1);
                goShareList.SetActive(true);
                break;
            case 5://全部
                uIListView_All.ClearItems();
                // Uses the current filter and label; screenNumber stays 0 until the bottom filter
                // has been used.
                AllListLevels(1,screenNumber,label);
                goAllList.SetActive(true);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 获取第几页推荐关卡
    /// </summary>
    /// <param name="page"></param>
    private void RecommendedLevels(int page)
    {

        //查看推荐关卡
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        // The third callback builds the request body (user id, then page). The first callback
        // handles the response bytes and the second handles a failure message.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_recommend_level"), (by) =>
        {

            // The first int of the response is a level count. Zero shows a "no more levels" dialog
            // in place of shutting the loader, and no items are added.
            if(MessageData.CreateMessage(by).GetInt() == 0)
            {
                UITipsWindow.Instance.ShowDialog("没有关卡了", true);
                return;
            }
            List<XUserLevelVo> iistLevelVo = new List<XUserLevelVo>();
            // The count check and this parse each create their own message from the same response
            // bytes.
            MessageData.CreateMessage(by).Pakcet2Object(iistLevelVo);
            for (int i = 0; i < iistLevelVo.Count; i++)
            {
                uIListView_Recommend.AddItem<XUIChallengeItem>().SetInfo(iistLevelVo[i]);
            }
            // Scrolling to position 12 and shutting the loader are deferred one frame through
            // HTimer.FrameNext, after the items above have been added.
            StartCoroutine(HTimer.FrameNext(() =>
           {
               uIListView_Recommend.MoveTo(12);
               UITipsWindow.Instance.Shut();
           }));
        }, (str) =>
        {
            UITipsWindow.Instance.ShowDialog("请求关卡数据失败",true);
        },() => 
        {
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            messageData.AddInt(page);
            return messageData;
        });
    }
    /// <summary>
    /// 获取排行关卡
    /// </summary>
    /// <param name="requestName"></param>
    private void ShareListLevels(string requestName)
    {
        //查看收藏点赞关卡
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL(requestName), (by) =>
        {
            uIListView_Share.ClearItems();
            // Builds another message from the bytes just to log the count, separately from the
            // check below.
            Debug.Log("收藏关卡:"+MessageData.CreateMessage(by).GetInt());
            List<XUserLevelVo> iistLevelVo = new List<XUserLevelVo>();
            
            if (MessageData.CreateMessage(by).GetInt() == 0)
            {
                UITipsWindow.Instance.ShowDialog("没有关卡了", true);
                return;
            }
            
                MessageData.CreateMessage(by).Pakcet2Object(iistLevelVo);
                for (int i = 0; i < iistLevelVo.Count; i++)
                {
                    // Items are ranked from 1 in response order through the third setInfo
                    // argument.
                    uIListView_Share.AddItem<XUILoadItem>().setInfo(iistLevelVo[i], uIListView_Share, i + 1);
                }
                StartCoroutine(HTimer.FrameNext(() =>
                {
                    UITipsWindow.Instance.Shut();
                }));
           
        }, (error) =>
        {
            UITipsWindow.Instance.ShowDialog("请求关卡数据失败", true);
        }, () => {
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            // The second int is a fixed 0, not a page number.
            messageData.AddInt(0);
            return messageData;
        });
        
    }
    /// <summary>
    /// 获取第几页最热或最近关卡
    /// </summary>
    /// <param name="page"></param>
    private void HotListLevels(string requestName,int page)
    {
        //查看热门关卡
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL(requestName), (by) =>
        {
            List<XUserLevelVo> iistLevelVo = new List<XUserLevelVo>();
            Debug.Log(MessageData.CreateMessage(by).GetInt());
            if (MessageData.CreateMessage(by).GetInt() == 0)
            {
                UITipsWindow.Instance.ShowDialog("没有关卡了", true);
                return;
            }
            // A parse failure is reported the same way as an empty result.
            try
            {
                MessageData.CreateMessage(by).Pakcet2Object(iistLevelVo);
                
            }
            catch (Exception)
            {
                UITipsWindow.Instance.ShowDialog("没有关卡了", true);
                return;
            }
            
            for (int i = 0; i < iistLevelVo.Count; i++)
            {
                // Ranks restart at 1 for each response, whatever the page.
                uIListView_Share.AddItem<XUILoadItem>().setInfo(iistLevelVo[i], uIListView_Share, i + 1);
            }
            StartCoroutine(HTimer.FrameNext(() =>
            {
                UITipsWindow.Instance.Shut();
            }));
        }, (error) =>
        {
            UITipsWindow.Instance.ShowDialog("请求关卡数据失败", true);
        }, () => {
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            messageData.AddInt(page);
            return messageData;
        });
    }
    /// <summary>
    /// 获取关注关卡
    /// </summary>
    /// <param name="page"></param>
    private void AttentionListLevels(int page)
    {
        // 查看关注关卡
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_subcrib_players_level"), (by) =>
        {
            List<XUserLevelVo> iistLevelVo = new List<XUserLevelVo>();
            if (MessageData.CreateMessage(by).GetInt() == 0)
            {
                UITipsWindow.Instance.ShowDialog("没有关卡了", true);
                return;
            }
            // A count of -1 means the user follows nobody, and a prompt to follow players is
            // shown.
            if (MessageData.CreateMessage(by).GetInt() == -1)
            {
                UITipsWindow.Instance.ShowDialog("快去关注你喜欢的人吧", true);
                return;
            }
            // uITextShow is hidden only once levels are actually returned.
            uITextShow.gameObject.SetActive(false);

            MessageData.CreateMessage(by).Pakcet2Object(iistLevelVo);
            for (int i = 0; i < iistLevelVo.Count; i++)
            {
                // Ranks continue across pages of 10; page 3 with i = 0 gives (3-1)*10 + 1 = 21.
                uIListView_Attention.AddItem<XUILoadItem>().setInfo(iistLevelVo[i], uIListView_Attention, ((page-1) * 10) + (i + 1));
            }
            StartCoroutine(HTimer.FrameNext(() =>
            {
                // Page 1 scrolls to the list length, and later pages scroll to length -
                // 10*(page-1); for 30 items on page 3 that is MoveTo(10).
                if(page==1)
                {
                    uIListView_Attention.MoveTo(uIListView_Attention.GetLength());
                }
                else
                {
                    uIListView_Attention.MoveTo(uIListView_Attention.GetLength() - 10 * (page - 1));
                }
                UITipsWindow.Instance.Shut();
            }));
        }, (str) =>
        {
            UITipsWindow.Instance.ShowDialog("请求好友列表失败", true);
        }, () => {
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            messageData.AddInt(page);
            return messageData;
        });
    }
    /*
     *  
     * 
     * 获取关注列表
     * 
     */
    private void FriendLevel()
    {
        //查看好友列表
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_subscribe_players"), (by) =>
        {
            List<XPlayerVo> iustlevelVo = new List<XPlayerVo>();
            // The list is cleared before the count check, so a zero count leaves it empty.
            uIListView_Friend.ClearItems();

            if (MessageData.CreateMessage(by).GetInt() == 0)
            {
                return;
            }

            MessageData.CreateMessage(by).Pakcet2Object(iustlevelVo);
            
            for(int i =0;i< iustlevelVo.Count;i++)
            {
                uIListView_Friend.AddItem<XFriendItem>().SetInfo(iustlevelVo[i]);
            }
            StartCoroutine(HTimer.FrameNext(()=>
            {
                UITipsWindow.Instance.Shut();
            }));
        }, (str) =>
        {
            UITipsWindow.Instance.ShowDialog("请求好友列表失败", true);
        }, () => {
            // The body here is the user id itself, not a MessageData.
            return XUserInfoManager.XUserInfo.id;
        });
    }

    /*
     *  
     * 
     * 全部关卡
     * 
     */
    public void AllListLevels(int pagination, int filtrate, string label)
    {
        //所有关卡列表
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_all_levels"), (by) =>
        {
            List<XUserLevelVo> iistLevelVo = new List<XUserLevelVo>();
            if (MessageData.CreateMessage(by).GetInt() == 0)
            {
                UITipsWindow.Instance.ShowDialog("没有关卡了", true);
                return;
            }
            MessageData.CreateMessage(by).Pakcet2Object(iistLevelVo);

           
            for (int i = 0; i < iistLevelVo.Count; i++)
            {
                // Ranks run in steps of 3 per page; page 2 with i = 0 gives (2-1)*3 + 1 = 4.
                uIListView_All.AddItem<XUILoadItem>().setInfo(iistLevelVo[i], uIListView_All, ((pagination - 1) * 3) + (i + 1));
            }
            StartCoroutine(HTimer.FrameNext(() => {
                if (pagination==1) {

                    uIListView_All.MoveTo(uIListView_All.GetLength());
                }
                else
                {
                    // For 6 items on page 2 this is MoveTo(6 - 3) = 3.
                    uIListView_All.MoveTo(uIListView_All.GetLength() - 3*(pagination-1));
                }
                UITipsWindow.Instance.Shut(); }));
        }, (str) =>
        {
            UITipsWindow.Instance.ShowDialog("请求全部关卡失败", true);
        }, () => {
            // Body order is user id, page, filter value, then difficulty label.
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            messageData.AddInt( pagination);
            messageData.AddInt(filtrate);
            messageData.AddString(label);
            return messageData;
        });
    }

    private void LeveltickListener()
    {
        // Jumps the list of the current top tab to its end, using the same index mapping as
        // UIToggleRootNumber.
        switch (uIToggleRootTitleBar.GetSelectIndex())//uIToggleRoot中的
        {
            case 0://推荐
                uIListView_Recommend.MoveEnd();
                break;
            case 1://1最热
                uIListView_Share.MoveEnd();
                break;
            case 2://关注
                uIListView_Attention.MoveEnd();
                break;
            case 3://排行
                uIListView_Share.MoveEnd();
                break;
            case 4://最近
                uIListView_Share.MoveEnd();
                break;
            case 5://全部
                uIListView_All.MoveEnd();
                break;
            default:
                break;
        }
    }
   
    /// <summary>
    /// Runs every frame, but each handler acts only when its list view has set isDrag.
    /// </summary>
    private void Update()
    {
        //刷新关注列表
        RefreshAttentionLList();
        //推荐关卡
        RecommendedList();
        //全部关卡
        AllListionLList();
    }
    /// <summary>
    /// 推荐
    /// </summary>
    private void RecommendedList()
    {
        if(uIListView_Recommend.isDrag)
        {
            // The threshold is rectTransformRecommended height minus rectTransformRecommendedList
            // height. With heights 1200 and 800 it is 400, so an offsetMax.y above 490 loads the
            // next page and one below -90 reloads page 1.
            numberHot= rectTransformRecommended.rect.height - rectTransformRecommendedList.rect.height;

            if(rectTransformRecommended.offsetMax.y>numberHot+90)
            { 
                PageRecommended++;

                RecommendedLevels(PageRecommended);
            }
            else if(rectTransformRecommended.offsetMax.y<-90)
            {
                uIListView_Recommend.ClearItems();
                PageRecommended = 1;
                RecommendedLevels(PageRecommended);
            }
            // Clearing the flag limits each drag signal to at most one request.
            uIListView_Recommend.isDrag = false;
           
        }
    }
    /// <summary>
    /// 关注
    /// </summary>
    private void RefreshAttentionLList()
    {
        if(uIListView_Attention.isDrag)
        {
            // Same threshold rule as the recommended list: next page beyond overflow + 90, reload
            // below -90.
            numberAttention = rectTransformAttention.rect.height - rectTransformAttentionList.rect.height;

            if (rectTransformAttention.offsetMax.y > numberAttention + 90)
            {
                PageAttention++;
                AttentionListLevels(PageAttention);
            }
            else if(rectTransformAttention.offsetMax.y < -90)
            {
                uIListView_Attention.ClearItems();
                PageAttention = 1;
                AttentionListLevels(1);
            }
            uIListView_Attention.isDrag = false;
        }
    }

    /// <summary>
    /// 全部
    /// </summary>
    private void AllListionLList()
    {
        if (uIListView_All.isDrag)
        {
            // Same rule for the all list, which keeps the current filter and label when it pages
            // or reloads.
            numberAll = rectTransformAll.rect.height - rectTransformAllList.rect.height;
            Debug.Log(numberAll);
            if (rectTransformAll.offsetMax.y > numberAll + 90)
            {
                PageAll++;
                AllListLevels(PageAll,screenNumber,label);
            }
            else if (rectTransformAll.offsetMax.y < -90)
            {
                uIListView_All.ClearItems();
                PageAll = 1;
                AllListLevels(PageAll,screenNumber,label);
            }
            uIListView_All.isDrag = false;
        }
    }

}

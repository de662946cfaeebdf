/*
 * Exercises the main menu and the online screens it opens, with a server started in-process for
 * each test. Server state is seeded first through direct requests: Guest registers devices, Level
 * and Upload publish levels, and Send calls actions such as likes, plays and rewards. OpenMain
 * then signs in as a visitor on this device and stores the player in me. Tests click and type
 * through UiCommands, calling Settle after each click so replies arrive. They read lists with
 * Items, dialogs with Tip and panel state with Shown. Guest() called again later re-signs in the
 * same device, which reads the player's stored record back from the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The main menu ("Canvas_newMain") and its online screens, against the game-server stand-in in-process.</summary>
    public class MainMenuTests : GameTest
    {
        /// <summary>
        /// Set at the end of OpenMain to the player signed in through the login screen.
        /// </summary>
        private XUserInfoData me;

        public MainMenuTests()
        {
            StartServer();
        }

        /// <summary>Sends a request as the game does; the reply's first int.</summary>
        private static new int Send(string name, params object[] values)
        {
            // Hides GameTest.Send, so calls here get a plain int, such as the 0 that upload_level
            // returns on success.
            return GameTest.Send(name, values).GetInt();
        }

        /// <summary>A guest signs in on a device (the login's "register"), by default this one.</summary>
        private static XUserInfoData Guest(string device = null)
        {
            var player = new XUserInfoData();
            // With no device given, this is the id the game's visitor login uses. Calling Guest()
            // after OpenMain returns the same player's record as the server now holds it.
            HttpUtils.PacketBytes2Object(GameTest.Send("register", 0, device ?? SystemInfo.deviceUniqueIdentifier).ToDataBytes(), player);
            return player;
        }

        /// <summary>A level as the editor saves it: its settings and its screenshot.</summary>
        private static EditSceneInfo Level(string name, string difficulty, string type)
        {
            // The lists start empty so PutMetaValue and the Add calls work. Item 1024 goes at
            // (1,0) and item 1025 two cells right at (3,0).
            var level = new EditSceneInfo { meshInfo = new List<Position2>(), SceneInfo = new List<SceneItemInfo>(), setInfo = new List<MetaValue>() };
            level.SceneInfo.Add(new SceneItemInfo { id = "1024", pos = new Position2(1, 0), metas = new List<MetaValue>() });
            level.SceneInfo.Add(new SceneItemInfo { id = "1025", pos = new Position2(3, 0), metas = new List<MetaValue>() });
            level.PutMetaValue("set_LevelName", name);
            level.PutMetaValue("set_describe", name + "的简介");
            level.PutMetaValue("set_levelDifficulty", difficulty);
            level.PutMetaValue("set_levelType", type);
            level.PutMetaValue("set_jiangchi", "1");
            // A blank 75 × 50 texture as PNG stands for the screenshot, stored as extra data 1.
            level.AddExtraSceneData(new ExtraSceneData(1, new Texture2D(75, 50).EncodeToPNG()));
            return level;
        }

        /// <summary>Another player uploads a level, as the workshop does.</summary>
        private static void Upload(XUserInfoData owner, string name, string label)
        {
            var map = new MessageData();
            // Every upload has difficulty "1" and type "1"; the label string is sent apart from
            // the level.
            map.AddObject(Level(name, "1", "1"));
            Assert.Equal(0, Send("upload_level", new XUploadMapData { uid = owner.id, LUUID = name, levelName = name, description = name + "的简介", levelLabel = label, mapbytes = map.ToDataBytes().ToList() }));
        }

        /// <summary>Starts the game, signs in as a guest on the login screen and goes on to "Main".</summary>
        private void OpenMain(bool newUser = false, bool show = false)
        {
            SceneTable.Register();
            SceneManager.LoadScene("Start");
            // The flags are set after "Start" loads and before any frame runs. show makes the
            // activity panel open and newUser starts the guide.
            XMainScenes.Instance.isNewUser = newUser;
            XMainScenes.Instance.show = show;
            Settle();
            // A null reply from UiCommands.Run means the command was taken.
            Assert.Null(UiCommands.Run("click", new[] { "click", "Canvas_UserLogin/UIPanel_Login/buttonVisitorLogin" }));
            TickUntil(() => SceneManager.GetActiveScene().name == "Main");
            Settle();
            // Read after "Main" is active and settled, when the visitor login has filled
            // XUserInfo.
            me = XUserInfoManager.XUserInfo;
        }

        private static GameObject Find(string path)
        {
            // A missing object throws at once with its path, instead of failing later on a null.
            return Host.FindPath("Canvas_newMain/" + path) ?? throw new ArgumentException("nothing at " + path);
        }

        /// <summary>Clicks (a button or a toggle) as the host does; the object must be on screen.</summary>
        private static void Click(string path)
        {
            Assert.Null(UiCommands.Run("click", new[] { "click", "Canvas_newMain/" + path }));
            Settle();
        }

        /// <summary>Clicks a part of a list item.</summary>
        private static void Click(Component item, string child)
        {
            // Finds the child by name under the list item and clicks it; Click returns false when
            // the click is not taken.
            Assert.True(UiCommands.Click(item.transform.Find(child).gameObject));
            Settle();
        }

        private static void Type(string path, string text)
        {
            // Unlike the clicks, typing does not Settle, because it only fills the field.
            Assert.Null(UiCommands.Run("type", new[] { "type", "Canvas_newMain/" + path, text }));
        }

        private static string Text(string path)
        {
            return Find(path).GetComponent<Text>().text;
        }

        /// <summary>The tip dialog's message, closed by its OK button; "" when no message shows.</summary>
        private static string Tip()
        {
            UITipsWindow tip = UITipsWindow.Instance;
            // "" when the tip window is hidden or its dialog is off. Otherwise OK is clicked, so
            // two calls in a row read two dialogs one after the other, as in the upload
            // confirmation and then its success message.
            if (tip.windowStatus != WindowStatus.Display || !tip.dialog.activeSelf)
            {
                return "";
            }
            string message = tip.textContent.text;
            Assert.Null(UiCommands.Run("click", new[] { "click", "Canvas_Tip/dialog/btn_ok" }));
            Settle();
            return message;
        }

        private static T Panel<T>() where T : UIPanelExtension
        {
            // All the menu panels are children of the "Canvas_newMain" window.
            return HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<T>();
        }

        private static bool Shown<T>() where T : UIPanelExtension
        {
            return Panel<T>().BasePanel.panelStatus == PanelStatus.Show;
        }

        /// <summary>Drags a list's content up (a pull past its end loads the next page).</summary>
        private static void Drag(string list, float up)
        {
            GameObject go = Find(list);
            // The handlers are called in the order begin, drag, end with the same upward delta, as
            // one finished drag.
            var data = new PointerEventData(EventSystem.current) { delta = new Vector2(0, up) };
            Array.ForEach(go.GetComponents<IBeginDragHandler>(), h => h.OnBeginDrag(data));
            Array.ForEach(go.GetComponents<IDragHandler>(), h => h.OnDrag(data));
            Array.ForEach(go.GetComponents<IEndDragHandler>(), h => h.OnEndDrag(data));
            Settle();
        }

        /// <summary>The list's items of one kind, in order.</summary>
        private static List<T> Items<T>(string list)
        {
            UIListView view = Find(list).GetComponent<UIListView>();
            // Rows without a T come back as null; the adventure test filters them out.
            return Enumerable.Range(0, view.GetLength()).Select(i => view.GetItem(i).GetComponent<T>()).ToList();
        }

        [Fact]
        public void TheHubShowsThePlayerAndOpensEveryScreen()
        {
            OpenMain();
            Assert.Equal(me.username, Text("XUIPanelBackground/textName"));
            Assert.Equal("ui_avatar1", Find("XUIPanelBackground/avatar").GetComponent<Image>().sprite.name);
            Click("XUIPanelBackground/buttonHead");
            Assert.True(Shown<XUIPanelUserInfomation>());
            Assert.Equal("我的ID:" + me.id, Text("XUIPanelUserInfomation/textID"));
            // Each main button with the check for the panel it should show; "buttonMall" opens the
            // mail panel.
            var screens = new Dictionary<string, Func<bool>>
            {
                { "buttonChallengeMode", Shown<XUIPanelChallengeMode> }, { "buttonAchievement", Shown<XUIPanelAchievement> }, { "buttonEditMode", Shown<XUIPanelEdit> },
                { "buttonRanking", Shown<XUIPanelRanking> }, { "buttonMall", Shown<XUIPanelMail> }, { "buttonShop", Shown<XUIPanelShop> }, { "buttonCabin", Shown<XUIPanelUserCabin> },
                { "buttonAdventureMode", Shown<XUIPanelAdventure> }, { "buttonSetting", Shown<UIPanelSetting> },
            };
            foreach (KeyValuePair<string, Func<bool>> screen in screens)
            {
                Click("XUIPanelBackground/" + screen.Key);
                Assert.True(screen.Value(), screen.Key);
            }
            // The settings panel, opened last, shows the player's crystals.
            Assert.Equal(me.money_one.ToString(), Text("UIPanelSetting/uIText"));
        }
    
        [Fact]
        public void ChallengeModeListsOthersLevelsFiltersPagesExpandsPlaysAndOpensTheAuthor()
        {
            XUserInfoData other = Guest("other");
            string[] names = { "星空", "海底", "森林", "沙漠" };
            for (int i = 0; i < names.Length; i++)
            {
                // Uploads are numbered 1001 to 1004 in order. i % 3 gives the labels 1001, 1002,
                // 1003 and 1001, so only "森林" (1003) has label 1003.
                Upload(other, names[i], (1001 + i % 3) + ",1004");
            }
            OpenMain();
            Click("XUIPanelBackground/buttonChallengeMode");
            // The recommended list shows the newest upload first.
            Assert.Equal(names.Reverse(), Items<XUIChallengeItem>("XUIPanelChallengeMode/goRecommendedLevels/uIListView_Recommend").Select(v => v.uITextLevelName.text));
            // Following the author and collecting 1002 ("海底") feed the follow tab and the
            // collection tab below.
            Send("subscribe_player", me.id, other.id);
            Send("collect_level", me.id, 1002);
            Click("XUIPanelChallengeMode/uIToggleRootTitleBar/Toggle2");
            Assert.Equal(other.username, Items<XFriendItem>("XUIPanelChallengeMode/goAttentionList/uIListView_Friend").Single().uITextUserName.text);
            // The follow tab lists the followed author and all four of that author's levels.
            Assert.Equal(4, Items<XUILoadItem>("XUIPanelChallengeMode/goAttentionList/uIListView_Attention").Count);
            Click("XUIPanelChallengeMode/uIToggleRootTitleBar/Toggle3");
            Assert.Equal("海底", Items<XUILoadItem>("XUIPanelChallengeMode/goShareList/uIListView_Share").Single().uITextLeveName.text);
            // Starting 1003 puts "森林" on the played tab.
            Send("play_level_before", me.id, "1", 1003);
            Click("XUIPanelChallengeMode/uIToggleRootTitleBar/Toggle4");
            Assert.Equal("森林", Items<XUILoadItem>("XUIPanelChallengeMode/goShareList/uIListView_Share").Single().uITextLeveName.text);
            Click("XUIPanelChallengeMode/uIToggleRootTitleBar/Toggle5");
            const string all = "XUIPanelChallengeMode/goAllList/uIListView_All";
            // The first page holds three levels, newest first. Dragging up past the end loads "星空"
            // as a fourth.
            Assert.Equal(new[] { "沙漠", "森林", "海底" }, Items<XUILoadItem>(all).Select(v => v.uITextLeveName.text));
            Drag(all, 300);
            Assert.Equal(new[] { "沙漠", "森林", "海底", "星空" }, Items<XUILoadItem>(all).Select(v => v.uITextLeveName.text));
            // Typing "3" into the dropdown leaves only "森林", the single level with label 1003. Its
            // first label shows as "困难".
            Assert.Null(UiCommands.Run("type", new[] { "type", "Canvas_newMain/XUIPanelChallengeMode/goAllList/dropdown", "3" }));
            Settle();
            Assert.Equal(new[] { "森林" }, Items<XUILoadItem>(all).Select(v => v.uITextLeveName.text));
            Assert.Equal("困难", Items<XUILoadItem>(all)[0].uITextLabelOne.text);

            XUILoadItem forest = Items<XUILoadItem>(all)[0];
            // Expanding the row shows the level id and the buttons for the author and for
            // starting.
            Click(forest, "buttonExtend");
            Assert.True(forest.goExtend.activeSelf);
            Assert.Equal("1003", forest.uITextExtendLeveID.text);
            Click(forest, "buttonUserHead");
            Assert.True(Shown<XUIPanelUserInfomation>());
            Assert.Equal("玩家ID:" + other.id, Text("XUIPanelUserInfomation/textID"));
            // Starting from the row loads that level's data into GameCenter and switches to
            // Gaming.
            Click(forest, "buttonExtendStart");
            Assert.Equal(GameStatus.Gaming, GameCenter.Instance.GameStatus);
            Assert.Equal("森林", GameCenter.Instance.userLevelVo.levelName);
            Assert.Equal("森林的简介", GameCenter.Instance.mEditSceneInfo.GetMetaValue("set_describe"));
        }
    
        [Fact]
        public void LevelDetailsShowTheLevelTakeACommentALikeCollectsTagsAndPlay()
        {
            XUserInfoData other = Guest("other"), third = Guest("third");
            Upload(other, "星空", "1002,1005");
            // A third player starts 1001 and finishes it in 42, which becomes the challenge count,
            // the first clear and the "00:42" record.
            Assert.Equal(0, Send("play_level_before", third.id, "1", 1001));
            Assert.Equal(0, Send("play_level_after", third.id, 1001, 1, 42, 0));
            OpenMain();
            Click("XUIPanelBackground/buttonChallengeMode");
            Click("XUIPanelChallengeMode/uIToggleRootTitleBar/Toggle1");
            Click(Items<XUILoadItem>("XUIPanelChallengeMode/goShareList/uIListView_Share")[0], "buttonExtendParticulars");
            const string d = "XUIPanelLevelDetails/";
            Assert.True(Shown<XUIPanelLevelDetails>());
            Assert.Equal("星空", Text(d + "uITextLeveName"));
            Assert.Equal("挑战数： 1", Text(d + "uITextChallenge"));
            Assert.Equal(third.username, Text(d + "uITextFirstPassUser"));
            Click(d + "uIToggleRootClassify/Toggle2");
            Assert.Equal("00:42", Items<XRecordItem>(d + "goRecord/uIListViewRecord").Single().uITextTime.text);

            Click(d + "uIToggleRootClassify/Toggle1");
            Click(d + "buttonPublish");
            // An empty comment is refused before any request.
            Assert.Equal("你什么都没有写，不能评论", Tip());
            Type(d + "inputField", "好玩");
            // the server out of reach: each request tells the player and shuts the loading dialog
            ServerDown(() =>
            {
                foreach (string button in new[] { "buttonPublish", "uIToggleRootClassify/Toggle2", "uIToggleRootClassify/Toggle1", "buttonLike", "buttonCollect" })
                {
                    Click(d + button);
                    Assert.StartsWith("请求错误", Tip());
                }
            });
            Click(d + "buttonPublish");
            Assert.Equal("好玩", Items<XEvaluateItem>(d + "goEvaluate/uIListViewEvaluate").Single().uITextContent.text);
            // After a comment is posted, the input field is hidden.
            Assert.False(Find("XUIPanelLevelDetails").transform.Find("inputField").gameObject.activeSelf);

            Click(d + "buttonLike");
            Assert.Equal("已点赞", Text(d + "buttonLike/textLikeButton"));
            Click(d + "buttonCollect");
            Assert.Equal("已收藏", Text(d + "buttonCollect/textCollectButton"));
            // A second click on collect undoes it.
            Click(d + "buttonCollect");
            Assert.Equal("收藏", Text(d + "buttonCollect/textCollectButton"));
            Click(d + "buttonAddTags");
            // The tag picker opens with Toggle1 on in both groups; difficulty is changed to
            // Toggle2 before confirming.
            Assert.True(Find(d + "tagSelection/uIToggleRootDifficulty/Toggle1").GetComponent<Toggle>().isOn);
            Assert.True(Find(d + "tagSelection/uIToggleRootType/Toggle1").GetComponent<Toggle>().isOn);
            Click(d + "tagSelection/uIToggleRootDifficulty/Toggle2");
            Click(d + "tagSelection/buttonConfirm");
            Assert.Equal("已添加标签", Text(d + "buttonAddTags/textLabelButton"));
            Click(d + "buttonChallenge");
            Assert.Equal(1001, GameCenter.Instance.xLevelDetailsVo.levelId);
            Assert.Equal(GameStatus.Gaming, GameCenter.Instance.GameStatus);

            // played to its end, then once more from the finish window
            TickUntil(() => SceneManager.GetActiveScene().name == "EditScene" && CharacterManager.Instance.currentPlayer != null);
            Engine.Wait(1.5f);
            Assert.Null(UiCommands.Run("press", new[] { "press", "Canvas_Control/btn_right" }));
            TickUntil(() => HWindowManager.Instance.GetWindow<UILevelFinishWindow>().windowStatus == WindowStatus.Display);
            // Replay must make a new InitGame and player, while the status stays Gaming.
            InitGame first = InitGame.Instance;
            Assert.Null(UiCommands.Run("click", new[] { "click", "Canvas_LevelFinish/panel_finish/buttonReplay" }));
            TickUntil(() => InitGame.Instance != first && CharacterManager.Instance.currentPlayer != null);
            Assert.Equal(GameStatus.Gaming, GameCenter.Instance.GameStatus);
        }
    
        [Fact]
        public void SearchFindsALevelByNameAndById()
        {
            XUserInfoData other = Guest("other");
            Upload(other, "星空", "1001,1004");
            Upload(other, "海底", "1002,1005");
            OpenMain();
            Click("XUIPanelBackground/buttonChallengeMode");
            const string search = "XUIPanelChallengeMode/searchFunction/", all = "XUIPanelChallengeMode/goAllList/uIListView_All";
            Click("XUIPanelChallengeMode/buttonSeek");
            // An empty search is refused with a tip.
            Click(search + "buttonConfirm");
            Assert.Equal("请输入关卡名字", Tip());
            // Name search matches part of a name: "海" finds "海底" and closes the search panel.
            Type(search + "inputFieldContent", "海");
            Click(search + "buttonConfirm");
            Assert.False(Find("XUIPanelChallengeMode").transform.Find("searchFunction").gameObject.activeSelf);
            Assert.Equal(new[] { "海底" }, Items<XUILoadItem>(all).Select(v => v.uITextLeveName.text));
            Click("XUIPanelChallengeMode/buttonSeek");
            // Toggle1 switches to searching by id, where "1.5" is refused and "1001" finds "星空".
            Click(search + "uIToggleRoot/Toggle1");
            Type(search + "inputFieldContent", "1.5");
            Click(search + "buttonConfirm");
            Assert.Equal("请输入关卡ID", Tip());
            Type(search + "inputFieldContent", "1001");
            Click(search + "buttonConfirm");
            Assert.Equal(new[] { "星空" }, Items<XUILoadItem>(all).Select(v => v.uITextLeveName.text));
            Click("XUIPanelChallengeMode/buttonSeek");
            Type(search + "inputFieldContent", "9999");
            Click(search + "buttonConfirm");
            // An id with no level is reported in a tip.
            Assert.Equal("没有查询到此关卡", Tip());
        }

        [Fact]
        public void TheWorkshopListsLocalLevelsUploadsDeletesAndCreates()
        {
            PassAdventureLevels(Guest().id);
            OpenMain();
            // Two local levels are saved. The one saved with false shows no upload button in the
            // list.
            ChartManager.Instance.SaveScene("map-1", Level("我的关卡", "1", "2"), true);
            ChartManager.Instance.SaveScene("map-2", Level("草稿", "0", "0"), false);
            Click("XUIPanelBackground/buttonEditMode");
            const string list = "XUIPanelEdit/unLoadList";
            List<XUIUnloadItem> items = Items<XUIUnloadItem>(list);
            Assert.Equal(new[] { "我的关卡", "草稿" }, items.Select(v => v.levelNameText.text));
            Assert.Equal(new[] { "简单", "冒险" }, new[] { items[0].uITextLabelOne.text, items[0].uITextLabelTwo.text });
            Assert.False(items[1].buttonUpLoad.gameObject.activeSelf);
            // Upload first asks for confirmation, then reports success. Tip clicks OK on each, and
            // the uploaded level leaves the local list.
            Click(items[0], "buttonUpLoad");
            Assert.Equal("是否上传此关卡?", Tip());
            Assert.Equal("关卡上传成功", Tip());
            Assert.Equal(new[] { "草稿" }, Items<XUIUnloadItem>(list).Select(v => v.levelNameText.text));
            Assert.Equal(1, Send("get_design_level", me.id));
            Click(Items<XUIUnloadItem>(list)[0], "buttonRemove");
            // Deleting asks with the level's name. After OK the level is gone from the list and
            // from local storage.
            Assert.Equal("是否删除 草稿 这个关卡？", Tip());
            Assert.Empty(Items<XUIUnloadItem>(list));
            Assert.Empty(ChartManager.Instance.ReadMapList());
            // Creating a new level opens "EditScene" in Edit status.
            Click("XUIPanelEdit/buttonEstablish");
            Assert.Equal(GameStatus.Edit, GameCenter.Instance.GameStatus);
            Assert.Equal("EditScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void AchievementsShowProgressAndAreClaimedOneAndAll()
        {
            XUserInfoData other = Guest("other");
            Upload(other, "星空", "1001,1004");
            OpenMain();
            // One pass, one like and one comment, made before the panel opens, set the counts read
            // below.
            Send("play_level_before", me.id, "1", 1001);
            Send("play_level_after", me.id, 1001, 1, 30, 0);
            Send("player_thumbs_up", me.id, 1001);
            Send("level_comment", me.id, 1001, "好玩");
            Click("XUIPanelBackground/buttonAchievement");
            const string list = "XUIPanelAchievement/uIListViewItem";
            // AchievementNum for each achievement row, in list order.
            Assert.Equal(new[] { 1, 0, 0, 0, 1, 1 }, Items<XAchievementItem>(list).Select(v => v.AchievementNum));
            Assert.Equal("1/3", Items<XAchievementItem>(list)[1].uITextSlider.text);
            // Claiming row 0 shows its reward X20 and raises its count from 1 to 2.
            Click(Items<XAchievementItem>(list)[0], "buttonGet");
            Assert.True(Shown<XUIPanelReceiveAward>());
            Assert.Equal("X20", Items<XAwardItem>("XUIPanelReceiveAward/uIListView").Single().uITextAward.text);
            Click("XUIPanelReceiveAward/buttonClose");
            Assert.Equal(new[] { 2, 0, 0, 0, 1, 1 }, Items<XAchievementItem>(list).Select(v => v.AchievementNum));
            // Claiming all brings two reward panels, each closed in turn, then the "领取完成" tip.
            // Rows 4 and 5 go to 2, and the points read "3/6".
            Click("XUIPanelAchievement/buttonAllGetAward");
            Click("XUIPanelReceiveAward/buttonClose");
            Click("XUIPanelReceiveAward/buttonClose");
            Assert.Equal("领取完成", Tip());
            Assert.Equal(new[] { 2, 0, 0, 0, 2, 2 }, Items<XAchievementItem>(list).Select(v => v.AchievementNum));
            Assert.Equal("3/6", Text("XUIPanelAchievement/uITextPointNum"));
        }

        [Fact]
        public void MailIsListedOpenedClaimedAndDeletedAndFeedbackIsSent()
        {
            XUserInfoData player = Guest();
            Upload(player, "星空", "1001,1004");
            // Claiming achievement 1 through the server makes the reward arrive as mail.
            Assert.Equal(1, Send("get_achevement_reward", player.id, 1));
            OpenMain();
            Click("XUIPanelBackground/buttonMall");
            const string list = "XUIPanelMail/goMall/uIListViewMall";
            XMallItem mail = Items<XMallItem>(list).Single();
            Assert.Equal("成就奖励", mail.uITextContent.text);
            Click(mail, "buttonOpenMall");
            Assert.True(Shown<XUIPanelMallOpen>());
            // The mail holds 100, and claiming it raises the player's crystals to 100.
            Assert.Equal("100", Text("XUIPanelMallOpen/uITextAward"));
            Click("XUIPanelMallOpen/buttonAward");
            Assert.Equal("X100", Items<XAwardItem>("XUIPanelReceiveAward/uIListView").Single().uITextAward.text);
            Assert.Equal(100, Guest().money_one);
            Click("XUIPanelReceiveAward/buttonClose");
            Click(mail, "buttonOpenMall");
            // Deleting from the open mail closes it and empties the list.
            Click("XUIPanelMallOpen/buttonAwardDel");
            Assert.False(Shown<XUIPanelMallOpen>());
            Assert.Empty(Items<XMallItem>(list));

            Click("XUIPanelMail/uIToggleRootMall/Toggle1");
            const string feedback = "XUIPanelMail/goFeedback/uIListViewFeedback";
            Assert.Empty(Items<XFeedbackItem>(feedback));
            Click("XUIPanelMail/buttonConversion");
            Assert.Equal("请输入要反馈的内容", Tip());
            Type("XUIPanelMail/inputField", "关卡打不开");
            Click("XUIPanelMail/buttonConversion");
            Assert.Equal("关卡打不开", Items<XFeedbackItem>(feedback).Single().iTextContent.text);
            // Leaving the feedback tab and coming back reloads it, now with the sender's name.
            Click("XUIPanelMail/uIToggleRootMall/Toggle0");
            Click("XUIPanelMail/uIToggleRootMall/Toggle1");
            Assert.Equal(new[] { me.username }, Items<XFeedbackItem>(feedback).Select(v => v.iTextUserName.text));
        }

        [Fact]
        public void MailIsClaimedAllAtOnceAndDeletedAllAtOnce()
        {
            // ten levels passed: the older achievement's two rewards come as two mails
            XUserInfoData other = Guest("other"), player = Guest();
            for (int i = 1; i <= 10; i++)
            {
                Upload(other, "星空" + i, "1001");
                // The player passes levels 1001 to 1010, one for each upload.
                Send("play_level_after", player.id, 1000 + i, 1, 30, 0);
            }
            Assert.Equal(1, Send("get_achevement_reward", player.id, 2));
            int crystals = Guest().money_one;
            OpenMain();
            Click("XUIPanelBackground/buttonMall");
            const string list = "XUIPanelMail/goMall/uIListViewMall";
            // The mail carrying 5 goods is picked out of those the reward produced.
            XMallItem mail = Items<XMallItem>(list).Find(m => m.xLevelEmail.goodsNum == 5);
            Click(mail, "buttonOpenMall");
            Click("XUIPanelMallOpen/buttonAward");
            Click("XUIPanelReceiveAward/buttonClose");
            Click(mail, "buttonOpenMall");
            // A claimed mail's award button is disabled.
            Assert.False(Find("XUIPanelMallOpen/buttonAward").GetComponent<Button>().interactable);
            Click("XUIPanelMallOpen/buttonRetrun");

            int mails = Items<XMallItem>(list).Count;
            // Claim-all marks every mail received but keeps them all. Crystals rise by the 200
            // shown.
            Click("XUIPanelMail/buttonGet");
            Assert.Contains("X200", Items<XAwardItem>("XUIPanelReceiveAward/uIListView").Select(v => v.uITextAward.text));
            Assert.All(Items<XMallItem>(list), m => Assert.Equal(1, m.xLevelEmail.isReceive));
            Assert.Equal(mails, Items<XMallItem>(list).Count);
            Assert.Equal(crystals + 200, Guest().money_one);
            Click("XUIPanelReceiveAward/buttonClose");
            // Delete-all then empties the list.
            Click("XUIPanelMail/buttonDel");
            Assert.Empty(Items<XMallItem>(list));
        }

        [Fact]
        public void TheShopSellsForCrystalsRefusesTooFewAndMarksOwnedGoods()
        {
            PassAdventureLevels(Guest().id);
            OpenMain();
            Click("XUIPanelBackground/buttonShop");
            const string list = "XUIPanelShop/uIListViewShop";
            // Prices of the first two goods.
            Assert.Equal(new[] { "60", "80" }, Items<XShopItem>(list).Select(v => v.transform.Find("uITextMoney").GetComponent<Text>().text));
            Click(Items<XShopItem>(list)[0], "buttonBuy");
            Assert.True(Find("XUIPanelShop/goBuyItem").activeSelf);
            Click("XUIPanelShop/goBuyItem/buttonBuyOne");
            Assert.True(Shown<XUIPanelReceiveAward>());
            Click("XUIPanelReceiveAward/buttonClose");
            // Buying the 60 item leaves 40, so the player held 100 before.
            Assert.Equal(40, XUserInfoManager.XUserInfo.money_one);
            Assert.Equal("已购买", Items<XShopItem>(list)[0].transform.Find("buttonBuy/uITextBuy").GetComponent<Text>().text);
            Click(Items<XShopItem>(list)[1], "buttonBuy");
            // With 40 left, the 80 item's buy button is disabled.
            Assert.False(Find("XUIPanelShop/goBuyItem/buttonBuyOne").GetComponent<Button>().interactable);
            // The second good is bought through the server directly. Switching tabs away and back
            // reloads the list and keeps the first good marked bought.
            Assert.Equal(2, Send("buy_goods", me.id, 202));
            Click("XUIPanelShop/uIToggleRootShop/Toggle1");
            Click("XUIPanelShop/uIToggleRootShop/Toggle0");
            Assert.Equal("已购买", Items<XShopItem>(list)[0].transform.Find("buttonBuy/uITextBuy").GetComponent<Text>().text);
        }
    
        [Fact]
        public void ProfilesShowOwnAndOthersFollowAndListUploadedAndLikedLevels()
        {
            XUserInfoData other = Guest("other");
            Upload(other, "星空", "1001,1004");
            Upload(Guest("third"), "海底", "1002,1005");
            Send("player_thumbs_up", other.id, 1002);
            OpenMain();
            const string p = "XUIPanelUserInfomation/";
            Click("XUIPanelBackground/buttonHead");
            // On one's own profile, the second list toggle is hidden.
            Assert.False(Find(p + "uIToggleRoot").transform.Find("Toggle2").gameObject.activeSelf);
            Click("XUIPanelBackground/buttonChallengeMode");
            Click("XUIPanelChallengeMode/uIToggleRootTitleBar/Toggle1");
            Click(Items<XUILoadItem>("XUIPanelChallengeMode/goShareList/uIListView_Share").Single(v => v.uITextLeveName.text == "星空"), "buttonUserHead");
            Assert.Equal(other.username, Text(p + "uIText_Name"));
            // The author's creation count is the one uploaded level.
            Assert.Equal("1", Text(p + "uIText_Creation"));
            // Following flips the button to "已关注"; a second click unfollows.
            Click(p + "button_Attention");
            Assert.Equal("已关注", Text(p + "button_Attention/textAttention"));
            Click(p + "uIToggleRoot/Toggle1");
            Assert.Equal(new[] { "星空" }, Items<XUILoadItem>(p + "goLevel/UIListView_UploadingLevel").Select(v => v.uITextLeveName.text));
            // Toggle2 on another player's profile lists the levels that player liked, here "海底".
            Click(p + "uIToggleRoot/Toggle2");
            Assert.Equal(new[] { "海底" }, Items<XUILoadItem>(p + "goLevel/UIListView_UploadingLevel").Select(v => v.uITextLeveName.text));
            Click(p + "button_Attention");
            Assert.Equal("关注", Text(p + "button_Attention/textAttention"));
            Assert.Equal(other.username, Text(p + "uIText_Name"));
            Click(p + "button_Close");
            Click("XUIPanelChallengeMode/uIToggleRootTitleBar/Toggle2");
            // With nobody followed, the follow tab shows a tip.
            Assert.Equal("快去关注你喜欢的人吧", Tip());
        }
    
        [Fact]
        public void TheProfileEditChangesNameIntroAndAvatarAndRefusesABannedWord()
        {
            OpenMain();
            Click("XUIPanelBackground/buttonHead");
            Click("XUIPanelUserInfomation/button_Edit");
            const string c = "XUIPanelChangeInfo/";
            Assert.Equal(me.username, Find(c + "inputField").GetComponent<InputField>().text);
            Type(c + "inputField", "草泥马");
            Click(c + "btnSubmint");
            // A banned name is refused.
            Assert.Equal("输入内容不合法", Tip());
            Type(c + "inputField", "小明");
            Type(c + "InputFieldIntroduction", "爱做梦");
            // Toggle3 picks the fourth avatar, "ui_avatar4". It is stored as head "3,", the avatar
            // index before the comma.
            Click(c + "toggleGroup/Toggle3");
            Click(c + "btnSubmint");
            Assert.Equal("修改成功！", Tip());
            Assert.False(Shown<XUIPanelChangeInfo>());
            Assert.Equal("小明", Text("XUIPanelBackground/textName"));
            Assert.Equal("ui_avatar4", Find("XUIPanelBackground/avatar").GetComponent<Image>().sprite.name);
            Assert.Equal("爱做梦", Text("XUIPanelUserInfomation/uIText_Introduction"));
            XUserInfoData saved = Guest();
            // The server copy holds the new name, head and intro.
            Assert.Equal(new[] { "小明", "3,", "爱做梦" }, new[] { saved.username, saved.head, saved.playSynopais });
        }

        [Fact]
        public void AnOwnedPictureFrameIsChosen()
        {
            XUserInfoData player = Guest();
            PassAdventureLevels(player.id);
            Assert.Equal(0, Send("buy_goods", player.id, 301));
            OpenMain();
            Click("XUIPanelBackground/buttonHead");
            Click("XUIPanelUserInfomation/button_PictureFrame");
            // The picker opens on the default frame; the one owned frame, good 301, is the single
            // list item.
            Assert.Equal("默认头像框", Text("XUIPictureFrame/uITextName"));
            Click(Items<XPictureFrameItem>("XUIPictureFrame/uIListView_PictureFrame").Single(), "buttonItem");
            Assert.Equal("金色头像框", Text("XUIPictureFrame/uITextName"));
            Click("XUIPictureFrame/buttonUse");
            // The head now holds the avatar index and the frame sprite: "0,ui-touxiangkuang-jin".
            Assert.Equal("0,ui-touxiangkuang-jin", Guest().head);
            Assert.Equal("ui-touxiangkuang-jin", Find("XUIPanelBackground/imageUserHeadFrame").GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void TheSettingsTheProfileEditAndTheFramePickerAreClosed()
        {
            OpenMain();
            Click("XUIPanelBackground/buttonSetting");
            Click("UIPanelSetting/buttonClose");
            Assert.False(Shown<UIPanelSetting>());
            Click("XUIPanelBackground/buttonHead");
            Click("XUIPanelUserInfomation/button_Edit");
            Click("XUIPanelChangeInfo/buttonCancel");
            Assert.False(Shown<XUIPanelChangeInfo>());
            Click("XUIPanelUserInfomation/button_PictureFrame");
            Click("XUIPictureFrame/buttonClose");
            Assert.False(Shown<XUIPictureFrame>());
            // Closing the frame picker leaves the profile open beneath it.
            Assert.True(Shown<XUIPanelUserInfomation>());
        }

        [Fact]
        public void ACabinSkinIsChangedAndKept()
        {
            OpenMain();
            Click("XUIPanelBackground/buttonCabin");
            const string worn = "    skeletonAnimation: [skeleton] skin hat/straw-hat,clothes/overalls-blue,accessories/necklet-and-bell";
            // No skeleton is drawn until a skin item is chosen.
            Assert.DoesNotContain(Host.ScreenLines(), l => l.Contains("[skeleton]"));
            Click(Items<XSkinItem>("XUIPanelUserCabin/uIListViewSkin")[0], "buttonItem");
            Click(Items<XSkinItem>("XUIPanelUserCabin/uIListViewSkin")[2], "buttonItem");
            Assert.Contains(worn, Host.ScreenLines());
            Click("XUIPanelUserCabin/buttonReturn");
            // The skin stays when the cabin is opened again from the other button.
            Click("XUIPanelBackground/buttonCabinOne");
            Assert.Contains(worn, Host.ScreenLines());
        }
    
        [Fact]
        public void ActivitiesOpenOnTheFirstVisitAndTakeTheSignInAndADailyTask()
        {
            XUserInfoData other = Guest("other");
            Upload(other, "星空", "1001,1004");
            OpenMain(show: true);
            Assert.True(Shown<XUIPanelActivity>());
            const string list = "XUIPanelActivity/uIListViewActivity";
            List<XActivityItem> days = Items<XActivityItem>(list);
            Assert.Equal(7, days.Count);
            // Of the seven sign-in days, only the first can be claimed.
            Assert.Equal(new[] { true, false }, days.Take(2).Select(v => v.transform.Find("ButtonGetAward").GetComponent<Button>().interactable));
            // With the server down, the claim fails with a "请求错误" tip. The same click then
            // succeeds and pays X10.
            ServerDown(() => Click(days[0], "ButtonGetAward"));
            Assert.StartsWith("请求错误", Tip());
            Click(days[0], "ButtonGetAward");
            Assert.Equal("X10", Items<XAwardItem>("XUIPanelReceiveAward/uIListView").Single().uITextAward.text);
            Click("XUIPanelReceiveAward/buttonClose");
            Assert.Equal(10, Guest().money_one);
            // After the claim, the sign-in status request returns -1.
            Assert.Equal(-1, Send("get_seven_signIn_status", me.id));

            Send("level_comment", me.id, 1001, "好玩");
            Send("player_thumbs_up", me.id, 1001);
            Click("XUIPanelActivity/uIToggleRootActivity/Toggle1");
            List<XActivityItem> tasks = Items<XActivityItem>(list);
            // The comment and the like make tasks 3 and 4 claimable.
            Assert.Equal(new[] { "未达成", "未达成", "领取", "领取" }, tasks.Select(v => v.transform.Find("buttonAward/textButtonAward").GetComponent<Text>().text));
            // Task 1003 is claimed through the server first, so the panel's claim of it fails. Its
            // 10 still counts: 10 sign-in + 10 + 10 = 30 crystals at the end.
            Assert.Equal(0, Send("recive_every_day_task", me.id, 1003)); // claimed on another device
            Click(tasks[2], "buttonAward");
            Assert.Equal("领取奖励失败", Tip());
            Click(tasks[3], "buttonAward");
            Assert.Equal("X10", Items<XAwardItem>("XUIPanelReceiveAward/uIListView").Single().uITextAward.text);
            Assert.Equal("已领取", tasks[3].transform.Find("buttonAward/textButtonAward").GetComponent<Text>().text);
            Assert.Equal(30, Guest().money_one);
        }

        [Fact]
        public void FourLeaderboardsListTheTopWithThePlayersOwnRowAndAPlacesRewardIsClaimedOnce()
        {
            XUserInfoData other = Guest("other");
            Upload(other, "星空", "1001,1004");
            OpenMain();
            Send("player_thumbs_up", me.id, 1001);
            Send("play_level_before", me.id, "1", 1001);
            Click("XUIPanelBackground/buttonRanking");
            const string list = "XUIPanelRanking/uIListView";
            List<XRankingItem> likes = Items<XRankingItem>(list);
            // The like board lists the liked author with 1 and then the player's own row with "-
            // -".
            Assert.Equal(new[] { other.username, me.username }, likes.Select(v => v.uITextUserName.text));
            Assert.Equal(new[] { "1", "- -" }, likes.Select(v => v.uITextLikeNumber.text));
            Assert.Equal("你还没有数据。快去挑战吧", likes[1].uIText.text);
            Click("XUIPanelRanking/uIToggleRoot/Toggle1");
            XRankingItem played = Items<XRankingItem>(list).Single();
            // On the play board, the player's start of 1001 counts as 1 level challenged.
            Assert.Equal(new[] { me.username, "1", "挑战关卡数" }, new[] { played.uITextUserName.text, played.uITextLikeNumber.text, played.uIText.text });
            Click("XUIPanelRanking/uIToggleRoot/Toggle3");
            Assert.Equal("你还没有数据。快去挑战吧", Items<XRankingItem>(list).Single().uIText.text);
            // A board with no entry for the player shows the prompt, and its award button is
            // disabled.
            Assert.False(Items<XRankingItem>(list).Single().buttonAward.interactable);

            // first on the challenge board: its reward claimed, once
            int crystals = Guest().money_one;
            Click("XUIPanelRanking/uIToggleRoot/Toggle1");
            // First place on the challenge board pays X100. After switching boards and back, the
            // button is disabled.
            Click(Items<XRankingItem>(list).Single(), "buttonAward");
            Assert.Equal("X100", Items<XAwardItem>("XUIPanelReceiveAward/uIListView").Single().uITextAward.text);
            Assert.Equal(crystals + 100, Guest().money_one);
            Click("XUIPanelReceiveAward/buttonClose");
            Click("XUIPanelRanking/uIToggleRoot/Toggle0");
            Click("XUIPanelRanking/uIToggleRoot/Toggle1");
            Assert.False(Items<XRankingItem>(list).Single().buttonAward.interactable);
        }
    
        [Fact]
        public void TheNewUserGuideLeadsIntoAdventureMode()
        {
            OpenMain(newUser: true);
            Assert.True(Shown<XUIPanelNoviceGuide>());
            Assert.Equal("造梦师你好，欢迎来到幻境制造。", Text("XUIPanelNoviceGuide/uITextNPC"));
            // Six clicks on the guide character bring up the player's closing line.
            for (int step = 1; step < 7; step++)
            {
                Click("XUIPanelNoviceGuide/buttonNPC");
            }
            Assert.Equal("我都等不及了！", Text("XUIPanelNoviceGuide/uITextPlayer"));
            Click("XUIPanelNoviceGuide/buttonPlayer");
            Assert.False(Shown<XUIPanelNoviceGuide>());
            Assert.True(Shown<XUIPanelAdventure>());
            // Finishing the guide clears the new-user flag and opens adventure mode.
            Assert.False(XMainScenes.Instance.isNewUser);
        }

        [Fact]
        public void AdventureModeListsTheChaptersOfficialLevelsAndPlaysOne()
        {
            OpenMain();
            Click("XUIPanelBackground/buttonAdventureMode");
            UIListView list = Find("XUIPanelAdventure/uIListView").GetComponent<UIListView>();
            // Seven rows; row 3 carries the chapter flag "二". Rows without an XUIAdventureItem are
            // dropped.
            Assert.Equal(7, list.GetLength());
            Assert.Equal("二", list.GetItem(3).transform.Find("UIText_Flag").GetComponent<Text>().text);
            List<XUIAdventureItem> levels = Items<XUIAdventureItem>("XUIPanelAdventure/uIListView").Where(v => v != null).ToList();
            Assert.Equal(new[] { "初入梦境", "跳跃练习" }, levels.Take(2).Select(v => v.textLevelName.text));
            // Only the first level can be entered at the start.
            Assert.Equal(new[] { true, false }, levels.Take(2).Select(v => v.buttonEnterLevel.interactable));
            Click(levels[0], "buttonEnterLevel");
            Assert.Equal(GameStatus.Story, GameCenter.Instance.GameStatus);
            Assert.Equal(1, GameCenter.Instance.userLevelVo.levelId);
            Assert.Equal("初入梦境", GameCenter.Instance.mEditSceneInfo.GetMetaValue("set_LevelName"));
            Assert.Equal(1, XMainScenes.Instance.locationNumber);
            Assert.Equal(0, Send("play_level_after", me.id, 1, 0, 50, 0));
            XUserInfoData after = Guest();
            // Finishing official level 1 makes the official count 1 and crystals 20.
            Assert.Equal(new[] { 1, 20 }, new[] { after.officialNum, after.money_one });
        }
    }
}

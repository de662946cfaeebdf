/*
 * Drives the older main-menu screens through scripted UI commands after an account signs in, and
 * checks both what the screens show and what the server then records. Each test first sets up
 * server state with direct requests, such as registering accounts, uploading levels, likes,
 * comments and plays. It then launches the game from the Start scene and clicks, toggles and types
 * through windows by object path. Finally it asserts on list rows, tip texts, the active scene and
 * the game status. xUnit builds a new instance for each test, so the constructor runs before every
 * test and clears the static user state that would otherwise carry over between tests. Run and
 * ClickRow settle the engine after every action, so the next read sees the updated screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The older main-menu windows and panels ("Canvas_Main" and the windows it opens) after an account login,
    /// against the game-server stand-in in-process.</summary>
    public class OlderMenuTests : GameTest
    {
        /// <summary>
        /// Path prefix of the main canvas. Menu and panel paths in the tests are built by appending
        /// to it, so a rename of that canvas only needs changing here.
        /// </summary>
        private const string M = "Canvas_Main/";
        /// <summary>
        /// One host per test instance. Run sends its text commands through this host.
        /// </summary>
        private readonly Host host = new Host();

        public OlderMenuTests()
        {
            StartServer();
            // what a new process starts with: nobody signed in, no cached boards, no goods, the challenge file in this data folder
            const System.Reflection.BindingFlags statics = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
            // Resets every non-public static field of XUserInfoManager. For value-type fields,
            // Activator.CreateInstance gives the zeroed default, so an int becomes 0 and a bool
            // becomes false. Reference fields become null. The null target works because the
            // fields are static.
            foreach (System.Reflection.FieldInfo f in typeof(XUserInfoManager).GetFields(statics))
            {
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            }
            // UserInfoManager's own state is reset field by field. A fresh UserInfo stands for
            // nobody signed in, and a null cached board forces the next board to be fetched.
            UserInfoManager.userinfo = new UserInfo();
            UserInfoManager.currentCacheRankList = null;
            UserInfoManager.userHasItem.Clear();
            // Swaps the private static "fi" for a FileIO on this run's data folder. If that field
            // were renamed, GetField would return null and SetValue would throw, so every test
            // would fail in setup.
            typeof(UserInfoManager).GetField("fi", statics).SetValue(null, new Game.Basic.Tools.FileIO(AssetPath.filepath));
        }

        /// <summary>A new account, signed in on the server (regist).</summary>
        private static UserInfo Account(string name)
        {
            // Registers the account with the fixed password "secret1", which Launch types and
            // EarnGold logs in with. Changing the password here means changing it in those places
            // too. The device string is unique per name.
            var info = new UserInfo();
            // The reply bytes are deserialised into the empty UserInfo. This fills id and username
            // for later requests.
            HttpUtils.PacketBytes2Object(Send("regist", name, "secret1", "device-" + name).ToDataBytes(), info);
            return info;
        }

        /// <summary>The account earns 100 gold in the adventure and logs in again.</summary>
        private static UserInfo EarnGold(UserInfo player)
        {
            // The adventure levels are passed on the server first. The second login then returns
            // the updated account, and this method returns it as a new object. Callers must use
            // the returned value, as the challenge test does when it reassigns me.
            PassAdventureLevels(player.id);
            var info = new UserInfo();
            // The argument order of "login" is device, name, password, which differs from regist's
            // name, password, device.
            HttpUtils.PacketBytes2Object(Send("login", "device", player.username, "secret1").ToDataBytes(), info);
            return info;
        }

        /// <summary>The player's gold on the server.</summary>
        private static int Gold(UserInfo player)
        {
            var info = new XUserInfoData();
            // Reads gold from the server's synchronisation data rather than from the client's
            // cached userinfo. Asserts therefore check what the server has stored.
            HttpUtils.PacketBytes2Object(Send("login_synchronization", player.id).ToDataBytes(), info);
            return info.money_one;
        }

        /// <summary>A level file as the editor saves it, with its thumbnail and its capture.</summary>
        private static byte[] LevelFile(string name, string jackpot = "0")
        {
            // Wraps a single EditSceneInfo in MessageData and serialises it. This gives the same
            // bytes that Upload puts into mapbytes.
            var data = new MessageData();
            data.AddObject(Level(name, jackpot));
            return data.ToDataBytes();
        }

        private static EditSceneInfo Level(string name, string jackpot)
        {
            // a birth point and, a cell on, the end point
            var items = new List<SceneItemInfo> { new SceneItemInfo { id = "1024", pos = new Position2(1, 0), metas = new List<MetaValue>() }, new SceneItemInfo { id = "1025", pos = new Position2(2, 0), metas = new List<MetaValue>() } };
            // The mesh is a single cell at (0,0), while the two items sit at x=1 and x=2.
            // PlayToTheEnd holds right to cover that one-cell gap.
            var level = new EditSceneInfo { meshInfo = new List<Position2> { new Position2(0, 0) }, SceneInfo = items };
            // The capture is a 150×100 PNG stored as a base64 meta value. The thumbnail added
            // below is 75×50, so a preview width of 75 shows the thumbnail was used rather than
            // the capture.
            string capture = Convert.ToBase64String(new Texture2D(150, 100, TextureFormat.RGB24, false).EncodeToPNG());
            // The jackpot string goes into the set_jiangchi meta. The drafts test gives this as
            // "3", "1" or "0" and observes different upload results.
            level.setInfo = new List<MetaValue> { new MetaValue("set_LevelName", name), new MetaValue("set_jiangchi", jackpot), new MetaValue("capture", capture) };
            level.AddExtraSceneData(new ExtraSceneData(1, new Texture2D(75, 50, TextureFormat.RGB24, false).EncodeToPNG()));
            return level;
        }

        /// <summary>The player uploads a level as the older upload does; returns the level's id.</summary>
        private static int Upload(UserInfo player, string name, int jackpot = 0)
        {
            // The server must answer with the string "0". LUUID reuses the name, so each test
            // gives its levels distinct names. The file's jackpot meta is always "0", while the
            // request's jackpot field carries the int argument.
            Assert.Equal("0", Send("upload_level", new UpLoadLevle { LName = name, LUUID = name, uid = player.id, UserName = player.username, jackpot = jackpot, mapbytes = LevelFile(name).ToList() }).GetString());
            var levels = new List<XUserLevelVo>();
            // Fetches the player's uploaded list and takes its last entry as the level just
            // uploaded. This relies on that list putting the newest upload at the end.
            Send("player_uploadchallenge_levellist", player.id).Pakcet2Object(levels);
            return levels.Last().levelId;
        }

        /// <summary>The account signs in on the login screen (its name and password; none: the game signs in again by itself
        /// from the saved id) and the game goes on to "Main".</summary>
        private UserInfo Launch(UserInfo me)
        {
            // The scene table is registered before loading Start. Three ticks then give the login
            // canvas time to appear before its inputs are typed into.
            SceneTable.Register();
            SceneManager.LoadScene("Start");
            Engine.Tick(3);
            string login = "Canvas_UserLogin/UIPanel_UserRegistration/panel_login/";
            // With a null account nothing is typed. The settings test passes null after a reset to
            // check the saved sign-in.
            if (me != null)
            {
                Run("type " + login + "input_loginUsername " + me.username);
                Run("type " + login + "input_loginPassword secret1");
                Run("click " + login + "btn_login");
            }
            // Waits for the Main scene and settles. It then returns the static userinfo that the
            // login filled, which the tests use for the signed-in id.
            TickUntil(() => SceneManager.GetActiveScene().name == "Main");
            Settle();
            return UserInfoManager.userinfo;
        }

        private string Run(string command)
        {
            string output = host.Run(command);
            // A command counts as failed when the output contains any of the three phrases. The
            // whole current screen is appended to the message, so the failing path can be located
            // from the test output alone.
            Assert.True(!output.Contains("no active object") && !output.Contains("is not on screen") && !output.Contains("takes a click"), command + ": " + output + "\n" + string.Join("\n", Screen()));
            Settle();
            return output;
        }

        /// <summary>Clicks a part of a list's row, as the host's click does.</summary>
        private static void ClickRow(string list, int row, string part)
        {
            // Finds the row by index in the UIListView. The part name "." means the row object
            // itself; any other name is looked up as a direct child with Find, and a wrong name
            // there gives a null reference.
            Transform item = Host.FindPath(list).GetComponent<UIListView>().GetItem(row).transform;
            Assert.True(UiCommands.Click(part == "." ? item.gameObject : item.Find(part).gameObject));
            // This bypasses Run, so it ticks three frames and settles itself to match what Run
            // leaves behind.
            Engine.Tick(3);
            Settle();
        }

        /// <summary>Plays the level started (its end a cell right of its birth point) to its end; the time the finish shows.</summary>
        private string PlayToTheEnd()
        {
            // The control canvas only exists once the level has loaded in the edit scene. After
            // the fixed two-second wait, right is held for one second, which carries the player
            // the one cell from birth to end.
            TickUntil(() => Host.FindPath("Canvas_Control/btn_right") != null);
            Engine.Wait(2f);
            Run("press Canvas_Control/btn_right");
            Engine.Wait(1f);
            Run("lift Canvas_Control/btn_right");
            // Waits until the finish panel has filled in its time text. For example, the
            // all-levels test reads "00:03".
            TickUntil(() => Host.FindPath("Canvas_LevelFinish/panel_finish/textTime").GetComponent<Text>().text != "");
            Settle();
            return Shown("Canvas_LevelFinish/panel_finish/textTime");
        }

        private static string Shown(string path)
        {
            return Host.FindPath(path).GetComponent<Text>().text;
        }

        /// <summary>The rows of a list, each as the texts it shows.</summary>
        private static string Rows(string list)
        {
            // Each row becomes its non-empty Text values joined with spaces, and rows are joined
            // with ";". A row whose texts are "bob", "获赞数", "1" gives "bob 获赞数 1". Because empty
            // texts are dropped, a blank label leaves no double space.
            return string.Join(";", Host.FindPath(list).GetComponent<UIListView>().Tolist().Select(r => string.Join(" ", r.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t != ""))));
        }

        private static List<string> Screen()
        {
            // The host's text view of what is on screen. Asserts compare whole lines, including
            // their leading spaces.
            return Host.ScreenLines();
        }

        [Fact]
        public void AllLevelsByTabAndPageAndPlayOne()
        {
            UserInfo bob = Account("bob");
            for (int i = 1; i <= 9; i++)
            {
                // Nine uploads by someone else, one more than the eight rows the list shows per
                // page.
                Upload(bob, "bob" + i);
            }
            Launch(Account("alice"));
            Run("click " + M + "menu/btn_alllevels");
            var list = Host.FindPath("Canvas_AllLevel/list").GetComponent<UIListView>();
            // On opening, the list stays empty until a tab is toggled.
            Assert.Equal(0, list.GetLength());
            Run("toggle Canvas_AllLevel/tabs/tab1");
            // The tab1 list shows the newest first and stops at eight, leaving bob1 for page two.
            Assert.Equal("bob9,bob8,bob7,bob6,bob5,bob4,bob3,bob2", string.Join(",", list.Tolist().Select(r => r.GetComponent<UIMineUploadItem>().text_name.text)));

            // opened again, the page buttons still go one page at a time
            Run("click Canvas_AllLevel/btn_close");
            Run("click " + M + "menu/btn_alllevels");
            // Toggling tab0 and then tab1 again must still leave paging at one page per click. The
            // next click lands on the page holding only bob1.
            Run("toggle Canvas_AllLevel/tabs/tab0");
            Run("toggle Canvas_AllLevel/tabs/tab1");
            Run("click Canvas_AllLevel/btn_next");
            Assert.Equal("bob1 bob 开始 编辑 删除", Rows("Canvas_AllLevel/list"));
            Run("click Canvas_AllLevel/btn_next");
            // A second click on next has no more data and shows a tip. The tip is dismissed before
            // going back to the first page, whose row 0 is bob9.
            Assert.Equal("没有下一页数据", UITipsWindow.Instance.textContent.text);
            Run("click Canvas_Tip/dialog/btn_ok");
            Run("click Canvas_AllLevel/btn_front");

            ClickRow("Canvas_AllLevel/list", 0, "btn_start");
            Engine.Wait(1f);
            Assert.Equal("EditScene", SceneManager.GetActiveScene().name);
            Assert.Equal(GameStatus.Gaming, GameCenter.Instance.GameStatus);
            Assert.Equal("bob9", GameCenter.Instance.mEditSceneInfo.GetMetaValue("set_LevelName"));

            // played to its end: the time shown, the pass recorded
            Assert.Equal("00:03", PlayToTheEnd());
            // After the finish, the waiting-for-results line must be gone, meaning the result
            // request completed.
            Assert.DoesNotContain(Screen(), l => l.Contains("正在计算结果中"));
            var levels = new List<XUserLevelVo>();
            // Reads the level list from the server as the signed-in player. isPassed of 1 shows
            // that playing to the end recorded a pass.
            Send("get_allevel", UserInfoManager.userinfo.id, 1, 1).Pakcet2Object(levels);
            Assert.Equal(1, levels.Find(l => l.levelName == "bob9").isPassed);
        }

        [Fact]
        public void AllLevelsEditOneDeleteOneAndSetAJackpot()
        {
            UserInfo me = Account("alice");
            Upload(me, "first");
            Upload(me, "second");
            Launch(me);
            Run("click " + M + "menu/btn_alllevels");
            string list = "Canvas_AllLevel/list";
            // The player's own two levels, newest first, each with start, edit and delete.
            Assert.Equal("second alice 开始 编辑 删除;first alice 开始 编辑 删除", Rows(list));
            // Deleting asks for confirmation first. After it, only "first" remains.
            ClickRow(list, 0, "btn_remove");
            Run("click Canvas_Tip/dialog/btn_ok");
            Assert.Equal("first alice 开始 编辑 删除", Rows("Canvas_AllLevel/list"));

            // on the all-levels tab, editing sets the jackpot of the player's own level
            Run("toggle Canvas_AllLevel/tabs/tab1");
            // On tab1, the same edit button opens a dialog asking for a jackpot amount instead of
            // opening the editor. 500 is typed and confirmed.
            ClickRow(list, 0, "btn_edit");
            Run("type Canvas_Tip/dialog/input 500");
            Run("click Canvas_Tip/dialog/btn_ok");

            Run("toggle Canvas_AllLevel/tabs/tab0");
            // On tab0, edit opens the level in the editor with EditNet status. The 500 set just
            // now shows up in the net level's levelMoneyoneNum.
            ClickRow(list, 0, "btn_edit");
            Engine.Wait(1f);
            Assert.Equal("EditScene", SceneManager.GetActiveScene().name);
            Assert.Equal(GameStatus.EditNet, GameCenter.Instance.GameStatus);
            Assert.Equal("first", GameCenter.Instance.currentNetlevelItem.levelName);
            Assert.Equal(500, GameCenter.Instance.currentNetlevelItem.levelMoneyoneNum);
            Assert.Equal("first", GameCenter.Instance.mEditSceneInfo.GetMetaValue("set_LevelName"));

            // saved back to the server with its capture: the uploaded tab shows it
            Run("click Canvas_EditMain/typeBar/btn_save");
            // Save asks for confirmation, then shows a success tip that also has to be dismissed
            // before going back.
            Run("click Canvas_Tip/dialog/btn_ok");
            Assert.Equal("保存成功！", UITipsWindow.Instance.textContent.text);
            Run("click Canvas_Tip/dialog/btn_ok");
            Run("click Canvas_EditMain/btn_back");
            TickUntil(() => SceneManager.GetActiveScene().name == "Main");
            Settle();
            Run("click " + M + "menu/btn_mylevels");
            Run("toggle " + M + "UIPanelEdit/levels/tabs/tab1");
            Assert.Equal("first 领取 试玩 详情", Rows(M + "UIPanelEdit/levels/list"));
            // A width of 75 is the thumbnail size built in Level, as opposed to 150 for the
            // capture.
            Assert.Equal(75, ((Texture2D)Host.FindPath(M + "UIPanelEdit/levels/list").GetComponent<UIListView>().GetItem(0).GetComponent<UIUpLoadItem>().previewimage.texture).width);
        }

        [Fact]
        public void MyDraftsUploadForGoldDeleteAndEdit()
        {
            Launch(EarnGold(Account("alice")));
            // Three local drafts, d1 to d3, with jackpot metas "3", "1" and "0". The list shows
            // "dear" first.
            ChartManager.Instance.SaveScene("d1", Level("dear", "3"), true);
            ChartManager.Instance.SaveScene("d2", Level("fair", "1"), true);
            ChartManager.Instance.SaveScene("d3", Level("gone", "0"), true);
            Run("click " + M + "menu/btn_mylevels");
            string list = M + "UIPanelEdit/levels/list";
            Assert.StartsWith("dear ", Rows(list));
            Assert.Equal(3, Host.FindPath(list).GetComponent<UIListView>().GetLength());

            ClickRow(list, 0, "btn_upload");
            // Uploading "dear" is priced at 1000 gold. EarnGold does not give enough, so
            // confirming leads to the not-enough-gold tip.
            Assert.Equal("花费1000金币上传关卡?", UITipsWindow.Instance.textContent.text);
            Run("click Canvas_Tip/dialog/btn_ok");
            Assert.Equal("金币不足！", UITipsWindow.Instance.textContent.text);
            Run("click Canvas_Tip/dialog/btn_ok");

            // "fair" uploads after confirmation. The server then records it with levelMoneyoneNum
            // 100.
            ClickRow(list, 1, "btn_upload");
            Run("click Canvas_Tip/dialog/btn_ok");
            Assert.Equal("关卡上传成功", UITipsWindow.Instance.textContent.text);
            Run("click Canvas_Tip/dialog/btn_ok");
            var uploaded = new List<XUserLevelVo>();
            Send("player_uploadchallenge_levellist", UserInfoManager.userinfo.id).Pakcet2Object(uploaded);
            Assert.Equal("fair 100", string.Join(",", uploaded.Select(l => l.levelName + " " + l.levelMoneyoneNum)));

            // The upload took "fair" off the local drafts, so row 1 is now "gone". Deleting it
            // leaves d1 as the only saved map and a one-row list.
            ClickRow(list, 1, "btn_remove");
            Run("click Canvas_Tip/dialog/btn_ok");
            Assert.Equal("d1", string.Join(",", ChartManager.Instance.ReadMapList().Select(m => m.mapID)));
            Assert.StartsWith("dear ", Rows(list));
            Assert.Equal(1, Host.FindPath(list).GetComponent<UIListView>().GetLength());
            Run("toggle " + M + "UIPanelEdit/levels/tabs/tab1");
            Assert.Equal("fair 领取 试玩 详情", Rows(list));
            Run("toggle " + M + "UIPanelEdit/levels/tabs/tab0");

            // Editing a local draft opens the editor in Edit status, with selectEditMap set to
            // that draft's id.
            ClickRow(list, 0, "btn_edit");
            Engine.Wait(1f);
            Assert.Equal("EditScene", SceneManager.GetActiveScene().name);
            Assert.Equal(GameStatus.Edit, GameCenter.Instance.GameStatus);
            Assert.Equal("d1", ChartManager.selectEditMap);
        }

        [Fact]
        public void AnUploadedLevelsDetailsAndItsJackpotClaimed()
        {
            UserInfo me = EarnGold(Account("alice")), bob = EarnGold(Account("bob"));
            int level = Upload(me, "mine", 100);
            // Bob's challenge of the level returns 0. Together with his like and comment, this
            // supplies the details panel's figures.
            Assert.Equal(0, Send("before_challengeAccounts_level", bob.id, level).GetInt());
            Send("player_thumbs_up", bob.id, level);
            Send("user_challenge_comment", bob.id, level, 2, 0, "好关卡");
            Launch(me);
            Run("click " + M + "menu/btn_mylevels");
            Run("toggle " + M + "UIPanelEdit/levels/tabs/tab1");
            string list = M + "UIPanelEdit/levels/list";
            Assert.Equal("mine 领取 试玩 详情", Rows(list));
            ClickRow(list, 0, "btn_detail");
            string c = M + "UIPanelCommnet/Content/";
            // Reads title, likes, dislikes, jackpot, play count and pass percentage in that order.
            // One play by bob that passed gives "1次 100%".
            Assert.Equal("mine 1 0 100 1次 100%", string.Join(" ", new[] { "title", "up", "down", "jackpot", "plays", "percent" }.Select(t => Shown(c + t))));
            Assert.Equal("bob 好关卡", Rows(c + "list"));
            Assert.Equal("100", Shown(c + "reward/Text"));
            // Claiming the jackpot shows a success tip and marks it claimed. The server gold then
            // reads 100.
            Run("click " + c + "btn_reward");
            Assert.Equal("领取成功！", UITipsWindow.Instance.textContent.text);
            Assert.Equal("已领取", Shown(c + "tips"));
            Assert.Equal(100, Gold(me));
        }

        [Fact]
        public void RankBoardsSearchAndPlayALevelFromThem()
        {
            UserInfo bob = Account("bob"), carol = Account("carol"), me = Account("alice");
            // Bob has two levels, one liked by alice; carol has one unliked level. The boards
            // below rank them by these figures.
            int hit = Upload(bob, "hit");
            Upload(bob, "miss");
            Upload(carol, "solo");
            Send("player_thumbs_up", me.id, hit);
            Launch(me);
            // opened first while nothing answers at the server's address: the boards are fetched when it opens again
            ServerDown(() =>
            {
                Run("click " + M + "menu/btn_rank");
                Assert.StartsWith("请求错误", UITipsWindow.Instance.textContent.text);
                Run("click Canvas_Tip/dialog/btn_ok");
                Run("click Canvas_Rank/btn_close");
            });
            Run("click " + M + "menu/btn_rank");
            string list = "Canvas_Rank/list";
            Assert.Equal("bob 获赞数 1;carol 获赞数 0", Rows(list));
            // The week board switched to level counts: bob 2, carol 1.
            Run("toggle Canvas_Rank/week/level");
            Assert.Equal("bob 关卡数 2;carol 关卡数 1", Rows(list));
            Run("toggle Canvas_Rank/tops/history");
            Assert.Equal("bob 获赞数 1;carol 获赞数 0", Rows(list));
            // The history level board lists one row per level with its likes and dislikes.
            Run("toggle Canvas_Rank/history/level");
            Assert.Equal("bob 关卡名 hit 点赞 1 差评 0;bob 关卡名 miss 点赞 0 差评 0;carol 关卡名 solo 点赞 0 差评 0", Rows(list));
            // Searching "car" leaves only carol's row.
            Run("type Canvas_Rank/search car");
            Run("click Canvas_Rank/btn_search");
            Assert.Equal("carol 关卡名 solo 点赞 0 差评 0", Rows(list));

            // Clicking the row itself opens that player's levels. Starting one from there opens it
            // in Test status.
            ClickRow(list, 0, ".");
            Assert.Equal("solo 0 0 开始", Rows("Canvas_Rank/Panel_playerLevels/levels"));
            ClickRow("Canvas_Rank/Panel_playerLevels/levels", 0, "Button_Play");
            Engine.Wait(1f);
            Assert.Equal("EditScene", SceneManager.GetActiveScene().name);
            Assert.Equal(GameStatus.Test, GameCenter.Instance.GameStatus);
            Assert.Equal("solo", GameCenter.Instance.testGameRank.gameName);
            Assert.Equal("solo", GameCenter.Instance.mEditSceneInfo.GetMetaValue("set_LevelName"));
        }

        [Fact]
        public void AdvancedRankingsByTabEvenWhenSwitchedBeforeTheAnswer()
        {
            UserInfo me = Account("alice"), bob = Account("bob"), carol = EarnGold(Account("carol"));
            Upload(bob, "b1");
            Upload(bob, "b2");
            Send("before_challengeAccounts_level", me.id, Upload(carol, "c1"));
            Launch(me);
            string p = M + "UIPanelRanking/";
            Run("click " + M + "menu/btn_ranking");
            // The gold board is ordered by gold. Carol's 100 from EarnGold puts her above the two
            // accounts with 0.
            Assert.Equal("carol 拥有的金币数：100;alice 拥有的金币数：0;bob 拥有的金币数：0", Rows(p + "list"));

            // the levels-made tab, the plays tab and the levels-made tab again, each before the answer to the last came: the
            // server is held up meanwhile by a request whose body is still on its way
            using (var held = new System.Net.Sockets.TcpClient("127.0.0.1", new Uri(PlayerPrefs.GetString(HttpUrls.ServerSetting)).Port))
            {
                // The request headers announce one body byte but send none. The 200 ms sleep gives
                // the server time to read them before the toggles.
                held.GetStream().Write(System.Text.Encoding.ASCII.GetBytes("POST /held HTTP/1.1\r\nHost: 127.0.0.1\r\nContent-Length: 1\r\n\r\n"));
                System.Threading.Thread.Sleep(200);
                // UiCommands.Run is called directly because it returns null on success and skips
                // Settle. This means all three toggles happen before any answer can arrive.
                Assert.Null(UiCommands.Run("toggle", new[] { "toggle", p + "tabs/tab1" }));
                Assert.Null(UiCommands.Run("toggle", new[] { "toggle", p + "tabs/tab2" }));
                Assert.Null(UiCommands.Run("toggle", new[] { "toggle", p + "tabs/tab1" }));
                // Sending the awaited byte lets the server answer again. Settle then waits for
                // whatever replies are queued.
                held.GetStream().WriteByte(0);
                Settle();
            }
            // The list must show the levels-made board from the last toggle, tab1. A reply to the
            // earlier tab2 request arriving late must not replace it.
            Assert.Equal("bob 设计关卡个数：2;carol 设计关卡个数：1;alice 设计关卡个数：0", Rows(p + "list"));
        }

        [Fact]
        public void AchievementsListedAndOneClaimedToTheMailbox()
        {
            UserInfo me = Account("alice");
            Upload(me, "first");
            Launch(me);
            Run("click " + M + "menu/btn_achievement");
            string list = "Canvas_Achievement/list";
            // One upload completes the first achievement (1/1). The other two show progress 0.
            Assert.Equal("设计并保存第一个关卡(1/1) 100 领取;通关10个关卡(0/10) 200 5 领取;关卡累计获得100个赞(0/100) 20 领取", Rows(list));
            ClickRow(list, 0, "btn");
            Assert.Equal("领取成功，请检查邮箱信息", UITipsWindow.Instance.textContent.text);
            // The claimed achievement moves to the end with a claimed label. Its reward goes to
            // the mailbox as gold 100 rather than straight to the account.
            Assert.Equal("通关10个关卡(0/10) 200 5 领取;关卡累计获得100个赞(0/100) 20 领取;设计并保存第一个关卡(1/1) 100 已领取", Rows(list));
            Run("click Canvas_Achievement/btn_close");
            Run("click " + M + "menu/btn_achievement");
            // Closing and reopening keeps the same order, so the claimed state comes from the
            // server rather than from the open window.
            Assert.Equal("通关10个关卡(0/10) 200 5 领取;关卡累计获得100个赞(0/100) 20 领取;设计并保存第一个关卡(1/1) 100 已领取", Rows(list));
            var mails = new List<XLevelEmail>();
            Send("get_player_email", me.id).Pakcet2Object(mails);
            Assert.Contains(mails, m => m.emailTitle == "成就奖励" && m.goodsId == 1 && m.goodsNum == 100);
            // Asking for achievement 1's reward again now returns 0.
            Assert.Equal(0, Send("get_achevement_reward", me.id, 1).GetInt());
        }

        [Fact]
        public void StoreCollectionAndCharacterTiles()
        {
            Launch(Account("alice"));
            Run("click " + M + "menu/btn_collection");
            string c = M + "UIPanelCollection/";
            Assert.Equal("木箱 可以推动和搬起的箱子", Shown(c + "title") + " " + Shown(c + "desc"));
            // Row 2 of the collection is the end point. Its preview sprite item_1025 matches the
            // item id used for the end point in Level.
            ClickRow(c + "list", 2, ".");
            Assert.Equal("终点", Shown(c + "title"));
            Assert.Equal("item_1025", Host.FindPath(c + "preview").GetComponent<Image>().sprite.name);

            Run("click " + M + "menu/btn_character");
            Run("toggle Canvas_Character/tabs/tab1");
            Assert.Equal("Mr.Explorer 一个盗取了黑暗魔法师宝石的探险家", Shown("Canvas_Character/description/Text_Name") + " " + Shown("Canvas_Character/description/Text_Discrib"));

            // the store: its gold and diamond tiles, then the shop's goods
            Run("click Canvas_Character/btn_close");
            Run("click " + M + "menu/btn_store");
            // The store opens on its gold tile. Toggling tab1 removes that line and lists the shop
            // goods' prices.
            Assert.Contains("  gold: <金币>", Screen());
            Run("toggle Canvas_Store/tabs/tab1");
            Assert.DoesNotContain("  gold: <金币>", Screen());
            Assert.Equal("60;80;100;150;80;120;60", Rows("Canvas_Store/list"));
            Assert.Equal("ui-touxiangkuang-jin", Host.FindPath("Canvas_Store/list").GetComponent<UIListView>().GetItem(2).GetComponent<UIMainCollectItem>().itemimg.sprite.name);
            Run("toggle Canvas_Store/tabs/tab0");
            Assert.Contains("  diamond: <钻石>", Screen());
        }

        [Fact]
        public void TheMailListedOpenedClaimedAndDeleted()
        {
            // ten levels passed: the achievement's two rewards come as two mails
            UserInfo bob = Account("bob"), me = Account("alice");
            for (int i = 1; i <= 10; i++)
            {
                // Ten levels by bob, each reported as played by alice. This completes the
                // pass-ten-levels achievement.
                Send("play_level_after", me.id, Upload(bob, "bob" + i), 1, 30, 0);
            }
            // Requesting that achievement's reward returns 1. Per the comment above, it arrives as
            // two mails.
            Assert.Equal(1, Send("get_achevement_reward", me.id, 2).GetInt());
            int gold = Gold(me);
            Launch(me);
            Run("click " + M + "menu/btn_mail");
            // Both mails share a title and today's date. Because of this, the row texts cannot
            // tell them apart and the asserts go by position.
            string list = "Canvas_Email/list", mail = "成就奖励 " + DateTime.Now.ToString("yyyy-MM-dd"), c = "Canvas_Email/content/panel/";
            Assert.Equal(mail + ";" + mail, Rows(list));
            ClickRow(list, 0, ".");
            // Opening row 0 adds the read mark to that row only.
            Assert.Equal(mail + " 已读;" + mail, Rows(list));
            Assert.Equal("成就奖励 通关10个关卡 200", string.Join(" ", new[] { "title", "text", "rewards" }.Select(t => string.Join(" ", Host.FindPath(c + t).GetComponentsInChildren<Text>().Select(x => x.text)))));

            // Drawing shows the item popup with gold 200 and raises the server gold by 200 over
            // the value read before launch.
            Run("click " + c + "btn_draw");
            Engine.Wait(0.2f);
            Assert.Contains("  back: <获得物品>", Screen());
            Assert.Equal("ui_gold 200", UIGainItemWindow.Instance.img_item.sprite.name + " " + UIGainItemWindow.Instance.txt_itemnum.text);
            Assert.Equal(gold + 200, Gold(me));
            ClickRow(list, 0, ".");
            // Reopening the drawn mail shows its draw button turned off.
            Assert.Contains("  btn_draw: <领取> (off)", Screen());
            Run("click " + c + "btn_delete");
            Assert.Equal(mail, Rows(list));
            // After deletion one mail remains, and the content panel is hidden because no mail is
            // selected.
            Assert.False(Host.FindPath("Canvas_Email/content").transform.Find("panel").gameObject.activeSelf);
        }

        [Fact]
        public void ChallengeModeRefreshFilterSearchAndStartAfterTheFee()
        {
            UserInfo bob = EarnGold(Account("bob")), me = Account("alice");
            // "busy" has been challenged by alice. Bob's seventh upload carries a 100 jackpot.
            Send("before_challengeAccounts_level", me.id, Upload(bob, "busy"));
            for (int i = 1; i <= 7; i++)
            {
                Upload(bob, "bob" + i, i == 7 ? 100 : 0);
            }
            // Two plays reported by alice on levels 1 and 2. The recommend panel shows six levels.
            Send("play_level_after", me.id, 1, 0, 30, 0);
            Send("play_level_after", me.id, 2, 0, 30, 0);
            me = Launch(EarnGold(me));
            Run("click " + M + "Panel_Top/btn_challenge");
            string p = M + "UIPanelChallenge/";
            Func<string, string> items = panel => string.Join(",", Host.FindPath(p + panel).GetComponentsInChildren<UIChallengeItem>().Select(c => c.textLevelName.text));
            Assert.Equal("busy,bob7,bob6,bob5,bob4,bob3", items("recommend"));

            // my challenge set: fetched free the first time and kept in the local challenge file
            Run("toggle " + p + "sides/tab2");
            Assert.Equal("bob7,bob6,bob5,bob4,bob3,bob2", items("recommend"));
            Assert.Equal(6, UserInfoManager.LoadChallengeData().challengeLevels.Count);

            // a filtered, searched refresh costs 100 gold
            Run("click " + p + "btn_refine");
            Run("toggle " + p + "refine/filters/tab4");
            Run("type " + p + "refine/search bob2");
            Run("click " + p + "refine/btn_ok");
            Run("click " + p + "btn_refresh");
            Run("click Canvas_Tip/dialog/btn_ok");
            Assert.Equal("bob2", items("recommend"));
            Assert.Equal("bob2", UserInfoManager.LoadChallengeData().challengeLevels.Single().levelName);
            // me is the account returned by the relaunch, so me.gold is the gold at sign-in and
            // the refresh cost shows as exactly 100 less.
            Assert.Equal(me.gold - 100, Gold(me));

            Run("click " + p + "recommend/item0");
            // The detail card shows name, author, jackpot and fee in that order. Both of the last
            // two are 0 for bob2.
            Assert.Equal("bob2 bob 0 0", string.Join(" ", new[] { "name", "author", "jackpot", "fee" }.Select(t => Shown(p + "desc/card/" + t))));
            Run("click " + p + "desc/card/btn_start");
            Engine.Wait(1f);
            Assert.Equal("EditScene", SceneManager.GetActiveScene().name);
            Assert.Equal(GameStatus.Gaming, GameCenter.Instance.GameStatus);
            Assert.Equal("bob2", GameCenter.Instance.userLevelVo.levelName);
            Assert.Equal("bob2", GameCenter.Instance.mEditSceneInfo.GetMetaValue("set_LevelName"));
        }

        [Fact]
        public void AChallengeLevelPassedIsMarkedInTheChallengeSet()
        {
            UserInfo bob = Account("bob"), me = Account("alice");
            Upload(bob, "hop");
            Send("play_level_after", me.id, 1, 0, 30, 0);
            Send("play_level_after", me.id, 2, 0, 30, 0);
            Launch(me);
            string p = M + "UIPanelChallenge/";
            Run("click " + M + "Panel_Top/btn_challenge");
            Run("toggle " + p + "sides/tab2");
            Run("click " + p + "recommend/item0");
            Run("click " + p + "desc/card/btn_start");
            PlayToTheEnd();
            // Finishing a level started from the challenge set marks its entry in the local
            // challenge file as passed.
            Assert.Equal(1, UserInfoManager.LoadChallengeData().challengeLevels.Single().isPassed);

            Run("click Canvas_LevelFinish/panel_finish/buttonConfirm");
            TickUntil(() => SceneManager.GetActiveScene().name == "Main");
            Settle();
            Run("click " + M + "Panel_Top/btn_challenge");
            Run("toggle " + p + "sides/tab2");
            // After returning to Main and reopening the set, item0's screen line carries the
            // passed label.
            Assert.Contains(Screen(), l => l.StartsWith("    item0: <") && l.Contains("已通过"));
        }

        [Fact]
        public void SocialFeedFollowPostsCommentsCollectPublishAndStart()
        {
            UserInfo bob = Account("bob"), me = Account("alice");
            int level = Upload(bob, "bobLevel");
            Send("sendDynamics", bob.id, "今天做了新关卡");
            // Alice follows bob on the server before launch. Bob's players row therefore shows the
            // unfollow label.
            Send("subscripting_player", 0, me.id, bob.id);
            Launch(me);
            Run("click " + M + "menu/btn_subscribe");
            string p = M + "UIPanelMysubscribe/";
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            Assert.Equal("bob 不关注", Rows(p + "players"));
            // Two posts by bob: his text post and one for his uploaded level. Both show today's
            // date and zero counts.
            Assert.Equal("bob 今天做了新关卡 0 0 0 " + today + " 0 开始 评论(0) 收藏;bob bobLevel 0 0 0 " + today + " 0 开始 评论(0) 收藏", Rows(p + "posts"));
            ClickRow(p + "players", 0, ".");
            Assert.Equal("bob的动态", Shown(p + "title"));

            // Commenting on the level post opens a comment panel. The sent reply appears first
            // under alice's name, and the server's count for that level becomes 1.
            ClickRow(p + "posts", 1, "buttoncomment");
            Run("type " + M + "UIPanelLevelComment/input 不错的关卡");
            Run("click " + M + "UIPanelLevelComment/btn_send");
            Assert.StartsWith("alice ", Rows(M + "UIPanelLevelComment/replies"));
            Assert.Equal(1, Send("user_level_dynamics_text", level).GetInt());
            // Collecting turns that post's button text into the collected label. The server then
            // counts one collected level for alice.
            ClickRow(p + "posts", 1, "buttoncollection");
            Assert.Equal("已收藏", Host.FindPath(p + "posts").GetComponent<UIListView>().GetItem(1).transform.Find("buttoncollection").GetComponent<Text>().text);
            Assert.Equal(1, Send("get_collect_level", me.id).GetInt());

            Run("click " + p + "btn_write");
            // A text containing a banned word is refused with a tip. Only the second text is
            // accepted, so the server holds one post by alice.
            Run("type " + p + "publish/input 你这个傻逼关卡");
            Run("click " + p + "publish/btn_publish");
            Assert.Equal("内容不合法！", UITipsWindow.Instance.textContent.text);
            Run("type " + p + "publish/input 欢迎来玩我的关卡");
            Run("click " + p + "publish/btn_publish");
            Assert.Equal("提交成功！", UITipsWindow.Instance.textContent.text);
            Assert.Equal(1, Send("user_level_dynamics", 0, 1, me.id).GetInt());

            // The players row button unfollows bob. Its label flips, and the server's follow count
            // for alice drops to 0.
            ClickRow(p + "players", 0, "button");
            Assert.Equal("bob 关注", Rows(p + "players"));
            Assert.Equal(0, Send("get_subscripting_player", me.id).GetInt());

            ClickRow(p + "posts", 1, "buttonstart");
            Engine.Wait(1f);
            Assert.Equal(GameStatus.Gaming, GameCenter.Instance.GameStatus);
            Assert.Equal(level, GameCenter.Instance.userLevelVo.levelId);
            Assert.Equal("bobLevel", GameCenter.Instance.mEditSceneInfo.GetMetaValue("set_LevelName"));
        }

        [Fact]
        public void PlayerProfilesOwnAndAnotherWithFollowAndStart()
        {
            UserInfo bob = Account("bob"), me = Account("alice");
            int bobs = Upload(bob, "bobLevel");
            Upload(me, "myLevel");
            Send("collect_level", 0, me.id, bobs);
            Launch(me);
            string p = M + "UIPanelSelfInfomation/";
            Run("click " + M + "Panel_Top/btn_avatar");
            // Own profile reads name, fans, follows and designs. The follow button is hidden on
            // one's own profile.
            Assert.Equal("alice 0 0 1", string.Join(" ", new[] { "name", "fans", "follows", "designs" }.Select(t => Shown(p + t))));
            Assert.False(Host.FindPath(M + "UIPanelSelfInfomation").transform.Find("btn_follow").gameObject.activeSelf);
            Assert.StartsWith("alice myLevel ", Rows(p + "levels"));
            // The collection button switches the list to bob's collected level, and the levels
            // button switches it back.
            Run("click " + p + "btn_collection");
            Assert.StartsWith("bob bobLevel ", Rows(p + "levels"));
            Run("click " + p + "btn_levels");
            Assert.StartsWith("alice myLevel ", Rows(p + "levels"));
            Run("click " + p + "btn_close");

            // another player's profile, from the author's avatar in the challenge mode
            HWindowManager.Instance.GetWindow("Canvas_Main").OpenPanel("UIPanelChallenge");
            Settle();
            Run("click " + M + "UIPanelChallenge/recommend/item1/avatar");
            Assert.Equal("bob 0 1 关注", string.Join(" ", new[] { "name", "fans", "designs", "btn_follow" }.Select(t => Shown(p + t))));
            // Following flips the button label, and the server now counts one follow for alice.
            Run("click " + p + "btn_follow");
            Assert.Equal("不关注", Shown(p + "btn_follow"));
            Assert.Equal(1, Send("get_subscripting_player", me.id).GetInt());
            ClickRow(p + "levels", 0, "buttonstart");
            Engine.Wait(1f);
            Assert.Equal(GameStatus.Gaming, GameCenter.Instance.GameStatus);
            Assert.Equal("bobLevel", GameCenter.Instance.userLevelVo.levelName);
        }

        [Fact]
        public void ChangeNicknameAndAvatarRefusingABannedWord()
        {
            UserInfo me = Launch(Account("alice"));
            string p = M + "UIPanelChangeInfo/";
            Run("click " + M + "menu/btn_changeinfo");
            Assert.Equal("alice", Host.FindPath(p + "name").GetComponent<InputField>().text);
            // A banned nickname is refused and leaves the account unchanged. The next submit
            // changes the name and picks avatar 3.
            Run("type " + p + "name 傻逼");
            Run("click " + p + "btn_submit");
            Assert.Equal("输入内容不合法", UITipsWindow.Instance.textContent.text);
            Run("type " + p + "name 爱丽丝");
            Run("toggle " + p + "avatars/avatar3");
            Run("click " + p + "btn_submit");
            Assert.Equal("修改成功！", UITipsWindow.Instance.textContent.text);
            // The client keeps the avatar in heard while the server data calls it head. Both must
            // read 3.
            Assert.Equal("爱丽丝 3", UserInfoManager.userinfo.username + " " + UserInfoManager.userinfo.heard);
            Assert.Equal("爱丽丝", Shown(M + "Panel_Top/name"));
            var info = new XUserInfoData();
            HttpUtils.PacketBytes2Object(Send("login_synchronization", me.id).ToDataBytes(), info);
            Assert.Equal("爱丽丝 3", info.username + " " + info.head);
        }

        [Fact]
        public void FeedbackSentAndReadBack()
        {
            UserInfo me = Launch(Account("alice"));
            string p = M + "UIPanelFeedback/";
            Run("click " + M + "menu/btn_feedback");
            Run("type " + p + "input 跳跃键有时没反应");
            Run("click " + p + "btn_send");
            // The sent feedback is listed with the sender's name, and it is still listed after the
            // window is closed and reopened.
            Assert.Contains("跳跃键有时没反应 alice", Rows(p + "list"));
            Run("click " + p + "btn_close");
            Run("click " + M + "menu/btn_feedback");
            Assert.Contains("跳跃键有时没反应 alice", Rows(p + "list"));
        }

        [Fact]
        public void AfterALevelItsCommentsReadAndOnePosted()
        {
            UserInfo bob = Account("bob"), carol = Account("carol");
            int level = Upload(bob, "bobLevel");
            Send("user_challenge_comment", carol.id, level, 2, 0, "太难了");
            Send("player_thumbs_up", carol.id, level);
            Launch(Account("alice"));
            var played = new List<XUserLevelVo>();
            Send("get_allevel", UserInfoManager.userinfo.id, 1, 1).Pakcet2Object(played);
            // Hands the game the first level from the server list so the finish comment panel has
            // a level to show. The panel shows carol's comment and her one like.
            GameCenter.Instance.PutPalyerLevel(played[0]);
            string p = M + "UIPanelFinishComment/Content/";
            Run("click " + M + "menu/btn_comment");
            Assert.Equal("carol 太难了", Rows(p + "list"));
            Assert.Equal("1 0", Shown(p + "btn_up") + " " + Shown(p + "btn_down"));
            Run("click " + p + "btn_comment");
            // An empty comment is refused with a tip. After a real one is sent, the input is
            // disabled.
            Assert.Equal("评论不能为空！", UITipsWindow.Instance.textContent.text);
            Run("type " + p + "input 还行");
            Run("click " + p + "btn_comment");
            Assert.False(Host.FindPath(p + "input").GetComponent<InputField>().interactable);
            Run("click " + M + "UIPanelFinishComment/btn_close");
            Run("click " + M + "menu/btn_comment");
            Assert.Equal("carol 太难了;alice 还行", Rows(p + "list"));
            // On reopening, both comments are listed and the panel says this player has already
            // commented.
            Assert.Equal("您已经评论过 评价本关", Shown(p + "comment") + " " + Shown(p + "rate"));
        }

        [Fact]
        public void TheHeroChoiceKeepsALockedHeroUntilOwned()
        {
            UserInfo me = Launch(EarnGold(Account("alice")));
            string p = M + "UIPanelRoleChoices/";
            Run("click " + M + "menu/btn_role");
            // The boy tab cannot be used before the hero is owned. Toggling it leaves the girl
            // shown and the Role setting at "0".
            Assert.False(Host.FindPath(p + "tabs/boy").GetComponent<HUIToggle>().interactable);
            Run("toggle " + p + "tabs/boy");
            Assert.True(Host.FindPath(p + "girl").activeSelf && !Host.FindPath(M + "UIPanelRoleChoices").transform.Find("boy").gameObject.activeSelf);
            Assert.Equal("0", ChartManager.Instance.GetSetingValue("Role"));

            // Buying goods 201 on the server returns 0. After reopening, the boy tab works and
            // Role becomes "1".
            Assert.Equal(0, Send("buy_goods", me.id, 201).GetInt());
            Run("click " + p + "btn_close");
            Run("click " + M + "menu/btn_role");
            Run("toggle " + p + "tabs/boy");
            Assert.True(Host.FindPath(p + "boy").activeSelf);
            Assert.StartsWith("一个盗取了黑暗魔法师宝石的探险家", Shown(p + "hero"));
            Assert.Equal("1", ChartManager.Instance.GetSetingValue("Role"));
        }

        [Fact]
        public void PcSettingsRebindResolutionFullScreenAndVolumeSaved()
        {
            UserInfo me = Launch(Account("alice"));
            string p = M + "UIPanelStandaloneSetting/";
            Run("click " + M + "menu/btn_pcsetting");
            Assert.Equal("A D I J", string.Join(" ", new[] { "left", "right", "bomb", "jump" }.Select(k => Shown(p + "keys/" + k))));
            Run("click " + p + "keys/left");
            // D is already bound to right, so pressing it for left leaves the key blank. K is then
            // taken and saved.
            Run("key D");
            Assert.Equal("", Shown(p + "keys/left"));
            Run("key K");
            Run("click " + p + "keys/btn_save");
            Assert.Equal("保存成功", UITipsWindow.Instance.textContent.text);

            Run("toggle " + p + "sides/tab1");
            Run("click " + p + "screen/current");
            // Resolution row 0 with windowed mode gives a 1280×720 window that is not full screen.
            ClickRow(p + "screen/resolutions/list", 0, ".");
            Run("toggle " + p + "screen/fullscreen/tab0");
            Run("click " + p + "screen/btn_apply");
            Assert.Equal("1280 720 False", UnityEngine.Screen.width + " " + UnityEngine.Screen.height + " " + UnityEngine.Screen.fullScreen);

            Run("toggle " + p + "sides/tab2");
            // A volume of 0.6 and sound off, where turning sound off clears
            // AudioManager.audioStauts.
            Run("type " + p + "audio/volume 0.6");
            Run("toggle " + p + "audio/sound/tab1");
            Assert.False(AudioManager.audioStauts);

            // read back after a restart
            Engine.Reset();
            // After the engine reset, a null account means no login is typed. The saved key,
            // resolution, volume, full-screen and audio settings must all read back.
            Launch(null);
            Run("click " + M + "menu/btn_pcsetting");
            Assert.Equal("K", Shown(p + "keys/left"));
            Run("toggle " + p + "sides/tab1");
            Assert.Equal("1280 x 720", Shown(p + "screen/current"));
            Run("toggle " + p + "sides/tab2");
            // The slider's value is compared to three decimal places because it is a float.
            Assert.Equal(0.6f, Host.FindPath(p + "audio/volume").GetComponent<Slider>().value, 3);
            Assert.Equal("False False", ChartManager.Instance.GetSetingValue("set_isFullScreen") + " " + ChartManager.Instance.GetSetingValue("audio_set"));
        }

        [Fact]
        public void TheBackKeyClosesWhatWasOpenedLastAPanelThenAWindow()
        {
            Launch(Account("alice"));
            Run("click " + M + "menu/btn_store");
            Run("click " + M + "Panel_Top/btn_setting");
            // The settings panel opened last lives on Canvas_newMain, while the store is its own
            // window.
            var settings = HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<UIPanelSetting>().BasePanel;
            var store = HWindowManager.Instance.GetWindow("Canvas_Store");
            Assert.Equal(PanelStatus.Show, settings.panelStatus);
            // The first Escape closes only the panel and leaves the store shown. The second closes
            // the store and leaves Canvas_Main displayed.
            Run("key Escape");
            Assert.Equal(PanelStatus.Close, settings.panelStatus);
            Assert.Equal(WindowStatus.Display, store.windowStatus);
            Run("key Escape");
            Assert.Equal(WindowStatus.Close, store.windowStatus);
            Assert.Equal(WindowStatus.Display, HWindowManager.Instance.GetWindow("Canvas_Main").windowStatus);
        }

        [Fact]
        public void TheItemObtainedPopupShowsEachItemInTurn()
        {
            Launch(Account("alice"));
            // Three rewards queued at once: gold 100, item 1013 and diamond 5. The popup shows
            // them one after another.
            UIGainItemWindow.Instance.AddShowItem(new List<EmailReward> { new EmailReward(1, 100), new EmailReward(1013, 1), new EmailReward(2, 5) });
            Engine.Wait(0.2f);
            Assert.Contains("  back: <获得物品>", Screen());
            Assert.Equal("ui_gold 100", UIGainItemWindow.Instance.img_item.sprite.name + " " + UIGainItemWindow.Instance.txt_itemnum.text);
            Engine.Wait(0.4f);
            Run("click " + M + "gain/back");
            // Item 1013 shows an empty count text, so the joined string ends in a single space.
            Assert.Equal("item_1013 ", UIGainItemWindow.Instance.img_item.sprite.name + " " + UIGainItemWindow.Instance.txt_itemnum.text);
            Engine.Wait(1f);
            Assert.Equal("ui_diamond 5", UIGainItemWindow.Instance.img_item.sprite.name + " " + UIGainItemWindow.Instance.txt_itemnum.text);
            Engine.Wait(1f);
            // After the last reward's time has passed, the popup's back button line is off the
            // screen.
            Assert.DoesNotContain("  back: <获得物品>", Screen());
        }
    }
}

/*
 * Drives the level editor scene the way a player would and checks what it shows and what it saves.
 * Each test calls Open, which loads "Start", signs in a fixed guest, sets the map and game status,
 * then loads "EditScene" and returns the live EditMesh. The test then sends taps, swipes, clicks
 * and typing through Do. Do fails on any refused command and, after the batch, on any exception.
 * Items, Sprite, Entry and Tip turn editor state into plain strings to compare. Console output is
 * captured into log for the whole test so printed lines can be counted. BuildAndSave makes one
 * level that two tests share.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The level editor in "EditScene", driven as the player drives it through the host: taps and swipes on the
    /// grid, clicks and typing on its windows.</summary>
    public class LevelEditorTests : GameTest
    {
        /// <summary>
        /// The trailing "#" is finished by Entry, which appends a 1-based position among the
        /// palette entries currently shown.
        /// </summary>
        private const string Palette = "Canvas_EditMain/Canvas_SceneItemBar/list/content/UISceneItem(Clone)#";
        /// <summary>
        /// Prefix for the buttons on the selection bar that appears once an item on the grid is
        /// selected; tests append the button's name.
        /// </summary>
        private const string Bar = "Canvas_SelectItemBar/buttons/";
        /// <summary>
        /// Prefix for the fields and toggles in the level settings panel opened by
        /// "typeBar/btn_set".
        /// </summary>
        private const string Settings = "Canvas_EditMain/levelSetBar/content/";
        private readonly Host host = new Host();
        /// <summary>
        /// Gets every console line written during the test; the run-deletion test counts "删除：1001"
        /// lines in it.
        /// </summary>
        private readonly StringWriter log = new StringWriter();
        /// <summary>
        /// Holds the console writer from before the redirect so Dispose can put it back.
        /// </summary>
        private readonly TextWriter consoleOut = System.Console.Out;

        public LevelEditorTests()
        {
            // The redirect is done in the constructor, so output from the very first step of a
            // test is already captured.
            System.Console.SetOut(log);
        }

        public override void Dispose()
        {
            // The console is restored before base.Dispose runs, so output from the base cleanup
            // goes to the real console and not into log.
            System.Console.SetOut(consoleOut);
            base.Dispose();
        }

        /// <summary>The game started as the host starts it, a guest named 玩家 signed in, then "EditScene" in a status.</summary>
        private EditMesh Open(GameStatus status = GameStatus.Edit, string map = "")
        {
            // These steps follow the host's own start-up: scenes registered, "Start" loaded and
            // ticked once, then the user and editor state are set before "EditScene" is loaded.
            SceneTable.Register();
            SceneManager.LoadScene("Start");
            Engine.Tick();
            // Set before "EditScene" loads. The first test expects the default level name "玩家的关卡",
            // which begins with this username.
            XUserInfoManager.XUserInfo = new XUserInfoData { id = 7, username = "玩家", head = "0" };
            // The editor reads this map id; the first test checks that EditMesh.MapUUID equals it.
            ChartManager.selectEditMap = map;
            GameCenter.Instance.GameStatus = status;
            SceneManager.LoadScene("EditScene");
            // Three frames run so the scene's start-up finishes before EditMesh.Instance is read.
            Engine.Tick(3);
            return EditMesh.Instance;
        }

        /// <summary>A host command, which must not fail; nothing may have thrown.</summary>
        private void Do(params string[] lines)
        {
            foreach (string line in lines)
            {
                // A reply fails the test if it starts with "no ", "usage", "bad command",
                // "unknown" or "nothing at", or if it contains "not on screen" or "does not take".
                // For example, "nothing at X" fails. A null reply counts as "" and passes.
                Assert.DoesNotMatch("^(no |usage|bad command|unknown|nothing at)|not on screen|does not take", host.Run(line) ?? "");
            }
            // Checked once after every line of the batch has run, so a throw during any of them
            // fails the call.
            NoExceptions();
        }

        /// <summary>The items on the grid as "ID@x,y", sorted, with the rotation when turned.</summary>
        private static string Items(EditMesh mesh)
        {
            // Example: card 1030 at (9,5) turned to z 270 gives "1030@9,5r270"; an unturned brick
            // at (2,0) gives "1001@2,0". Sorting is by string, so "1001@10,0" comes before
            // "1001@2,0". An empty grid gives "".
            return string.Join(" ", mesh.GetAllSceneItem().Select(i => i.ID + "@" + i.mScenePos.x + "," + i.mScenePos.y
                + (Mathf.Round(i.transform.eulerAngles.z) != 0 ? "r" + Mathf.Round(i.transform.eulerAngles.z) : "")).OrderBy(s => s));
        }

        /// <summary>The palette entry of an item, by its id among the entries shown.</summary>
        private static string Entry(string id)
        {
            // The content container's path is Palette cut at its last '/'. Only the UISceneItem
            // components now under it are listed, in child order.
            List<UISceneItem> shown = Host.FindPath(Palette.Substring(0, Palette.LastIndexOf('/'))).GetComponentsInChildren<UISceneItem>().ToList();
            // FindIndex is 0-based, so the first shown entry becomes "#1". An id that is not shown
            // gives -1 + 1, which is "#0".
            return Palette + (shown.FindIndex(e => e.sceneItemInfo.id == id) + 1);
        }

        private static string Tip()
        {
            // Returns "" unless the tip window is displayed, so comparing with a message also
            // checks that the window is showing.
            return UITipsWindow.Instance.windowStatus == WindowStatus.Display ? UITipsWindow.Instance.textContent.text : "";
        }

        private static string Sprite(EditMesh mesh, float x, float y)
        {
            // Reads the sprite name of the item in the cell; the tiling tests use its prefix to
            // see which piece a brick was given.
            return mesh.GetSceneItemOne(new Vector2(x, y)).GetComponent<SpriteRenderer>().sprite.name;
        }

        [Fact]
        public void ANewLevelOpensWithItsGridBorderWallsAndDefaultSettings()
        {
            EditMesh mesh = Open();
            // 180 cells is one screen of 18 by 10, which is cells (0,0) to (17,9) as the screen
            // line below shows. The borders lie one past it on the right and top, at (18,10).
            Assert.Equal(180, mesh.meshRoot.GetComponentsInChildren<MeshItem>().Length);
            Assert.True(mesh.FindMeshItem(new Vector2(17, 9)).status == MeshItemStatus.Free);
            Assert.Equal(new Vector2(-1, -3), mesh.borederMin);
            Assert.Equal(new Vector2(18, 10), mesh.borderMax);
            // The mesh root holds four sprite buttons when the level opens.
            Assert.Equal(4, mesh.meshRoot.GetComponentsInChildren<SpriteButton>().Length);
            // Default settings in the order EditMesh keeps them. The saved settings checked after
            // BuildAndSave come in a different order.
            Assert.Equal("set_Roles=[0,1,2] set_jiangchi=0 set_zhuti=0 set_LevelName=玩家的关卡 set_describe=关卡描述 set_levelDifficulty=0 set_levelType=0",
                string.Join(" ", mesh.m_setInfo.Select(v => v.tag + "=" + v.value)));
            Assert.Equal(ChartManager.selectEditMap, mesh.MapUUID);
            Assert.Contains("EditMesh: [grid] cells (0,0)-(17,9)", Host.ScreenLines());
            Assert.Contains("    UISceneItem(Clone): <砖块>", Host.ScreenLines());
        }

        [Fact]
        public void TheGridGrowsByASideButtonUpToThreeScreensAcross()
        {
            EditMesh mesh = Open();
            // Cell (18,5) is just right of the grid, where the grow button stands. Tapping it adds
            // a second screen: 360 = 36 × 10, and borderMax moves to (36,10).
            Do("tap 18 5");
            Assert.Equal(360, mesh.meshRoot.GetComponentsInChildren<MeshItem>().Length);
            Assert.Equal(new Vector2(36, 10), mesh.borderMax);
            // Growing the grid places no items.
            Assert.Null(mesh.GetAllSceneItem().FirstOrDefault());
            Assert.Contains("EditMesh: [grid] cells (0,0)-(35,9)", Host.ScreenLines());
            // The button has moved to x 36. A third screen gives 540 = 54 × 10 cells.
            Do("tap 36 5");
            Assert.Equal(540, mesh.meshRoot.GetComponentsInChildren<MeshItem>().Length);
            // three screens across: no button goes further right, nor left
            Assert.DoesNotContain(mesh.meshRoot.GetComponentsInChildren<SpriteButton>(), b => b.transform.position.x == 54 || b.transform.position.x == -1);
        }

        [Fact]
        public void AnItemPickedFromThePaletteIsPlacedByTappingACell()
        {
            EditMesh mesh = Open();
            // Tab tog2 fills the palette with the set that holds the cue card, 1030.
            Do("click Canvas_EditMain/typeBar/tabs/tog2");
            Assert.Contains("    UISceneItem(Clone): <提示牌>", Host.ScreenLines());
            // Entry runs when this argument array is built, after the tab switch above but before
            // any line of this batch. A batch cannot name an entry that one of its own lines
            // reveals.
            Do("click " + Entry("1030"), "tap 7 3");
            Assert.Equal("1030@7,3", Items(mesh));
            // A placed item marks its cell as Occupy; moving or deleting it sets the cell back to
            // Free.
            Assert.True(mesh.FindMeshItem(new Vector2(7, 3)).status == MeshItemStatus.Occupy);
            Assert.Contains("1030: [item 1030] (7,3) cuecard", Host.ScreenLines());
            // a part without an index is the first shown of that name, not an entry the other tab left hidden
            Do("click Canvas_EditMain/Canvas_SceneItemBar/list/content/UISceneItem(Clone)", "tap 9 3");
            // 1013 is the first entry shown on this tab.
            Assert.Equal("1013@9,3 1030@7,3", Items(mesh));
        }

        [Fact]
        public void BricksPaintedByASwipeAreTiledByTheirNeighbours()
        {
            EditMesh mesh = Open();
            // The swipe paints every cell from x 2 to 5 on row 0; the tap adds one brick with no
            // neighbour.
            Do("click " + Entry("1003"), "swipe 2 0 5 0", "tap 8 0");
            Assert.Equal("1003@2,0 1003@3,0 1003@4,0 1003@5,0 1003@8,0", Items(mesh));
            // Bricks in a row with neighbours get sprites starting "ui-h"; the lone brick at x 8
            // gets one starting "ui-cA".
            Assert.All(new[] { 2, 3, 4, 5 }, x => Assert.StartsWith("ui-h", Sprite(mesh, x, 0)));
            Assert.StartsWith("ui-cA", Sprite(mesh, 8, 0));
            // the plain brick: the top of a column shows its top, those below their side
            Do("click " + Entry("1001"), "swipe 10 0 10 2");
            // Column x 10 painted from y 0 to 2: only y 2, with nothing above it, shows
            // "brick_top".
            Assert.Equal(new[] { "brick_default", "brick_default", "brick_top" }, new[] { 0, 1, 2 }.Select(y => Sprite(mesh, 10, y)));
        }

        [Fact]
        public void AnItemIsPickedUpMovedRotatedAndDeleted()
        {
            EditMesh mesh = Open();
            Do("click Canvas_EditMain/typeBar/tabs/tog2");
            // The second click on the same entry lets go of it, so the swipe that follows drags
            // the placed card instead of painting new ones.
            Do("click " + Entry("1030"), "tap 7 3", "click " + Entry("1030"));
            // The card moves from (7,3) to (9,5) and its old cell becomes Free.
            Do("swipe 7 3 9 5");
            Assert.Equal("1030@9,5", Items(mesh));
            Assert.True(mesh.FindMeshItem(new Vector2(7, 3)).status == MeshItemStatus.Free);
            Assert.Contains("  Button_Rotate(Clone): <旋转>", Host.ScreenLines());
            // One press of Rotate leaves the card at z 270, shown as "r270".
            Do("click " + Bar + "Button_Rotate(Clone)");
            Assert.Equal("1030@9,5r270", Items(mesh));
            Do("click " + Bar + "Button_Rem(Clone)");
            Assert.Equal("", Items(mesh));
            Assert.True(mesh.FindMeshItem(new Vector2(9, 5)).status == MeshItemStatus.Free);
        }

        [Fact]
        public void AHorizontalOrAVerticalRunIsSelectedAndDeletedTogether()
        {
            EditMesh mesh = Open();
            // Builds two runs that share a brick: row 0 from x 2 to 5, and column x 3 from y 1 to
            // 3. The column sits on the row's brick at (3,0).
            Do("click " + Entry("1001"), "swipe 2 0 5 0", "swipe 3 1 3 3", "click " + Entry("1001"));
            Do("tap 4 0", "click " + Bar + "Button_Hor(Clone)");
            // Tapping (4,0) then Hor selects the whole row, x 2 to 5. Cells 0, 1 and 6 stay
            // unselected, which shows that the selection stops at the run's ends.
            Assert.Equal(new[] { 2, 3, 4, 5 }, Enumerable.Range(0, 7).Where(x => mesh.FindMeshItem(new Vector2(x, 0)).SelectStatus == SelectStatus.Select));
            Do("click " + Bar + "Button_Rem(Clone)");
            // Only the row goes. The column above (3,0) stays, because it was not selected.
            Assert.Equal("1001@3,1 1001@3,2 1001@3,3", Items(mesh));
            // Splitting on the message gives one more part than it has matches. Four deletions
            // print four lines: 5 parts - 1 = 4.
            Assert.Equal(4, log.ToString().Split("删除：1001").Length - 1); // each brick of the run deleted once
            // Tapping the middle of the column then Ver selects y 1 to 3, and removing them
            // empties the grid.
            Do("tap 3 2", "click " + Bar + "Button_Ver(Clone)", "click " + Bar + "Button_Rem(Clone)");
            Assert.Equal("", Items(mesh));
        }

        [Fact]
        public void AnItemOverItsLimitIsRefusedWithItsMessage()
        {
            EditMesh mesh = Open();
            // Item 1025 may be placed only once. The first tap places it at (15,0); the second is
            // refused with a tip and nothing is added.
            Do("click " + Entry("1025"), "tap 15 0", "tap 16 0");
            Assert.Equal("终点最多只能放置1个", Tip());
            Assert.Equal("1025@15,0", Items(mesh));
            // After the tip is closed, the entry is let go and then picked again. With one already
            // on the grid, the pick itself shows the same refusal.
            Do("click Canvas_Tip/dialog/btn_ok", "click " + Entry("1025"), "click " + Entry("1025"));
            Assert.Equal("终点最多只能放置1个", Tip());
        }

        [Fact]
        public void ParametersAreEditedInTheItemWindowAndABannedWordIsRefused()
        {
            EditMesh mesh = Open();
            Do("click Canvas_EditMain/typeBar/tabs/tog2");
            Do("click " + Entry("1030"), "tap 7 3", "click " + Entry("1030"));
            // Tapping the placed card selects it, and Edit opens the item window with the card's
            // input field titled "提示内容".
            Do("tap 7 3", "click " + Bar + "Button_Edit(Clone)");
            Assert.Contains("  title: 提示内容", Host.ScreenLines());
            // The banned text is refused with a tip, and the card keeps no metas.
            Do("type Canvas_EditItem/root/DynamicInput(Clone)/input 你是傻逼", "click Canvas_EditItem/root/Button_OK(Clone)/button");
            Assert.Equal("输入内容不合法", Tip());
            // Here items are looked up by an "x-y" key; elsewhere a Vector2 cell is used.
            SceneItemBase card = mesh.GetSceneItemOne("7-3");
            Assert.Empty(card.sceneItemInfos.metas);
            // After the tip is closed, the same window takes accepted text. It is stored as the
            // meta "input_cuecard", and the window closes.
            Do("click Canvas_Tip/dialog/btn_ok", "type Canvas_EditItem/root/DynamicInput(Clone)/input 向右走", "click Canvas_EditItem/root/Button_OK(Clone)/button");
            Assert.Equal("input_cuecard=向右走", string.Join(",", card.sceneItemInfos.metas.Select(v => v.tag + "=" + v.value)));
            Assert.Equal(WindowStatus.Close, HWindowManager.Instance.GetWindow("Canvas_EditItem").windowStatus);
            // a brick's type is a toggle: the hidden brick shows half seen in the editor
            Do("click Canvas_EditMain/typeBar/tabs/tog0");
            Do("click " + Entry("1001"), "tap 2 0", "click " + Entry("1001"));
            // Toggle #3 of the brick's type is chosen. Such a brick is drawn at alpha 0.5 in the
            // editor.
            Do("tap 2 0", "click " + Bar + "Button_Edit(Clone)", "click Canvas_EditItem/root/UIDynamicToggle(Clone)/root/DynamicToggle(Clone)#3", "click Canvas_EditItem/root/Button_OK(Clone)/button");
            Assert.Equal(0.5f, mesh.GetSceneItemOne("2-0").GetComponent<SpriteRenderer>().color.a);
        }

        /// <summary>A level built and set up in the editor: bricks, a turned cue card with its text, and its settings.</summary>
        private EditMesh BuildAndSave()
        {
            EditMesh mesh = Open();
            // Grows the grid to two screens, then paints bricks at x 2 to 4 on row 0 and lets go
            // of the brick entry.
            Do("tap 18 5", "click " + Entry("1001"), "swipe 2 0 4 0", "click " + Entry("1001"));
            Do("click Canvas_EditMain/typeBar/tabs/tog2");
            // The card goes at (20,3), on the second screen. After its entry is let go, a second
            // tap on the cell selects the card for the bar buttons.
            Do("click " + Entry("1030"), "tap 20 3", "click " + Entry("1030"), "tap 20 3");
            Do("click " + Bar + "Button_Rotate(Clone)", "click " + Bar + "Button_Edit(Clone)");
            Do("type Canvas_EditItem/root/DynamicInput(Clone)/input 向右走", "click Canvas_EditItem/root/Button_OK(Clone)/button");
            // Name and description are typed into the settings panel. Each tog index becomes that
            // setting's saved value: difficulty tog1 is saved as 1, leveltype tog2 as 2.
            Do("click Canvas_EditMain/typeBar/btn_set", "type " + Settings + "name 我的第一关", "type " + Settings + "describe 跳过砖块到终点");
            Do("click " + Settings + "difficulty/tog1", "click " + Settings + "leveltype/tog2", "click " + Settings + "jiangchi/tog1", "click " + Settings + "zhuti/tog1");
            // The half second lets the save that follows btn_ok finish before the tests read the
            // stored map list.
            Do("click " + Settings + "btn_ok", "wait 0.5");
            return mesh;
        }

        [Fact]
        public void TheLevelsSettingsAreSetAndTheLevelSavedLocally()
        {
            EditMesh mesh = BuildAndSave();
            Assert.Equal("关卡设置成功", Tip());
            // zhuti tog1 (saved as 1) makes "bg_desert" the active background.
            Assert.True(BackGroundEffect.instance.GetCurrentGround().name == "bg_desert" && BackGroundEffect.instance.GetCurrentGround().activeSelf);
            // Single makes sure exactly one level was stored locally.
            SceneMapList map = ChartManager.Instance.ReadMapList().Single();
            Assert.Equal(mesh.MapUUID + " 我的第一关", map.mapID + " " + map.mapName);
            EditSceneInfo saved = ChartManager.Instance.ReadScene(map.mapID);
            Assert.Equal("set_LevelName=我的第一关 set_describe=跳过砖块到终点 set_levelDifficulty=1 set_levelType=2 set_jiangchi=1 set_zhuti=1",
                string.Join(" ", saved.setInfo.Select(v => v.tag + "=" + v.value)));
            // One position per screen of grid: the two screens start at x 0 and x 18.
            Assert.Equal("0,0 18,0", string.Join(" ", saved.meshInfo.Select(p => p.x + "," + p.y)));
            // Extra data 1 holds bytes that decode as an image.
            Assert.True(new Texture2D(1, 1).LoadImage(saved.GetExtraSceneData(1).bytes.ToArray()));
        }

        [Fact]
        public void ALevelNameOutsideThreeToFifteenCharactersIsRefused()
        {
            Open();
            // "关卡" is two characters, under the three-character minimum.
            Do("click Canvas_EditMain/typeBar/btn_set", "type " + Settings + "name 关卡", "click " + Settings + "btn_ok");
            Assert.Equal("关卡名字长度必须为3~15个字符", Tip());
            // The settings bar stays open after the refusal, and even after the wait no level has
            // been saved.
            Assert.NotNull(Host.FindPath("Canvas_EditMain/levelSetBar"));
            Do("wait 0.5");
            Assert.Empty(ChartManager.Instance.ReadMapList());
        }

        [Fact]
        public void ASavedLevelReopensFromTheWorkshopListAsItWasLeft()
        {
            string before = Items(BuildAndSave());
            // The level as built, which must come back unchanged after the round trip through the
            // main menu.
            Assert.Equal("1001@2,0 1001@3,0 1001@4,0 1030@20,3r270", before);
            // The success tip is closed first, then the editor is left; 30 frames let "Main" load.
            Do("click Canvas_Tip/dialog/btn_ok", "click Canvas_EditMain/btn_back");
            Engine.Tick(30);
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            Do("click Canvas_newMain/XUIPanelBackground/buttonEditMode");
            Assert.Contains(Host.ScreenLines(), l => l.Contains("我的第一关"));
            // The workshop row shows the saved difficulty and type as text labels.
            Assert.Contains("    uITextLabelOne: 简单", Host.ScreenLines());
            Assert.Contains("    uITextLabelTwo: 冒险", Host.ScreenLines());
            Do("click Canvas_newMain/XUIPanelEdit/unLoadList/content/XUIEditItem(Clone)#1/buttonEdit");
            Engine.Tick(30);
            EditMesh mesh = EditMesh.Instance;
            Assert.Equal("EditScene", SceneManager.GetActiveScene().name);
            Assert.Equal(before, Items(mesh));
            // 540 / 3 * 2 = 360 cells: the two screens are restored, not reset to one.
            Assert.Equal(540 / 3 * 2, mesh.meshRoot.GetComponentsInChildren<MeshItem>().Length);
            Assert.Equal("input_cuecard=向右走", string.Join(",", mesh.GetSceneItemOne("20-3").sceneItemInfos.metas.Select(v => v.tag + "=" + v.value)));
            // Reopened bricks occupy their cells again, as placed ones do.
            Assert.True(mesh.FindMeshItem(new Vector2(3, 0)).status == MeshItemStatus.Occupy);
            Assert.Equal("bg_desert", BackGroundEffect.instance.GetCurrentGround().name);
            Do("click Canvas_EditMain/typeBar/btn_set");
            Assert.Contains("  tog1: [x] 小奖池", Host.ScreenLines());
            Assert.Contains("  tog1: [x] 简单", Host.ScreenLines());
            Assert.Contains("  tog2: [x] 冒险", Host.ScreenLines());
        }

        [Fact]
        public void ALevelOpenedFromTheServerIsSavedBackToIt()
        {
            StartServer();
            SceneTable.Register();
            SceneManager.LoadScene("Start");
            Engine.Tick();
            var me = new XUserInfoData();
            // Registers a guest for "device-1" and decodes the reply into the player record used
            // as uploader.
            HttpUtils.PacketBytes2Object(Send("register", 0, "device-1").ToDataBytes(), me);
            XUserInfoManager.XUserInfo = me;
            // One screen, a single brick at (2,0), and the three settings this level carries.
            var level = new EditSceneInfo { meshInfo = new List<Position2> { new Position2(0, 0) }, setInfo = new List<MetaValue> { new MetaValue("set_LevelName", "云端关卡"), new MetaValue("set_zhuti", "0"), new MetaValue("set_jiangchi", "0") },
                SceneInfo = new List<SceneItemInfo> { new SceneItemInfo { id = "1001", pos = new Position2(2, 0), metas = new List<MetaValue>() } } };
            var map = new MessageData();
            map.AddObject(level);
            // The level is serialized through a MessageData before upload, and its bytes go in
            // mapbytes.
            Send("upload_level", new XUploadMapData { uid = me.id, LUUID = "local-1", levelName = "云端关卡", description = "", levelLabel = "", mapbytes = map.ToDataBytes().ToList() });
            var mine = new List<XUserLevelVo>();
            // Lists this player's uploaded levels; mine[0] is the one just uploaded and carries
            // the URL to fetch it from.
            Send("get_design_level", me.id).Pakcet2Object(mine);

            // opened for editing as the list of the player's uploaded levels does (UIMineUploadItem)
            BerryNetObj.Instance.HttpGetBytes(mine[0].levelUrl, b => GameCenter.Instance.PutSceneInfo(b), e => Assert.Fail(e));
            // Settle lets the download's callback run, so GameCenter holds the scene before the
            // editor opens.
            Settle();
            // EditNet together with currentNetlevelItem opens the editor on the downloaded level
            // instead of a local one.
            GameCenter.Instance.GameStatus = GameStatus.EditNet;
            GameCenter.Instance.currentNetlevelItem = mine[0];
            SceneManager.LoadScene("EditScene");
            Engine.Tick(3);
            Assert.Equal("1001@2,0", Items(EditMesh.Instance));
            // Adds a brick at (3,0) and renames the level, then saves its settings.
            Do("click " + Entry("1001"), "tap 3 0", "click " + Entry("1001"), "click Canvas_EditMain/typeBar/btn_set", "type " + Settings + "name 改过的关卡", "click " + Settings + "btn_ok");
            Do("click Canvas_Tip/dialog/btn_ok", "click Canvas_EditMain/typeBar/btn_save");
            // Saving an online level first asks whether to replace the earlier online copy; the
            // save runs only after OK.
            Assert.Equal("保存会替换您之前的网络存档，您确定要保存吗？", Tip());
            Do("click Canvas_Tip/dialog/btn_ok");
            Assert.Equal("保存成功！", Tip());
            // An online save writes nothing to the local map list.
            Assert.Empty(ChartManager.Instance.ReadMapList());
            // Downloads the level again so the assertions below check the server's copy.
            BerryNetObj.Instance.HttpGetBytes(mine[0].levelUrl, b => GameCenter.Instance.PutSceneInfo(b), e => Assert.Fail(e));
            Settle();
            // Both bricks and the new name prove that the server copy was replaced.
            Assert.Equal("1001@2,0 1001@3,0", string.Join(" ", GameCenter.Instance.mEditSceneInfo.SceneInfo.Select(i => i.id + "@" + i.pos.x + "," + i.pos.y).OrderBy(v => v)));
            Assert.Equal("改过的关卡", GameCenter.Instance.mEditSceneInfo.GetMetaValue("set_LevelName"));
        }
    }
}

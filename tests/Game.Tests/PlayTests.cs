/*
 * Drives whole plays the way a player would: a level is built in the editor or fetched from a
 * local server, started, and then steered only through on-screen buttons, host commands and the
 * passing of engine time. Every result is read back from live objects, such as the current
 * character's rounded position, UI texts, the finish canvas panels, physics bodies and the
 * server's stored records. The editor tests build their level with Place and press the start
 * button. The server tests first start the server and sign in as a guest, and TickUntil waits for
 * each scene and answer. Each test ends with NoExceptions, so anything thrown during the play
 * fails it too.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Playing a level: from the editor's start button (or a level from the server) to the finish or failed window,
    /// driven through the on-screen buttons as the player drives them.</summary>
    public class PlayTests : EditorTest
    {
        /// <summary>
        /// Reads the text of the UI Text at a hierarchy path. FindPath can give null, as the waits
        /// below check, and then this throws instead of returning.
        /// </summary>
        private static string Text(string path)
        {
            return Host.FindPath(path).GetComponent<Text>().text;
        }

        /// <summary>Where the character in play stands, to a tenth.</summary>
        private static string At(CharacterBase character = null)
        {
            // With no character given, the one in play is used, so this throws if no play has
            // started.
            Vector3 p = (character ?? Player).transform.position;
            // Adding 0.0 turns a rounded negative zero into positive zero, so a y of -0.02 gives
            // "0" and not "-0". For example, (2.03, -0.02) gives "2,0".
            return (Math.Round(p.x, 1) + 0.0) + "," + (Math.Round(p.y, 1) + 0.0);
        }

        private static CharacterBase Player
        {
            // Null until a start succeeds, which the first test checks after refused starts.
            get { return CharacterManager.Instance.currentPlayer; }
        }

        /// <summary>A level with a birth point and an end point, played from the editor's start button.</summary>
        private static void PlayLevel(string role = "0", int end = 12)
        {
            // The role string goes to OpenEditor and picks the character type the later tests rely
            // on. The birth point is fixed at cell 2 and only the end cell can move.
            OpenEditor(role);
            Place("1024", 2, 0);
            Place("1025", end, 0);
            Click("Canvas_EditMain/typeBar/btn_start");
            // After 1.5 seconds the character stands at the birth point ("2,0"), and the button
            // tests start from there.
            Engine.Wait(1.5f);
        }

        private static GameObject Root(string name)
        {
            // Null when no root object has that name, and the first one when several do.
            return Engine.RootObjects().FirstOrDefault(r => r.name == name);
        }

        /// <summary>The highest the character in play gets within a number of frames.</summary>
        private static float Peak(int frames)
        {
            // Starts at MinValue so the first frame always sets it. Because each frame is ticked
            // before it is read, the starting height is never counted.
            float top = float.MinValue;
            for (int i = 0; i < frames; i++)
            {
                Engine.Tick();
                top = Math.Max(top, Player.transform.position.y);
            }
            return top;
        }

        private static bool Shown(string panel)
        {
            // Both the finish canvas and the named panel under it must be showing. A panel set to
            // Show on a disabled canvas still counts as hidden.
            return Host.FindPath("Canvas_LevelFinish").GetComponent<Canvas>().enabled && Host.FindPath("Canvas_LevelFinish/" + panel).GetComponent<UIPanel>().panelStatus == PanelStatus.Show;
        }

        [Fact]
        public void APlayStartsFromTheEditorAtTheBirthPointAndTheClockRuns()
        {
            OpenEditor();
            // Nothing is placed yet, so the start is refused and a tip appears.
            Click("Canvas_EditMain/typeBar/btn_start");
            Assert.Equal("关卡中还没有终点", Text("Canvas_EditMain/text_tips"));
            // With the 1025 item placed, the tip changes to a second message. The check for this
            // item therefore comes before the birth point check.
            Place("1025", 12, 0);
            Click("Canvas_EditMain/typeBar/btn_start");
            Assert.Equal("关卡中还没有出生点", Text("Canvas_EditMain/text_tips"));
            // Neither refused start created a character.
            Assert.Null(Player);

            Place("1024", 2, 0);
            Click("Canvas_EditMain/typeBar/btn_start");
            // Waiting 2.1 seconds puts the clock at 00:02 and leaves the character standing where
            // the 1024 item was placed.
            Engine.Wait(2.1f);
            Assert.Equal("2,0", At());
            Assert.Contains("Canvas_Control: [window]", Host.ScreenLines());
            Assert.DoesNotContain("Canvas_EditMain: [window]", Host.ScreenLines());
            Assert.Equal("00:02", Text("Canvas_Control/text_time"));
            NoExceptions();
        }

        [Fact]
        public void TheButtonsMoveLeftAndRightJumpAndJumpAgainInTheAir()
        {
            PlayLevel();
            // The drag is refused with this message, and it still presses btn_right on the way.
            Assert.Equal("nothing at Canvas_Control/btn_right takes a drag", DragCommand.Run(new[] { "drag", "Canvas_Control/btn_right", "Canvas_Control/btn_left" }));
            Engine.Wait(0.5f);
            Assert.Equal("2,0", At()); // the button pressed by the drag refused is let go
            // Half a second of right moves her from x 2 to past 3.5.
            Hold("btn_right", 0.5f);
            float x = Player.transform.position.x;
            Assert.True(x > 3.5f, At());
            // The 0.3 seconds of left are followed by 0.5 seconds of waiting. Any slide is then
            // over, and she must end more than one unit left of x.
            Hold("btn_left", 0.3f);
            Engine.Wait(0.5f);
            Assert.True(Player.transform.position.x < x - 1f, At());

            Click("Canvas_Control/btn_jump");
            // Forty frames are enough for a whole single jump, which peaks between 1 and 1.6 and
            // lands back on y 0.
            float single = Peak(40);
            Assert.InRange(single, 1f, 1.6f);
            Assert.Equal("0", At().Split(',')[1]);
            Click("Canvas_Control/btn_jump");
            // Eight frames after the first jump she is still rising, so the second click is a jump
            // in the air. It must peak more than a unit above a single jump.
            Engine.Tick(8);
            Click("Canvas_Control/btn_jump");
            Assert.True(Peak(40) > single + 1f);
            Engine.Wait(1);
            // After one second she has landed, so the held-jump check below starts from the
            // ground.
            Assert.True(Player.mHContoller.isGround);
            // jump held down: one jump, then she stays on the ground until it is let go and pressed again
            Assert.Null(UiCommands.Run("press", new[] { "press", "Canvas_Control/btn_jump" }));
            Assert.InRange(Peak(40), 1f, 1.6f);
            Engine.Wait(0.5f);
            // After the one jump with the button still held, a peak under 0.1 means she has not
            // left the ground again.
            Assert.True(Peak(40) < 0.1f, At());
            // Letting go of the button lets the next click jump again.
            Assert.Null(UiCommands.Run("lift", new[] { "lift", "Canvas_Control/btn_jump" }));
            Click("Canvas_Control/btn_jump");
            Assert.InRange(Peak(40), 1f, 1.6f);
            NoExceptions();
        }

        [Fact]
        public void TheBallTurnsIntoAHeavyRockAndBack()
        {
            // Role "2" is the ball.
            PlayLevel("2");
            Rigidbody2D body = Player.GetComponent<Rigidbody2D>();
            Click("Canvas_Control/btn_skill");
            Assert.Equal(SkillStatus.SwitchON, Player.skillStatus);
            // Switched on, she weighs 100 and loses the "Player" tag, and right no longer moves
            // her from 2,0.
            Assert.Equal(100, body.mass);
            Assert.Equal("Untagged", Player.tag);
            Hold("btn_right", 0.5f);
            Assert.Equal("2,0", At());

            // The wait comes before the second click, and another wait comes after it, so the
            // switch back has time to finish.
            Engine.Wait(0.6f);
            Click("Canvas_Control/btn_skill");
            Engine.Wait(0.6f);
            Assert.Equal(SkillStatus.SwitchOFF, Player.skillStatus);
            // Switched off, she is back to mass 1 and the "Player" tag, and moves again.
            Assert.Equal(1, body.mass);
            Assert.Equal("Player", Player.tag);
            Hold("btn_right", 0.5f);
            Assert.True(Player.transform.position.x > 3.5f, At());
            NoExceptions();
        }

        [Fact]
        public void TheBoxPicksUpAWoodenBoxAndPutsItDownOrSaysThereIsNothing()
        {
            OpenEditor("3");
            Place("1024", 2, 0);
            Place("1013", 3, 0);
            Place("1025", 12, 0);
            Click("Canvas_EditMain/typeBar/btn_start");
            Engine.Wait(1.5f);
            // The crate is taken by its cell after the start, so the checks follow the played
            // object.
            GameObject crate = EditMesh.Instance.GetSceneItemOne(new Vector2(3, 0)).gameObject;
            // not in the air
            Click("Canvas_Control/btn_jump");
            // The skill is used right after the jump while she is airborne. The crate stays put
            // and the status stays off.
            Click("Canvas_Control/btn_skill");
            Engine.Wait(1.2f);
            Assert.True(crate.activeSelf);
            Assert.Equal(SkillStatus.SwitchOFF, Player.skillStatus);
            // Back on the ground, the skill picks the crate up (it goes inactive) and the status
            // turns on.
            Click("Canvas_Control/btn_skill");
            Engine.Wait(1.2f);
            Assert.False(crate.activeSelf);
            Assert.Equal(SkillStatus.SwitchON, Player.skillStatus);
            // A third use puts it down about one unit to the right of her, and the status turns
            // off.
            Click("Canvas_Control/btn_skill");
            Engine.Wait(1.2f);
            Assert.True(crate.activeSelf);
            Assert.InRange(crate.transform.position.x - Player.transform.position.x, 0.9f, 1.1f);
            Assert.Equal(SkillStatus.SwitchOFF, Player.skillStatus);

            // A short step left moves her away from the crate. The skill then finds nothing, shows
            // this tip and leaves the status off.
            Hold("btn_left", 0.1f);
            Engine.Wait(1f);
            Click("Canvas_Control/btn_skill");
            Assert.Equal("技能释放失败！当前位置没有目标。。", Text("Canvas_Control/txt_tips"));
            Assert.Equal(SkillStatus.SwitchOFF, Player.skillStatus);
            NoExceptions();
        }

        [Fact]
        public void TheGirlThrowsABombAndDetonatesIt()
        {
            // Role "0" is the girl. A crate is put at cell 5, in the bomb's way.
            OpenEditor("0");
            Place("1024", 2, 0);
            Place("1013", 5, 0);
            Place("1025", 12, 0);
            Click("Canvas_EditMain/typeBar/btn_start");
            Engine.Wait(1.5f);
            GameObject crate = EditMesh.Instance.GetSceneItemOne(new Vector2(5, 0)).gameObject;
            Click("Canvas_Control/btn_skill");
            Engine.Wait(0.3f);
            // The thrown bomb is a root object that keeps moving right over the next second.
            GameObject bomb = Root("Bomb(Clone)");
            Assert.True(bomb.transform.position.x > 2.5f);
            Engine.Wait(1f);
            Assert.True(bomb.transform.position.x > 3f);
            Click("Canvas_Control/btn_skill");
            Engine.Tick();
            // Unity's == counts a destroyed object as null, and Assert.Null would not see that.
            // After one tick the second click has destroyed the bomb and left an E_Fish object.
            Assert.True(bomb == null);
            Assert.NotNull(Root("E_Fish(Clone)"));
            Engine.Wait(0.3f);
            // The blast pushes the crate right from cell 5.
            Assert.True(crate.transform.position.x > 5.3f);
            NoExceptions();
        }

        [Fact]
        public void TheTriangleBecomesASpringboardForTheOthers()
        {
            // Role "4" is the triangle. Of the two birth points, play starts with the one at cell
            // 5.
            OpenEditor("4");
            Place("1024", 2, 0);
            Place("1024", 5, 0);
            Place("1025", 14, 0);
            Click("Canvas_EditMain/typeBar/btn_start");
            Engine.Wait(1.5f);
            CharacterBase board = Player;
            Assert.Equal("5,0", At());
            Click("Canvas_Control/btn_skill");
            // As a board it turns kinematic and shows its "board" child, so it holds still for the
            // others to land on.
            Assert.Equal(RigidbodyType2D.Kinematic, board.GetComponent<Rigidbody2D>().bodyType);
            Assert.True(board.transform.Find("board").gameObject.activeSelf);

            // The toggle switches to the other character. "press" with no "lift" keeps right held
            // through the peak below.
            Assert.Null(UiCommands.Run("toggle", new[] { "toggle", "Canvas_Control/toggles_Content/UISelectPlayerItem(Clone)" }));
            Assert.NotSame(board, Player);
            Assert.Null(UiCommands.Run("press", new[] { "press", "Canvas_Control/btn_right" }));
            // Running right onto the board must throw her higher than the 1.6 a single jump
            // reaches.
            Assert.True(Peak(60) > 1.6f);
            NoExceptions();
        }

        [Fact]
        public void TheTogglesSwitchTheCharacterInPlay()
        {
            OpenEditor();
            Place("1024", 2, 0);
            Place("1024", 6, 0);
            Place("1025", 14, 0);
            Click("Canvas_EditMain/typeBar/btn_start");
            Engine.Wait(1.5f);
            // There is one toggle for each placed birth point.
            Assert.Equal(2, Host.FindPath("Canvas_Control/toggles_Content").transform.childCount);
            CharacterBase second = Player;
            // Play starts with the character at cell 6.
            Assert.Equal("6,0", At());
            // the switch key goes from the character in play to the next
            new Host().Run("key E");
            Assert.Equal("2,0", At());
            // The one left behind is marked held, so it stops taking input.
            Assert.True(second.mHContoller.isHold);
            new Host().Run("key E");
            // A second press of E comes back to the first character, so with two of them the key
            // alternates.
            Assert.Same(second, Player);

            Assert.Null(UiCommands.Run("toggle", new[] { "toggle", "Canvas_Control/toggles_Content/UISelectPlayerItem(Clone)" }));
            // The toggle also takes control away from the cell-6 character and leaves that one
            // held.
            Assert.NotSame(second, Player);
            Assert.True(second.mHContoller.isHold);
            Hold("btn_left", 0.3f);
            Engine.Wait(0.3f);
            // Only the character now in play moves left, and the held one stays at 6,0.
            Assert.True(Player.transform.position.x < 1.5f, At());
            Assert.Equal("6,0", At(second));
            NoExceptions();
        }

        [Fact]
        public void ALevelWithTwoBirthPointsFinishesWhenBothCharactersHaveArrived()
        {
            OpenEditor();
            Place("1024", 1, 0);
            Place("1024", 3, 0);
            Place("1025", 7, 0);
            Click("Canvas_EditMain/typeBar/btn_start");
            Engine.Wait(1.5f);
            // The first stretch alone does not show the finish panel. The second stretch, with its
            // wait, does.
            Hold("btn_right", 1.5f);
            Engine.Wait(1f);
            Assert.False(Shown("panel_finish"));
            Hold("btn_right", 2f);
            Engine.Wait(2f);
            Assert.True(Shown("panel_finish"));
            NoExceptions();
        }

        [Fact]
        public void AHazardKillsTheCharacterWhichComesBackAtTheBirthPointUntilTheChancesRunOut()
        {
            OpenEditor();
            // Building on a reloaded scene checks that a second open leaves no trace of the first.
            OpenEditor(); // the editor opened a second time: its scene loaded anew
            Place("1024", 2, 0);
            // Place gives back the item, so its hide state can be read after the deaths.
            var hidden = (BrickItem)Place("1001", 4, 0, "toggle_bricktype", "2");
            Place("1301", 5, 0);
            Place("1025", 12, 0);
            Click("Canvas_EditMain/typeBar/btn_start");
            Engine.Wait(1.5f);
            // Each pass is one death. The tip counts down the chances left (2, then 1), and each
            // time the character is back near x 2.
            for (int chances = 2; chances > 0; chances--)
            {
                Hold("btn_right", 1f);
                Engine.Wait(2f);
                Assert.InRange(Player.transform.position.x, 1.5f, 2.5f);
                Assert.Equal("你还有<color=#CF6946>" + chances + "</color>次机会", Text("Canvas_Control/guide/tips/text"));
            }
            // The third death uses up the chances, and the failed panel shows.
            Hold("btn_right", 1f);
            Engine.Wait(2f);
            Assert.True(Shown("panel_failed"));
            Assert.False(hidden.isHideState, "the hidden brick shows again when the character dies");
            string clock = Text("Canvas_Control/text_time");
            Engine.Wait(1.5f);
            // The clock stays frozen after the failure: 1.5 seconds later it reads the same.
            Assert.Equal(clock, Text("Canvas_Control/text_time"));
            Assert.Contains("  panel_failed: [panel]", Host.ScreenLines());
            NoExceptions();
        }

        /// <summary>A guest signs in on the login screen and comes to the main menu.</summary>
        private void SignIn()
        {
            // The server is started before the Start scene loads, and the login sends its request
            // to it.
            StartServer();
            SceneTable.Register();
            SceneManager.LoadScene("Start");
            // One tick lets the Start scene's objects come up before the login button is clicked.
            Engine.Tick();
            Click("Canvas_UserLogin/UIPanel_Login/buttonVisitorLogin");
            // The scene name alone is not enough, because the menu's buttons must also exist for
            // the next click.
            TickUntil(() => SceneManager.GetActiveScene().name == "Main" && Host.FindPath("Canvas_newMain/XUIPanelBackground/buttonAdventureMode") != null);
        }

        /// <summary>A guest signs in, goes to the adventure and enters its first level, downloaded from the server.</summary>
        private void PlayFirstAdventureLevel()
        {
            SignIn();
            Click("Canvas_newMain/XUIPanelBackground/buttonAdventureMode");
            // Waits until the adventure list has built at least one item, then clicks the enter
            // button of the one FindObjectOfType gives.
            TickUntil(() => UnityEngine.Object.FindObjectOfType<XUIAdventureItem>() != null);
            Assert.True(UiCommands.Click(UnityEngine.Object.FindObjectOfType<XUIAdventureItem>().buttonEnterLevel.gameObject));
            // Waits both for the level scene and for a character, so Player is usable as soon as
            // this returns.
            TickUntil(() => SceneManager.GetActiveScene().name == "EditScene" && Player != null);
        }

        [Fact]
        public void TheEndOfALevelFromTheServerShowsTheFinishWindowWithTheTimeSentToTheServer()
        {
            PlayFirstAdventureLevel();
            // A level entered from the adventure runs in Story status, not Edit.
            Assert.Equal(GameStatus.Story, GameCenter.Instance.GameStatus);
            Assert.Equal("1,0", At());
            // Two seconds of waiting and one second of holding right make the "00:03" the finish
            // window shows.
            Engine.Wait(2f);
            Hold("btn_right", 1f);
            // The finish panel can show before its time text is filled, so the wait is for both.
            TickUntil(() => Shown("panel_finish") && Text("Canvas_LevelFinish/panel_finish/textTime") != "");
            Assert.Equal("00:03", Text("Canvas_LevelFinish/panel_finish/textTime"));
            string clock = Text("Canvas_Control/text_time");
            Engine.Wait(1.5f);
            Assert.Equal(clock, Text("Canvas_Control/text_time"));
            var records = new System.Collections.Generic.List<XLevelRecordVo>();
            // Packet data from the server fills the list. The first record must be this guest's,
            // with the 3 seconds shown.
            Send("get_level_records", 1).Pakcet2Object(records);
            Assert.Equal(XUserInfoManager.XUserInfo.id, records[0].uid);
            Assert.Equal(3, records[0].playTime);
            NoExceptions();
        }

        /// <summary>Clicks one button after another, the requests each sends answered, as the host does.</summary>
        private static void ClickAnswered(params string[] paths)
        {
            foreach (string path in paths)
            {
                // Settle after each click lets the host answer the requests that click sent before
                // the next button is pressed.
                Click(path);
                Settle();
            }
        }

        [Fact]
        public void ALevelFinishedInTheEditorIsSavedAndUploadedFromTheWorkshopOnceItsPrizePoolIsPaid()
        {
            SignIn();
            // Settle between the two clicks lets the edit panel come up, with the answer it needs,
            // before the establish button.
            ClickAnswered("Canvas_newMain/XUIPanelBackground/buttonEditMode", "Canvas_newMain/XUIPanelEdit/buttonEstablish");
            TickUntil(() => SceneManager.GetActiveScene().name == "EditScene" && EditMesh.Instance != null);
            Place("1024", 2, 0);
            Place("1025", 6, 0);
            Click("Canvas_EditMain/typeBar/btn_set");
            // The settings choose tog1 under jiangchi and confirm, and the tip dialog that follows
            // is closed.
            Click("Canvas_EditMain/levelSetBar/content/jiangchi/tog1");
            Click("Canvas_EditMain/levelSetBar/content/btn_ok");
            Click("Canvas_Tip/dialog/btn_ok");
            Click("Canvas_EditMain/typeBar/btn_start");
            Engine.Wait(1.5f);
            Hold("btn_right", 1.5f);
            // The level must be finished once before it is saved.
            TickUntil(() => Shown("panel_finish"));
            Click("Canvas_Control/btn_pause");
            Engine.Wait(0.5f);
            Click("Canvas_EditSet/panel/btn_exit");
            Engine.Wait(1f);
            // Leaving through pause closes the finish window and returns to the editor.
            Assert.DoesNotContain("Canvas_LevelFinish: [window]", Host.ScreenLines());
            Click("Canvas_EditMain/typeBar/btn_save");
            Click("Canvas_EditMain/btn_back");
            // Saving and going back lands in Main with the edit button ready.
            TickUntil(() => SceneManager.GetActiveScene().name == "Main" && Host.FindPath("Canvas_newMain/XUIPanelBackground/buttonEditMode") != null);

            // the small prize pool takes 100 crystals: refused, then uploaded once the adventure has paid them
            const string upload = "Canvas_newMain/XUIPanelEdit/unLoadList/content/XUIEditItem(Clone)#1/buttonUpLoad", ok = "Canvas_Tip/dialog/btn_ok";
            // The first upload is refused and leaves the failure text in the tip dialog.
            ClickAnswered("Canvas_newMain/XUIPanelBackground/buttonEditMode", upload, ok);
            Assert.Equal("关卡上传失败", Text("Canvas_Tip/dialog/text_content"));
            PassAdventureLevels(XUserInfoManager.XUserInfo.id);
            // The leading ok closes the failure dialog, and the upload is then tried again.
            ClickAnswered(ok, upload, ok);
            Assert.Equal("关卡上传成功", Text("Canvas_Tip/dialog/text_content"));
            var mine = new System.Collections.Generic.List<XUserLevelVo>();
            Send("get_design_level", XUserInfoManager.XUserInfo.id).Pakcet2Object(mine);
            // The uploaded level is this user's only design, and its name starts with their
            // username.
            Assert.Equal(XUserInfoManager.XUserInfo.username + "的关卡", mine.Single().levelName);
            NoExceptions();
        }

        [Fact]
        public void GivingUpALevelFromTheServerLeavesToMain()
        {
            PlayFirstAdventureLevel();
            Click("Canvas_Control/btn_pause");
            Engine.Wait(0.5f);
            // From a server level the exit button gives this label. The pause test shows a
            // different one from the editor.
            Assert.Equal("放弃本关", Text("Canvas_EditSet/panel/btn_exit/Text"));
            Click("Canvas_EditSet/panel/btn_exit");
            TickUntil(() => SceneManager.GetActiveScene().name == "Main");
            // Leaving from pause must set time back to normal speed, or Main would stay frozen.
            Assert.Equal(1, Time.timeScale);
            NoExceptions();
        }

        [Fact]
        public void PauseTurnsTheAudioOffAndGoesBackToTheEditor()
        {
            PlayLevel();
            Click("Canvas_Control/btn_pause");
            // The pause window comes up at once, but time scale only reads 0 after the wait.
            Assert.Contains("Canvas_EditSet: [window]", Host.ScreenLines());
            Engine.Wait(0.5f);
            Assert.Equal(0, Time.timeScale);
            bool on = AudioManager.audioStauts;
            Click("Canvas_EditSet/panel/btn_audio");
            // The audio button flips the flag and stores the new value as the bool's text ("True"
            // or "False") under "audio_set".
            Assert.Equal(!on, AudioManager.audioStauts);
            Assert.Equal((!on).ToString(), ChartManager.Instance.GetSetingValue("audio_set"));
            Assert.Equal("返回编辑", Text("Canvas_EditSet/panel/btn_exit/Text"));
            Click("Canvas_EditSet/panel/btn_exit");
            // Exit from an editor play sets time scale back, returns to the editor window and
            // removes every character.
            Assert.Equal(1, Time.timeScale);
            Assert.Contains("Canvas_EditMain: [window]", Host.ScreenLines());
            Assert.DoesNotContain("Canvas_Control: [window]", Host.ScreenLines());
            Assert.Equal(0, CharacterManager.Instance.GetPlayerCount());
            Assert.Equal(GameStatus.Edit, InitGame.status);
            NoExceptions();
        }

        [Fact]
        public void RestartPutsTheCharacterBackAtTheBirthPointAndTheClockAtZero()
        {
            PlayLevel();
            Hold("btn_right", 0.6f);
            Engine.Wait(2f);
            // The reference is kept so its destruction can be checked after the restart.
            CharacterBase before = Player;
            Click("Canvas_Control/btn_restart");
            Engine.Wait(1.5f);
            // Unity's == counts the destroyed character as null, so the restart replaced it with a
            // new one at 2,0.
            Assert.True(before == null);
            Assert.Equal("2,0", At());
            Assert.Equal("00:00", Text("Canvas_Control/text_time"));
            Engine.Wait(1f);
            // A second after the reset the clock runs again from zero.
            Assert.Equal("00:01", Text("Canvas_Control/text_time"));
            NoExceptions();
        }
    }
}

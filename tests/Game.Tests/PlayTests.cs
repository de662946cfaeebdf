using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Playing a level: from the editor's start button (or a level from the server) to the finish or failed window,
    /// driven through the on-screen buttons as the player drives them.</summary>
    public class PlayTests : GameTest
    {
        private static readonly StringWriter errors = new StringWriter();
        private readonly TextWriter consoleError = Console.Error;

        public PlayTests()
        {
            errors.GetStringBuilder().Clear();
            Console.SetError(errors);
        }

        public override void Dispose()
        {
            Console.SetError(consoleError);
            base.Dispose();
        }

        /// <summary>The game started as the host starts it, the player's role chosen, then the editor on a new level.</summary>
        private static void OpenEditor(string role = "0")
        {
            SceneTable.Register();
            SceneManager.LoadScene("Start");
            Engine.Tick();
            ChartManager.Instance.PutSetingValue("Role", role);
            ChartManager.selectEditMap = "";
            GameCenter.Instance.GameStatus = GameStatus.Edit;
            SceneManager.LoadScene("EditScene");
            Engine.Tick(3);
        }

        /// <summary>Picks an item from the editor's palette by its label and taps it onto a cell.</summary>
        private static void Place(string item, int x, int y)
        {
            GameObject button = Host.FindPath("Canvas_EditMain").GetComponentsInChildren<UISceneItem>().Select(i => i.gameObject)
                .First(g => g.GetComponentInChildren<Text>().text == item);
            Assert.True(UiCommands.Click(button));
            Assert.Null(PointerCommands.Tap(new[] { "tap", x + "", y + "" }));
            Engine.Tick();
        }

        private static void Click(string path)
        {
            Assert.Null(UiCommands.Run("click", new[] { "click", path }));
            Engine.Tick();
        }

        private static void Hold(string button, float seconds)
        {
            Assert.Null(UiCommands.Run("press", new[] { "press", "Canvas_Control/" + button }));
            Engine.Wait(seconds);
            Assert.Null(UiCommands.Run("lift", new[] { "lift", "Canvas_Control/" + button }));
        }

        private static string Text(string path)
        {
            return Host.FindPath(path).GetComponent<Text>().text;
        }

        /// <summary>Where the character in play stands, to a tenth.</summary>
        private static string At(CharacterBase character = null)
        {
            Vector3 p = (character ?? Player).transform.position;
            return (Math.Round(p.x, 1) + 0.0) + "," + (Math.Round(p.y, 1) + 0.0);
        }

        private static CharacterBase Player
        {
            get { return CharacterManager.Instance.currentPlayer; }
        }

        /// <summary>A level with a birth point and an end point, played from the editor's start button.</summary>
        private static void PlayLevel(string role = "0", int end = 12)
        {
            OpenEditor(role);
            Place("起点", 2, 0);
            Place("终点", end, 0);
            Click("Canvas_EditMain/typeBar/btn_start");
            Engine.Wait(1.5f);
        }

        private static void NoErrors()
        {
            Assert.True(!errors.ToString().Contains("Exception"), errors.ToString());
        }

        [Fact]
        public void APlayStartsFromTheEditorAtTheBirthPointAndTheClockRuns()
        {
            OpenEditor();
            Click("Canvas_EditMain/typeBar/btn_start");
            Assert.Equal("关卡中还没有终点", Text("Canvas_EditMain/text_tips"));
            Place("终点", 12, 0);
            Click("Canvas_EditMain/typeBar/btn_start");
            Assert.Equal("关卡中还没有出生点", Text("Canvas_EditMain/text_tips"));
            Assert.Null(Player);

            Place("起点", 2, 0);
            Click("Canvas_EditMain/typeBar/btn_start");
            Engine.Wait(2.1f);
            Assert.Equal("2,0", At());
            Assert.Contains("Canvas_Control: [window]", Host.ScreenLines());
            Assert.DoesNotContain("Canvas_EditMain: [window]", Host.ScreenLines());
            Assert.Equal("00:02", Text("Canvas_Control/text_time"));
            NoErrors();
        }
    }
}

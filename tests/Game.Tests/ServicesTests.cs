/*
 * Tests of the game services, each starting the game through Launch: the audio setting surviving a
 * restart, texts looked up by ID, and a scene change through the "Loading" scene. Launch registers
 * the scenes, loads "Start" and runs one frame, so the scene's objects have started before the
 * test reads their singletons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game services: settings, texts, scene changes through "Loading", audio.</summary>
    public class ServicesTests : GameTest
    {
        /// <summary>Launches the game as the host does: the "Start" scene, whose GameCenter carries the ChartManager.</summary>
        private static void Launch()
        {
            SceneTable.Register();
            SceneManager.LoadScene("Start");
            Engine.Tick();
        }

        [Fact]
        public void AudioSwitchedOffStaysOffAfterARestart()
        {
            Launch();
            ChartManager before = ChartManager.Instance;
            // The data folder is new for each test, so no audio setting has been saved yet.
            Assert.Equal("", before.GetSetingValue("audio_set"));
            AudioManager.Instance.SetAudioStatus(false);

            // a restart: a new process (statics fresh), the same data folder
            Engine.Reset();
            // Set to on by hand, as a fresh process would have it, so the last assert passes only
            // if the saved setting turns it off again.
            AudioManager.audioStauts = true;
            Launch();
            // A different ChartManager shows the second launch built its objects anew.
            Assert.NotSame(before, ChartManager.Instance);

            // the login window of "Start" applies the saved setting when it is created (CanvasLogin.OnCreate)
            Assert.Equal("False", ChartManager.Instance.GetSetingValue("audio_set"));
            Assert.Equal(0f, AudioManager.Instance.asource.volume);
            Assert.False(AudioManager.audioStauts);
        }

        [Fact]
        public void TextsComeFromTheChineseTextTable()
        {
            Launch();
            var label = new GameObject("Text_title").AddComponent<UIText>();
            // The label takes its text from textID only after a frame has run.
            label.textID = "100504";
            Engine.Tick();
            Assert.Equal("两次输入的密码不一致", label.text);

            // Each StrReplace call fills the next placeholder of the text, first with the item's
            // name, then with its maximum count; for item 1025 the count is 1.
            string text = (ChartManager.Instance.GetTextInfoByID("300309") as defaultCNTable).content;
            GameUtils.StrReplace(ref text, ChartManager.Instance.FindSceneItemChart("1025").sceneItemName);
            GameUtils.StrReplace(ref text, ChartManager.Instance.FindSceneItemChart("1025").maxCreateNum + "");
            Assert.Equal("终点最多只能放置1个", text);
        }

        [Fact]
        public void LoadingASceneGoesThroughLoadingAndKeepsTheObjectsMarkedToStay()
        {
            Launch();
            GameObject center = GameCenter.Instance.gameObject;
            GameObject audio = AudioManager.Instance.gameObject;
            GameObject startTip = Host.FindPath("Canvas_Tip");

            XUserInfoManager.XUserInfo = new XUserInfoData { head = "0" }; // signed in, as the main menu needs
            GameCenter.Instance.LoadSceneAsync("Main");
            Engine.Tick();
            // One frame in, the game is on the Loading scene with its label; the next frame moves
            // the slider above zero.
            Assert.Equal("Loading", SceneManager.GetActiveScene().name);
            Assert.Contains("  Text_loading: 正在加载……", Host.ScreenLines());
            Engine.Tick();
            Assert.True(Host.FindPath("Canvas_Loading/Slider_loading").GetComponent<Slider>().value > 0f);

            Engine.Wait(1f);
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            Assert.Null(Object.FindObjectOfType<UILoaingScene>());
            // The Start scene's Canvas_Tip went with its scene and the Main scene brings its own.
            Assert.True(startTip == null && Host.FindPath("Canvas_Tip") != null);
            Assert.True(center != null && audio != null);
            // The objects marked to stay are the very same objects, not rebuilt.
            Assert.Same(center, GameCenter.Instance.gameObject);
            Assert.Equal("Main", GameCenter.Instance.asyLoadSceneName);
        }
    }
}

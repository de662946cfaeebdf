using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one global frame loop: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Base of tests that run the game: a clean engine and a fresh data folder for each test.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataFolder;
        private GameServer server;

        /// <summary>What the game writes to standard error in this test: no exception may be logged.</summary>
        protected static readonly StringWriter Errors = new StringWriter();
        /// <summary>
        /// This is captured when the test is built, so Dispose can give the real standard error
        /// back.
        /// </summary>
        private readonly TextWriter consoleError = Console.Error;

        protected GameTest()
        {
            // Errors is static and shared by all tests. It is cleared here so one test's log
            // cannot fail the next, which holds only because tests run one at a time.
            Errors.GetStringBuilder().Clear();
            Console.SetError(Errors);
            Engine.Reset();
            DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataFolder);
            // Everything the game saves goes into this test's own folder, so settings start empty.
            Application.persistentDataPathOverride = DataFolder;
        }

        /// <summary>Starts the game-server stand-in on a free loopback port (its console to the writer given) and points the
        /// game's server setting at it, as the host does; it stops with the test.</summary>
        protected void StartServer(TextWriter console = null)
        {
            // Port 0 lets the system pick a free port.
            server = new GameServer(0, console ?? new StringWriter());
            PlayerPrefs.SetString(HttpUrls.ServerSetting, server.Url);
        }

        /// <summary>Runs the steps with the game's server setting on a loopback port that nothing answers, as with the server
        /// down, then puts the setting back.</summary>
        protected static void ServerDown(Action steps)
        {
            string url = PlayerPrefs.GetString(HttpUrls.ServerSetting);
            // Binding port 0 finds a free port. Stopping the listener right away leaves nothing
            // answering there, so requests are refused.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            PlayerPrefs.SetString(HttpUrls.ServerSetting, "http://" + free.LocalEndpoint + "/");
            free.Stop();
            steps();
            PlayerPrefs.SetString(HttpUrls.ServerSetting, url);
        }

        /// <summary>Sends a request as the game does, its body the values given; the reply.</summary>
        protected static MessageData Send(string name, params object[] values)
        {
            byte[] reply = null;
            // reply stays null unless the answer arrives. A failure calls Assert.Fail, and the
            // body is built by the callback.
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL(name), b => reply = b, e => Assert.Fail(e), () =>
            {
                var data = new MessageData();
                foreach (object v in values)
                {
                    data.AddObject(v);
                }
                return data;
            });
            // The reply is read only after Settle has waited for the answer.
            Settle();
            return MessageData.CreateMessage(reply);
        }

        /// <summary>The player passes the first four adventure levels, as their finish reports them: they pay 100 crystals.</summary>
        protected static void PassAdventureLevels(int uid)
        {
            for (int level = 1; level <= 4; level++)
            {
                Send("play_level_after", uid, level, 0, 50, 0);
            }
        }

        /// <summary>Runs frames until the condition holds, which it must; the server answers on other threads, so this waits
        /// in real time.</summary>
        protected static void TickUntil(Func<bool> done)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            // After 20 seconds the loop stops, and the assert below fails instead of the test
            // hanging.
            while (!done() && watch.ElapsedMilliseconds < 20000)
            {
                Engine.Tick();
                // The sleep gives the server's threads time to answer between frames.
                System.Threading.Thread.Sleep(1);
            }
            Assert.True(done());
        }

        /// <summary>Runs frames until five pass with no web request in flight; a request sent in a frame is answered before
        /// the next, so that the answers come in the same order at every run.</summary>
        protected static void Settle()
        {
            for (int quiet = 0; quiet < 5; quiet++)
            {
                Engine.Tick();
                if (WebRequests.InFlight > 0)
                {
                    // Each wait is capped at 10 seconds.
                    Assert.True(WebRequests.WaitAll(10000), "a request got no answer");
                    // Any request seen in flight restarts the count, so the quiet frames must
                    // follow the last answer.
                    quiet = 0;
                }
            }
            NoExceptions();
        }

        protected static void NoExceptions()
        {
            // Any line holding "Exception" fails the test, and the whole log becomes the message.
            Assert.False(Errors.ToString().Contains("Exception"), Errors.ToString());
        }

        public virtual void Dispose()
        {
            // Standard error is given back before the teardown, so the final check covers only
            // what the test itself logged.
            Console.SetError(consoleError);
            server?.Dispose();
            Engine.Reset();
            try
            {
                // A file still held open may block the delete. A leftover temp folder is tolerated
                // rather than failing the test.
                Directory.Delete(DataFolder, true);
            }
            catch (IOException)
            {
            }
            NoExceptions();
        }
    }

    /// <summary>Base of tests that build a level in the editor and play it, driving the host's commands.</summary>
    public abstract class EditorTest : GameTest
    {
        /// <summary>The game started as the host starts it, the player's role chosen, then the editor on a new level.</summary>
        protected static EditMesh OpenEditor(string role = "0")
        {
            SceneTable.Register();
            SceneManager.LoadScene("Start");
            Engine.Tick();
            ChartManager.Instance.PutSetingValue("Role", role);
            XUserInfoManager.XUserInfo = new XUserInfoData { head = "0" }; // signed in, as the finish window needs
            // An empty selectEditMap makes the editor open a new level.
            ChartManager.selectEditMap = "";
            // The status must be Edit before EditScene loads.
            GameCenter.Instance.GameStatus = GameStatus.Edit;
            SceneManager.LoadScene("EditScene");
            // Three frames let the editor build before EditMesh.Instance is read.
            Engine.Tick(3);
            return EditMesh.Instance;
        }

        /// <summary>Picks an item from the editor's palette (its tab, then the item, unless picked already), taps it onto a
        /// cell, then sets its parameters as the item window does; the item placed there, or null.</summary>
        protected static SceneItemBase Place(string id, int x, int y, params string[] metas)
        {
            // Tabs count from 0 and item types from 1: type 1 is tog0.
            Click("Canvas_EditMain/typeBar/tabs/tog" + (ChartManager.Instance.FindSceneItemChart(id).type - 1));
            UISceneItem entry = UnityEngine.Object.FindObjectsOfType<UISceneItem>().First(i => i.sceneItemInfo.id == id);
            if (!entry.isClick)
            {
                Assert.True(UiCommands.Click(entry.gameObject));
            }
            Assert.Null(PointerCommands.Tap(new[] { "tap", x + "", y + "" }));
            Engine.Tick();
            SceneItemBase item = EditMesh.Instance.GetSceneItemOne(new Vector2(x, y));
            // metas are key/value pairs, so their count must be even. For example,
            // ("a","1","b","2") sets a=1 and b=2.
            for (int i = 0; item != null && i < metas.Length; i += 2)
            {
                item.PutItemMeta(metas[i], metas[i + 1]);
            }
            return item;
        }

        protected static void Click(string path)
        {
            // Any reply other than null fails the test.
            Assert.Null(UiCommands.Run("click", new[] { "click", path }));
            Engine.Tick();
        }

        /// <summary>Holds a button of the control window down for a time.</summary>
        protected static void Hold(string button, float seconds)
        {
            Assert.Null(UiCommands.Run("press", new[] { "press", "Canvas_Control/" + button }));
            Engine.Wait(seconds);
            Assert.Null(UiCommands.Run("lift", new[] { "lift", "Canvas_Control/" + button }));
        }
    }
}

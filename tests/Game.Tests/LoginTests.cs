using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The login screens' jobs against the game-server stand-in, run in-process on a free loopback port.</summary>
    public class LoginTests : GameTest
    {
        private readonly StringWriter serverConsole = new StringWriter();
        private readonly GameServer server;

        public LoginTests()
        {
            server = new GameServer(0, serverConsole);
            PlayerPrefs.SetString(HttpUrls.ServerSetting, server.Url);
        }

        public override void Dispose()
        {
            server.Dispose();
            base.Dispose();
        }

        /// <summary>Runs frames until no request is in flight and what answered them has run.</summary>
        private static void Settle(int frames = 3)
        {
            do
            {
                Assert.True(WebRequests.WaitAll(10000), "a request got no answer");
                Engine.Tick(frames);
            }
            while (WebRequests.InFlight > 0);
        }

        private readonly Host host = new Host();

        /// <summary>Starts the game as the host does: the "Start" scene, with what it asks of the server answered.</summary>
        private void StartGame()
        {
            SceneTable.Register();
            SceneManager.LoadScene("Start");
            host.Run("screen");
        }

        /// <summary>Runs host commands; each must be taken.</summary>
        private void Do(params string[] lines)
        {
            foreach (string line in lines)
            {
                string output = host.Run(line);
                Assert.False(output.StartsWith("no ") || output.Contains(" is not ") || output.StartsWith("bad "), line + ": " + output);
            }
        }

        /// <summary>The loading screen has passed and "Main" runs, with the signed-in player's name for its screens.</summary>
        private void AssertInMainAs(string name)
        {
            Do("wait 3");
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            Assert.Equal(name, XUserInfoManager.XUserInfo.username);
        }

        private const string Login = "Canvas_UserLogin/UIPanel_Login/";

        [Fact]
        public void AGuestSignsInByTheDeviceId()
        {
            StartGame();
            Do("click " + Login + "buttonVisitorLogin");
            AssertInMainAs("游客10001");
        }

        [Fact]
        public void TheNextStartSignsInFromTheSavedId()
        {
            StartGame();
            Do("click " + Login + "buttonVisitorLogin");
            AssertInMainAs("游客10001");
            XUserInfoData before = XUserInfoManager.XUserInfo;

            Engine.Reset();
            StartGame();
            AssertInMainAs("游客10001");
            Assert.NotSame(before, XUserInfoManager.XUserInfo);
        }

        private static Func<object> Body(params object[] values)
        {
            return () =>
            {
                var data = new MessageData();
                foreach (object v in values)
                {
                    data.AddObject(v);
                }
                return data;
            };
        }

        [Fact]
        public void AnAnswerRunsOnTheFrameLoopAndARefusalReachesTheErrorCallback()
        {
            int loopThread = Thread.CurrentThread.ManagedThreadId, answeredOn = 0;
            UserInfo registered = new UserInfo();
            string refusal = null;
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.RegistUrl, b =>
            {
                answeredOn = Thread.CurrentThread.ManagedThreadId;
                HttpUtils.PacketBytes2Object(b, registered);
            }, e => refusal = e, Body("abcd", "secret1", "device-1"));
            Assert.Equal(0, answeredOn);
            Settle();
            Assert.Equal(loopThread, answeredOn);
            Assert.Equal("abcd", registered.username);
            Assert.True(registered.id > 0);

            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("login"), b => Assert.Fail("wrong password accepted"),
                e => refusal = e, Body("device-1", "abcd", "wrong"));
            Settle();
            Assert.Contains("401", refusal);
        }
    }
}

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The main menu ("Canvas_newMain") and its online screens, against the game-server stand-in in-process.</summary>
    public class MainMenuTests : GameTest
    {
        private const string Main = "Canvas_newMain/";
        private static readonly StringWriter errors = new StringWriter();
        private readonly TextWriter consoleError = Console.Error;
        private readonly GameServer server;
        private XUserInfoData me;

        public MainMenuTests()
        {
            errors.GetStringBuilder().Clear();
            Console.SetError(errors);
            server = new GameServer(0, new StringWriter());
            PlayerPrefs.SetString(HttpUrls.ServerSetting, server.Url);
        }

        public override void Dispose()
        {
            server.Dispose();
            Console.SetError(consoleError);
            base.Dispose();
        }

        private static void Settle()
        {
            do
            {
                Assert.True(WebRequests.WaitAll(10000), "a request got no answer");
                Engine.Tick(3);
            }
            while (WebRequests.InFlight > 0);
            Assert.True(!errors.ToString().Contains("Exception:"), errors.ToString());
        }

        /// <summary>Sends a request as the game does and returns the reply's first int.</summary>
        private static int Send(string name, params object[] values)
        {
            int status = int.MinValue;
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL(name), b => status = b.Length >= 4 ? MessageData.CreateMessage(b).GetInt() : 0, e => Assert.Fail(e), () =>
            {
                var data = new MessageData();
                foreach (object v in values)
                {
                    data.AddObject(v);
                }
                return data;
            });
            Settle();
            return status;
        }

        /// <summary>A guest signs in (the login's "register") on its own device; the player goes into the store the login fills.</summary>
        private XUserInfoData Guest(string device)
        {
            var player = new XUserInfoData();
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("register"), b => HttpUtils.PacketBytes2Object(b, player), e => Assert.Fail(e), () =>
            {
                var data = new MessageData();
                data.AddInt(0);
                data.AddString(device);
                return data;
            });
            Settle();
            return player;
        }

        /// <summary>Signs in as a guest who has played the first official level, and loads the "Main" scene as the host does.</summary>
        private void OpenMain(bool newUser = false)
        {
            me = Guest("me");
            XUserInfoManager.XUserInfo = me;
            if (!newUser)
            {
                XMainScenes.Instance.isNewUser = false;
                XMainScenes.Instance.show = false;
            }
            SceneTable.Register();
            SceneManager.LoadScene("Main");
            Settle();
        }

        private static GameObject Find(string path)
        {
            return Host.FindPath(Main + path) ?? throw new ArgumentException("nothing at " + path);
        }

        private static void Click(string path)
        {
            Find(path).GetComponent<Button>().onClick.Invoke();
            Settle();
        }

        private static void Tab(string path)
        {
            Find(path).GetComponent<HUIToggle>().OnPointerClick(new PointerEventData(EventSystem.current));
            Settle();
        }

        private static string Text(string path)
        {
            return Find(path).GetComponent<Text>().text;
        }

        private static T Panel<T>() where T : UIPanelExtension
        {
            return HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<T>();
        }

        private static bool Shown<T>() where T : UIPanelExtension
        {
            return Panel<T>().BasePanel.panelStatus == PanelStatus.Show;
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
            Click("XUIPanelBackground/buttonChallengeMode");
            Assert.True(Shown<XUIPanelChallengeMode>());
            Click("XUIPanelBackground/buttonAchievement");
            Assert.True(Shown<XUIPanelAchievement>());
            Click("XUIPanelBackground/buttonEditMode");
            Assert.True(Shown<XUIPanelEdit>());
            Click("XUIPanelBackground/buttonRanking");
            Assert.True(Shown<XUIPanelRanking>());
            Click("XUIPanelBackground/buttonMall");
            Assert.True(Shown<XUIPanelMail>());
            Click("XUIPanelBackground/buttonShop");
            Assert.True(Shown<XUIPanelShop>());
            Assert.Equal(me.money_one.ToString(), Text("XUIPanelShop/uITextCurrency"));
            Click("XUIPanelBackground/buttonCabin");
            Assert.True(Shown<XUIPanelUserCabin>());
            Click("XUIPanelBackground/buttonAdventureMode");
            Assert.True(Shown<XUIPanelAdventure>());
            Click("XUIPanelBackground/buttonSetting");
            Assert.True(Shown<UIPanelSetting>());
        }
    }
}

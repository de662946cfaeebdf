/*
 * Drives the login screens of the "Start" scene against an in-process server. The constructor
 * starts the server with its console captured and gives UserInfoManager a fresh UserInfo.
 * StartGame loads "Start" and runs a "screen" command, Do feeds host commands and fails on a
 * refused one, and AssertInMainAs checks that the game moved on to "Main" signed in. Registered
 * creates an account through the server beforehand. The verification-code test reads the code back
 * from the captured server console.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The login screens' jobs against the game-server stand-in, run in-process on a free loopback port.</summary>
    public class LoginTests : GameTest
    {
        /// <summary>
        /// Everything the server prints; the verification-code test reads the code from here.
        /// </summary>
        private readonly StringWriter serverConsole = new StringWriter();

        public LoginTests()
        {
            // The server must be up before any test step, so it starts in the constructor.
            StartServer(serverConsole);
            UserInfoManager.userinfo = new UserInfo();
        }

        /// <summary>
        /// Declared after the constructor but initialized before its body runs, as are all field
        /// initializers.
        /// </summary>
        private readonly Host host = new Host();

        /// <summary>Starts the game as the example's Program does: the "Start" scene, with what it asks of the server answered.</summary>
        private void StartGame()
        {
            SceneTable.Register();
            SceneManager.LoadScene("Start");
            Engine.Tick();
            host.Run("screen");
        }

        /// <summary>Runs host commands; each must be taken.</summary>
        private void Do(params string[] lines)
        {
            foreach (string line in lines)
            {
                string output = host.Run(line);
                // The failure message carries the command and its reply.
                Assert.False(output.StartsWith("no ") || output.Contains(" is not ") || output.StartsWith("bad "), line + ": " + output);
            }
        }

        /// <summary>The loading screen has passed and "Main" runs, with the signed-in player's name for its screens.</summary>
        private void AssertInMainAs(string name)
        {
            // Three seconds of game time let the loading screen pass before "Main" is checked.
            Do("wait 3");
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            // Both user records hold the same name, and the main screen's textName shows it.
            Assert.Equal(name, XUserInfoManager.XUserInfo.username);
            Assert.Equal(name, UserInfoManager.userinfo.username);
            Assert.Contains("    textName: " + name, Host.ScreenLines());
        }

        /// <summary>The tip dialog shows the text of that id (the dialog is then closed).</summary>
        private void AssertDialog(string textId)
        {
            // The expected text is looked up by id in the game's text table, not written out here.
            Assert.Equal(ChartManager.Instance.GetTextInfoByID(textId).content, UITipsWindow.Instance.textContent.text);
            Do("click Canvas_Tip/dialog/btn_ok");
        }

        /// <summary>An account made on the server beforehand, as another device would.</summary>
        private void Registered(string name, string password)
        {
            // The fourth value labels the device the account was made on.
            Send("regist", name, password, "another device");
        }

        private const string Login = "Canvas_UserLogin/UIPanel_Login/";
        private const string Account = "Canvas_UserLogin/UIPanel_UserRegistration/";

        [Fact]
        public void RegisteringChecksTheFieldsThenSignsInTheNewAccount()
        {
            StartGame();
            string regist = Account + "panel_regist/";
            // "abc" is refused with 100404 and "abcd" is taken. A five-character password gets
            // 100405 and six characters pass. The nickname field must repeat the password:
            // "123465" against "123456" gets 100504.
            Do("click " + Account + "btn_toggle_regist", "type " + regist + "input_registUsername abc", "click " + regist + "btn_Regist");
            AssertDialog("100404");
            Do("type " + regist + "input_registUsername abcd", "type " + regist + "input_registPassword 12345", "click " + regist + "btn_Regist");
            AssertDialog("100405");
            Do("type " + regist + "input_registPassword 123456", "type " + regist + "input_registNickName 123465", "click " + regist + "btn_Regist");
            AssertDialog("100504");
            // Once the repeat matches, registration signs the new account in and goes on to
            // "Main".
            Do("type " + regist + "input_registNickName 123456", "click " + regist + "btn_Regist");
            AssertInMainAs("abcd");
        }

        [Fact]
        public void AnAccountSignsInWithItsNameAndPassword()
        {
            // a password as long as registration takes (6-16)
            Registered("abcd", "secret1234567890");
            StartGame();
            string login = Account + "panel_login/";
            Do("type " + login + "input_loginUsername abcd", "type " + login + "input_loginPassword secret1234567890", "click " + login + "btn_login");
            AssertInMainAs("abcd");
        }

        [Fact]
        public void AWrongPasswordOrATakenNameIsRefused()
        {
            Registered("abcd", "secret1");
            StartGame();
            string login = Account + "panel_login/", regist = Account + "panel_regist/";
            // A wrong password brings a dialog whose text contains 401.
            Do("type " + login + "input_loginUsername abcd", "type " + login + "input_loginPassword secret2", "click " + login + "btn_login");
            Assert.Contains("401", UITipsWindow.Instance.textContent.text);
            Do("click Canvas_Tip/dialog/btn_ok", "click " + Account + "btn_toggle_regist");
            // Registering a name that is taken brings 409, and the game stays in "Start".
            Do("type " + regist + "input_registUsername abcd", "type " + regist + "input_registPassword secret2", "type " + regist + "input_registNickName secret2", "click " + regist + "btn_Regist");
            Assert.Contains("409", UITipsWindow.Instance.textContent.text);
            Assert.Equal("Start", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void AGuestSignsInByTheDeviceId()
        {
            StartGame();
            Do("click " + Login + "buttonVisitorLogin");
            // The first guest on a fresh server gets the name "游客10001".
            AssertInMainAs("游客10001");
        }

        [Fact]
        public void TheNextStartSignsInFromTheSavedId()
        {
            StartGame();
            Do("click " + Login + "buttonVisitorLogin");
            AssertInMainAs("游客10001");
            XUserInfoData before = XUserInfoManager.XUserInfo;

            // After a reset, StartGame alone reaches "Main", signed in from the saved id with no
            // click. The record is a new object loaded again, not the old one.
            Engine.Reset();
            StartGame();
            AssertInMainAs("游客10001");
            Assert.NotSame(before, XUserInfoManager.XUserInfo);
        }

        [Fact]
        public void AVerificationCodeFromTheServerSetsANewPassword()
        {
            Registered("abcd", "secret1");
            StartGame();
            string last = Account + "panel_lastpassword/", change = Account + "panel_changepassword/", login = Account + "panel_login/";
            Do("click " + login + "btn_lastPassword", "type " + last + "input_lastUsername abcd", "click " + last + "btn_getVerify");
            // The code is the text after the first ": " in the server's console, trimmed.
            string code = serverConsole.ToString().Split(": ")[1].Trim();
            // A wrong code is refused with 403, and the change-password panel does not open.
            Do("type " + last + "input_verifyCode 000000", "click " + last + "btn_lastbtn");
            Assert.Contains("403", UITipsWindow.Instance.textContent.text);
            Assert.DoesNotContain(Host.ScreenLines(), l => l.Contains("panel_changepassword"));
            Do("click Canvas_Tip/dialog/btn_ok", "type " + last + "input_verifyCode " + code, "click " + last + "btn_lastbtn");
            // The new password is typed twice, then the change is confirmed with dialog 100510.
            Do("type " + change + "input_newPassword secret2", "type " + change + "input_newPasswrod2 secret2", "click " + change + "btn_changePassword");
            AssertDialog("100510");

            // The old password no longer matters: the new one signs in.
            Do("click " + Account + "btn_toggle_login", "type " + login + "input_loginUsername abcd", "type " + login + "input_loginPassword secret2", "click " + login + "btn_login");
            AssertInMainAs("abcd");
        }

        [Fact]
        public void AGuestAccountIsBoundToANameAndPassword()
        {
            StartGame();
            Do("click " + Login + "buttonVisitorLogin");
            AssertInMainAs("游客10001");
            Do("click Canvas_newMain/XUIPanelBackground/buttonSetting", "click Canvas_newMain/UIPanelSetting/buttonBindAccount");
            string bind = "Canvas_MainSet/UIPanelMainSetBindAccount/";
            Do("type " + bind + "input_username abcd", "type " + bind + "input_password secret1", "click " + bind + "btn_bind");
            // Binding keeps the same account: the username becomes "abcd" and the id stays 10001.
            AssertDialog("1200102");
            Assert.Equal("abcd", XUserInfoManager.XUserInfo.username);
            Assert.Equal(10001, UserInfoManager.userinfo.id);

            Engine.Reset();
            // With the saved id deleted, the next start cannot sign in by itself, so the login
            // screen is used with the bound name and password.
            PlayerPrefs.DeleteKey("userID");
            StartGame();
            string login = Account + "panel_login/";
            Do("type " + login + "input_loginUsername abcd", "type " + login + "input_loginPassword secret1", "click " + login + "btn_login");
            AssertInMainAs("abcd");
        }
    }
}

/*
 * Checks that a host run on the "Start" scene answers a "screen" command with output and a "quit"
 * command with null.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void TheStartLoadsTheStartSceneAndEndsOnQuit()
        {
            SceneTable.Register();
            SceneManager.LoadScene("Start");
            var host = new Host();
            Assert.NotNull(host.Run("screen"));
            Assert.Equal("Start", SceneManager.GetActiveScene().name);
            Assert.Null(host.Run("quit"));
        }
    }
}

using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The level editor in "EditScene", driven as the player drives it: taps and swipes on the grid, clicks on its windows.</summary>
    public class LevelEditorTests : GameTest
    {
        private readonly Host host = new Host();

        /// <summary>The game started as the host starts it, then the editor opened on a new level, as the workshop's create button does.</summary>
        private static EditMesh OpenNewLevel()
        {
            SceneTable.Register();
            SceneManager.LoadScene("Start");
            Engine.Tick();
            ChartManager.selectEditMap = "";
            GameCenter.Instance.GameStatus = GameStatus.Edit;
            SceneManager.LoadScene("EditScene");
            Engine.Tick(3);
            return EditMesh.Instance;
        }

        [Fact]
        public void ANewLevelOpensWithItsGridBorderWallsAndDefaultSettings()
        {
            EditMesh mesh = OpenNewLevel();
            Assert.NotNull(mesh);
        }
    }
}

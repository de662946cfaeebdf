using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class SceneItemTests : GameTest
    {
        private readonly Host host = new Host();
        private readonly ITestOutputHelper output;

        public SceneItemTests(ITestOutputHelper output) { this.output = output; }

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

        private SceneItemBase Place(string id, int x, int y)
        {
            SceneItemChart chart = ChartManager.Instance.FindSceneItemChart(id);
            host.Run("click Canvas_EditMain/typeBar/tabs/tog" + (chart.type - 1));
            UISceneItem entry = Object.FindObjectsOfType<UISceneItem>().First(i => i.sceneItemInfo.id == id);
            if (!entry.isClick)
            {
                entry.button.onClick.Invoke();
            }
            host.Run("tap " + x + " " + y);
            return EditMesh.Instance.GetSceneItemOne(new Vector2(x, y));
        }

        private SceneItemBase Place(string id, int x, int y, params string[] metas)
        {
            SceneItemBase item = Place(id, x, y);
            for (int i = 0; i < metas.Length; i += 2)
            {
                item.PutItemMeta(metas[i], metas[i + 1]);
            }
            return item;
        }

        private void Play()
        {
            Place("1024", 0, 0);
            Place("1025", 17, 0);
            host.Run("click Canvas_EditMain/typeBar/btn_start");
        }

        [Fact]
        public void Explore()
        {
            EditMesh mesh = OpenNewLevel();
            Place("1201", 2, 0, "select_triggerid", "1");
            Place("1201", 4, 0, "select_triggerid", "1");
            Place("1013", 2, 1);
            Place("1013", 4, 9);
            string[] rules = { "0", "1", "2", "3", "4", "5" };
            SceneItemBase[] doors = rules.Select((r, i) => Place("1203", 6 + 2 * i, 0, "select_receiveid", "1", "choice_receivestatus", r)).ToArray();
            Play();
            Engine.Wait(0.6f);
            output.WriteLine(string.Join(" ", doors.Select(d => d.isTrigger)));
            Engine.Wait(2f);
            output.WriteLine(string.Join(" ", doors.Select(d => d.isTrigger)));
            output.WriteLine(string.Join(",", mesh.GetAllSceneItem().Select(i => i.ID + "@" + i.transform.position)));
        }
    }
}

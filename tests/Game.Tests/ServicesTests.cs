using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game services: settings, local levels, texts and tables, scene changes through "Loading", audio.</summary>
    public class ServicesTests : GameTest
    {
        /// <summary>Launches the game as the host does: the "Start" scene, whose GameCenter carries the ChartManager.</summary>
        private static void Launch()
        {
            SceneTable.Register();
            SceneManager.LoadScene("Start");
            Engine.Tick();
        }

        private static EditSceneInfo Level(string name)
        {
            var level = new EditSceneInfo
            {
                meshInfo = new List<Position2> { new Position2(0, 0), new Position2(1, 0) },
                SceneInfo = new List<SceneItemInfo>
                {
                    new SceneItemInfo { id = "1025", pos = new Position2(3, 4), rotate = 90f, metas = new List<MetaValue> { new MetaValue("toggle_direction", "1") } },
                    new SceneItemInfo { id = "1013", pos = new Position2(-2, 0), rotate = 0f, metas = new List<MetaValue>() },
                },
                setInfo = new List<MetaValue> { new MetaValue("set_LevelName", name), new MetaValue("set_jiangchi", "1") },
            };
            level.AddExtraSceneData(new ExtraSceneData(1, new Texture2D(75, 50, TextureFormat.RGB24, false).EncodeToPNG()));
            return level;
        }

        private static string Items(EditSceneInfo level)
        {
            return string.Join(";", level.SceneInfo.Select(i => i.id + "@" + i.pos.x + "," + i.pos.y + "/" + i.rotate + string.Concat(i.metas.Select(m => " " + m.tag + "=" + m.value))))
                + "|" + string.Join(";", level.meshInfo.Select(m => m.x + "," + m.y)) + "|" + string.Join(";", level.setInfo.Select(m => m.tag + "=" + m.value));
        }

        [Fact]
        public void AudioSwitchedOffStaysOffAfterARestart()
        {
            Launch();
            ChartManager before = ChartManager.Instance;
            Assert.Equal("", before.GetSetingValue("audio_set"));
            AudioManager.Instance.SetAudioStatus(false);

            // a restart: a new process (statics fresh), the same data folder
            Engine.Reset();
            AudioManager.audioStauts = true;
            Launch();
            Assert.NotSame(before, ChartManager.Instance);

            // the login window of "Start" applies the saved setting when it is created (CanvasLogin.OnCreate)
            Assert.Equal("False", ChartManager.Instance.GetSetingValue("audio_set"));
            Assert.Equal(0f, AudioManager.Instance.asource.volume);
            Assert.False(AudioManager.audioStauts);
        }

        [Fact]
        public void ASavedLevelIsListedReadBackAndLeavesTheListOnceUploaded()
        {
            Launch();
            EditSceneInfo level = Level("我的关卡");
            ChartManager.Instance.SaveScene("map-1", level, false);
            ChartManager.Instance.SaveScene("map-2", Level("第二关"), false);
            ChartManager.Instance.SaveScene("map-1", level, true);

            List<SceneMapList> maps = ChartManager.Instance.ReadMapList();
            Assert.Equal("map-1 我的关卡 True, map-2 第二关 False", string.Join(", ", maps.Select(m => m.mapID + " " + m.mapName + " " + m.isUpLoad)));
            EditSceneInfo read = ChartManager.Instance.ReadScene("map-1");
            Assert.Equal(Items(level), Items(read));
            Assert.Equal(100, ChartManager.JiangchiMap[read.GetMetaValue("set_jiangchi")]);
            var thumbnail = new Texture2D(2, 2);
            Assert.True(thumbnail.LoadImage(read.GetExtraSceneData(1).bytes.ToArray()));
            Assert.Equal(75, thumbnail.width);

            // the bytes uploaded are what a player who downloads the level reads
            GameCenter.Instance.PutSceneInfo(ChartManager.Instance.ReadSceneOfBytes("map-1"));
            Assert.Equal(Items(level), Items(GameCenter.Instance.mEditSceneInfo));

            ChartManager.Instance.ChangeMapListUpLoad("map-1");
            Assert.Equal("map-2", string.Join(",", ChartManager.Instance.ReadMapList().Select(m => m.mapID)));
            Assert.NotNull(ChartManager.Instance.ReadScene("map-1"));
            Assert.Null(ChartManager.Instance.ReadScene("map-3"));
        }

        [Fact]
        public void TextsComeFromTheChineseTextTable()
        {
            Launch();
            var label = new GameObject("Text_title").AddComponent<UIText>();
            label.textID = "100504";
            Engine.Tick();
            Assert.Equal("两次输入的密码不一致", label.text);

            string text = (ChartManager.Instance.GetTextInfoByID("300309") as defaultCNTable).content;
            GameUtils.StrReplace(ref text, ChartManager.Instance.FindSceneItemChart("1025").sceneItemName);
            GameUtils.StrReplace(ref text, ChartManager.Instance.FindSceneItemChart("1025").maxCreateNum + "");
            Assert.Equal("终点最多只能放置1个", text);
        }

        [Fact]
        public void TableCellsHoldListsAndObjects()
        {
            Launch();
            AchievementInfo achievement = ChartManager.Instance.GetAchievementById("2");
            Assert.Equal("1x200 2x5", string.Join(" ", achievement.reward.Select(r => r.itemID + "x" + r.num)));
            Assert.Equal(100, ChartManager.Instance.GetItemInfoByID("1013").price.count);
            Assert.Equal("Audio_jump", ChartManager.Instance.FindAudioInfoByID(30).Audiopath);

            // a scene-item parameter's choices, as the item-parameter window reads them
            var choices = (List<MetaValue>)TableFileReader.Instance.GetCurrentAnalystd().Convert2List(typeof(List<MetaValue>), "左:0|右:1");
            Assert.Equal("左=0 右=1", string.Join(" ", choices.Select(c => c.tag + "=" + c.value)));
            Assert.Empty((List<float>)TableFileReader.Instance.GetCurrentAnalystd().Convert2List(typeof(List<float>), ""));
        }

        [Fact]
        public void LoadingASceneGoesThroughLoadingAndKeepsTheObjectsMarkedToStay()
        {
            Launch();
            GameObject center = GameCenter.Instance.gameObject;
            GameObject audio = AudioManager.Instance.gameObject;
            GameObject startTip = Host.FindPath("Canvas_Tip");

            GameCenter.Instance.LoadSceneAsync("Main");
            Engine.Tick();
            Assert.Equal("Loading", SceneManager.GetActiveScene().name);
            Assert.Contains("  Text_loading: 正在加载……", Host.ScreenLines());
            Engine.Tick();
            Assert.True(Host.FindPath("Canvas_Loading/Slider_loading").GetComponent<Slider>().value > 0f);

            Engine.Wait(1f);
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            Assert.Null(Object.FindObjectOfType<UILoaingScene>());
            Assert.True(startTip == null && Host.FindPath("Canvas_Tip") != null);
            Assert.True(center != null && audio != null);
            Assert.Same(center, GameCenter.Instance.gameObject);
            Assert.Equal("Main", GameCenter.Instance.asyLoadSceneName);
        }

        [Fact]
        public void ABannedWordFailsTheCheck()
        {
            Assert.False(GameUtils.StrCheck("你这个傻逼关卡"));
            Assert.True(GameUtils.StrCheck("我的第一个关卡"));
        }
    }
}

/*
 * A MonoBehaviour singleton that loads the game's data tables through TableFileReader in Awake and
 * restores user settings from a file. Settings stay in memory as a tag and value list until
 * SaveUserLoaclSet writes the whole list. Each local level is saved as its own file named by UUID
 * in a Maps subfolder. A separate index file is re-read and rewritten on every change. Lookups are
 * linear Finds that return null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Game.Basic.Tools;
using UnityEngine;

/// <summary>
/// 数据表、本地设置和本地关卡：挂在GameCenter上，随它常驻各场景。
/// 设置和关卡都存在Application.persistentDataPath下，用MessageData格式
/// </summary>
public class ChartManager : MonoBehaviour
{
    public static ChartManager Instance;
    //正在编辑的本地关卡，空为新关卡
    public static string selectEditMap = "";
    //奖池设置 -> 上传关卡花费的金币
    public static Dictionary<string, int> JiangchiMap = new Dictionary<string, int> { { "0", 0 }, { "1", 100 }, { "2", 500 }, { "3", 1000 } };
    //通关条件
    public static Dictionary<string, string> Condition1 = new Dictionary<string, string> { { "0", "所有角色到达终点" }, { "1", "任意一名角色到达终点" }, { "2", "两名角色到达终点" } };
    public static Dictionary<string, string> Condition2 = new Dictionary<string, string> { { "0", "不限时间" } };

    const string SetFile = "UserLocalSet.bytes";
    const string MapListFile = "MapList.bytes";

    List<TextInfo> texts;
    List<SceneItemChart> sceneItemCharts;
    List<AudioInfo> audioInfos;
    List<ItemInfo> itemInfos;
    List<AchievementInfo> achievementInfos;
    /// <summary>
    /// Initialized here rather than in Awake, so a missing settings file leaves an empty list
    /// instead of null.
    /// </summary>
    List<MetaValue> userSets = new List<MetaValue>();
    FileIO setIO;
    FileIO mapIO;

    void Awake()
    {
        Instance = this;
        TableFileReader reader = TableFileReader.Instance;
        texts = reader.LoadToBean<TextInfo>(typeof(defaultCNTable));
        sceneItemCharts = reader.LoadToBean<SceneItemChart>();
        audioInfos = reader.LoadToBean<AudioInfo>();
        itemInfos = reader.LoadToBean<ItemInfo>();
        achievementInfos = reader.LoadToBean<AchievementInfo>();
        setIO = new FileIO(Application.persistentDataPath);
        mapIO = new FileIO(Path.Combine(Application.persistentDataPath, "Maps"));
        if (setIO.HasFile(SetFile))
        {
            MessageData.CreateMessage(setIO.ReadFile(SetFile)).Pakcet2Object(userSets);
        }
    }

    public TextInfo GetTextInfoByID(string id)
    {
        return texts.Find(v => v.id == id);
    }

    public List<SceneItemChart> GetSceneItemChart()
    {
        return sceneItemCharts;
    }

    public SceneItemChart FindSceneItemChart(string id)
    {
        return sceneItemCharts.Find(v => v.id == id);
    }

    public AudioInfo FindAudioInfoByID(int id)
    {
        return audioInfos.Find(v => v.AudioID == id);
    }

    public List<ItemInfo> GetItemInfo()
    {
        return itemInfos;
    }

    public ItemInfo GetItemInfoByID(string id)
    {
        return itemInfos.Find(v => v.itemID == id);
    }

    public List<AchievementInfo> GetAchievementInfo()
    {
        return achievementInfos;
    }

    public AchievementInfo GetAchievementById(string id)
    {
        return achievementInfos.Find(v => v.achID == id);
    }

    #region 设置

    /// <summary>
    /// 读取设置，没有设置过时为""
    /// </summary>
    public string GetSetingValue(string key)
    {
        // Keys match by exact tag; if duplicates were loaded from the file, the first match wins.
        MetaValue set = userSets.Find(v => v.tag == key);
        return set == null ? "" : set.value;
    }

    /// <summary>
    /// Changes memory only; nothing persists until SaveUserLoaclSet or PutAndSaveSetingValue writes
    /// the whole list.
    /// </summary>
    public void PutSetingValue(string key, string value)
    {
        MetaValue set = userSets.Find(v => v.tag == key);
        if (set == null)
        {
            userSets.Add(new MetaValue(key, value));
        }
        else
        {
            set.value = value;
        }
    }

    public void SaveUserLoaclSet()
    {
        Save(setIO, SetFile, userSets);
    }

    public void PutAndSaveSetingValue(string key, string value)
    {
        PutSetingValue(key, value);
        SaveUserLoaclSet();
    }

    #endregion

    #region 本地关卡

    /// <summary>
    /// 还没有上传的本地关卡，按保存先后
    /// </summary>
    public List<SceneMapList> ReadMapList()
    {
        // A missing index file yields an empty list, so this method never returns null.
        List<SceneMapList> list = new List<SceneMapList>();
        if (mapIO.HasFile(MapListFile))
        {
            MessageData.CreateMessage(mapIO.ReadFile(MapListFile)).Pakcet2Object(list);
        }
        return list;
    }

    /// <summary>
    /// 保存关卡；通关过的关卡才能上传
    /// </summary>
    public void SaveScene(string mapUUID, EditSceneInfo sceneInfo, bool isPassLevel)
    {
        // The level file is written before the index, so a failure while saving the index leaves a
        // level file with no list entry.
        Save(mapIO, mapUUID, sceneInfo);
        List<SceneMapList> list = ReadMapList();
        // Saving an existing UUID updates its entry in place and keeps its position; a new UUID is
        // appended at the end.
        SceneMapList map = list.Find(v => v.mapID == mapUUID);
        if (map == null)
        {
            map = new SceneMapList();
            map.mapID = mapUUID;
            list.Add(map);
        }
        map.mapName = sceneInfo.GetMetaValue("set_LevelName");
        map.mapDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
        // isUpLoad takes isPassLevel directly, so a later save of an unpassed level clears it
        // again.
        map.isUpLoad = isPassLevel;
        Save(mapIO, MapListFile, list);
    }

    public EditSceneInfo ReadScene(string mapUUID)
    {
        // Returns null when no file exists for the UUID, whereas ReadSceneOfBytes reads without
        // checking.
        if (!mapIO.HasFile(mapUUID))
        {
            return null;
        }
        EditSceneInfo sceneInfo = new EditSceneInfo();
        MessageData.CreateMessage(mapIO.ReadFile(mapUUID)).Pakcet2Object(sceneInfo);
        return sceneInfo;
    }

    public byte[] ReadSceneOfBytes(string mapUUID)
    {
        return mapIO.ReadFile(mapUUID);
    }

    /// <summary>
    /// 关卡已上传（或删除）：从本地关卡列表中移出，关卡文件保留
    /// </summary>
    public void ChangeMapListUpLoad(string mapUUID)
    {
        List<SceneMapList> list = ReadMapList();
        // RemoveAll drops every entry with that ID; an unknown ID still rewrites the unchanged
        // list.
        list.RemoveAll(v => v.mapID == mapUUID);
        Save(mapIO, MapListFile, list);
    }

    #endregion

    void Save(FileIO io, string fileName, object data)
    {
        // Each file holds a MessageData wrapping exactly one object, which matches the single
        // Pakcet2Object call used when loading.
        MessageData message = new MessageData();
        message.AddObject(data);
        io.SaveFile(fileName, message.ToDataBytes());
    }
}

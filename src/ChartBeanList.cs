/*
 * Plain data classes for chart rows, edited scene layouts and game tables. Only EditSceneInfo
 * carries logic: it keeps key/value settings in setInfo and raw byte blocks in extraSceneDatas,
 * which are looked up by index. The classes marked Serializable can go through Unity
 * serialization, and the rest are plain holders filled by other code.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class SceneItemChart
{
    public string id;
    public string sceneItemName;
    public string itemDes;
    public string texture;
    public int batch;
    public int rule;
    public int parameter;
    public int type;
    public int maxCreateNum;
    public string audioPath;
    public int subType;
}

public class MeshItemInfo
{
    public int status;
    public Position2 pos;
}

/// <summary>
/// meshInfo, SceneInfo and setInfo start null and must be assigned before the meta methods run;
/// only extraSceneDatas is created up front.
/// </summary>
public class EditSceneInfo
{
    public List<Position2> meshInfo;
    public List<SceneItemInfo> SceneInfo;
    public List<MetaValue> setInfo;
    public List<ExtraSceneData> extraSceneDatas = new List<ExtraSceneData>();

    /// <summary>
    /// Updates or inserts by tag. List.Find returns the first MetaValue whose tag matches, so with
    /// duplicate tags only the first is changed, and a missing tag gets a new entry appended.
    /// </summary>
    public void PutMetaValue(string key, string value)
    {
        MetaValue mv = setInfo.Find((v1) => v1.tag == key);
        if (mv == null)
        {
            mv = new MetaValue();
            mv.tag = key;
            setInfo.Add(mv);
        }
        mv.value = value;
    }

    /// <summary>
    /// Returns the first matching value, or an empty string when no entry has that tag, so callers
    /// cannot tell a missing tag from one stored as empty.
    /// </summary>
    public string GetMetaValue(string key)
    {
        string value = "";
        MetaValue mv = setInfo.Find((v1) => v1.tag == key);
        if (mv != null)
        {
            value = mv.value;
        }
        return value;
    }

    /// <summary>
    /// Returns the first entry with this index in insertion order, or null when none matches.
    /// </summary>
    public ExtraSceneData GetExtraSceneData(int index)
    {
        return extraSceneDatas.Find((v) => v.index == index);
    }

    /// <summary>
    /// Appends without checking the index, so a later entry sharing an index is hidden from
    /// GetExtraSceneData.
    /// </summary>
    public void AddExtraSceneData(ExtraSceneData extraSceneData)
    {
        extraSceneDatas.Add(extraSceneData);
    }
}

public class ExtraSceneData
{
    public int index;
    public List<byte> bytes = new List<byte>();

    public ExtraSceneData()
    {

    }
    /// <summary>
    /// The List constructor copies the array, so later changes to the caller's array do not reach
    /// this data; a null array throws.
    /// </summary>
    public ExtraSceneData(int index, byte[] bytes)
    {
        this.index = index;
        this.bytes = new List<byte>(bytes);
    }
}

public class SceneSetInfo
{
    public string levelName;
    public List<int> selectCharacter;
    public int passCondition1;
    public int passCondition2;
}

[Serializable]
public class SceneItemInfo
{
    public string id;
    public Position2 pos;
    public float rotate;
    public List<MetaValue> metas;
}

[Serializable]
public class MetaValue
{
    public string tag;
    public string value;

    public MetaValue()
    {

    }
    public MetaValue(string tag, string value)
    {
        this.tag = tag;
        this.value = value;
    }
}

public class SceneItemMeta
{
    public string meta_id;
    public string item_id;
    public string meta_key;
    public string meta_value;
    public string meta_value2;
}

public class SceneMapList
{
    public string mapID;
    public string mapName;
    public string mapDate;
    public bool isUpLoad;
}

public class RoleInfo
{
    public string roleID;
    public string roleName;
    public string roleDes;
    public string roleTexture;
}

public class AudioInfo
{
    public int AudioID;
    public string Audiopath;
}

public class ItemInfo
{
    public string itemID;
    public string itemName;
    public string itemDes;
    public string texture;
    public string icon = "";
    public ItemPrice price;
    public int type;
}

public class ItemPrice
{
    public string itemID;
    public int count;
}

public class AchievementInfo
{
    public string achID;//成就ID
    public string description;//成就描述
    public int condition;//完成条件
    public List<AchievementReward> reward;//奖励
}

public class AchievementReward
{
    public string itemID;
    public int num;   //物品数量
}
public class TextInfo
{
    public string id;
    public string content;
}

public class LevelData
{
    public int LevelID;
    public int LevelSections;
    public string LevelName;
    public int NeedCoinType;
    public int NeedCoinNum;
    public int FirstRewardCoinType;
    public int FirstRewardCoinNum;
    public int NormalRewardCoinType;
    public int NormalRewardCoinNum;
    public int NextLevelID;
    public int NextSectionID;
}

public class ChartBeanList
{

}

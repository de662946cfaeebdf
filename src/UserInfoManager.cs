/*
 * Holds user, currency, item and level state as static fields reachable from Lua. It persists
 * challenge progress to challengeData.cd under AssetPath.filepath through MessageData
 * serialization. ModifyChallengeStatus loads that file, marks one level passed and saves it back.
 */
using System.Collections.Generic;
using Game.Basic.Tools;
using UnityEngine;
using XLua;

[LuaCallCSharp]
public class UserInfoManager
{
    public static UserLogin userlgoin;
    public static User user = new User();
    public static
        UserInfo userinfo = new UserInfo();
    public static List<MoneyData> mDataList = new List<MoneyData>();
    public static List<int> userHasItem = new List<int>();
    public static List<MetaValue> userMeta = new List<MetaValue>();
    public static UserLevel currentPlayLevel;
    public static RankList currentCacheRankList = null;
    public static List<UIGoldDiamItem> uigd = new List<UIGoldDiamItem>();
    public static string[] avatars = { "ui_avatar1", "ui_avatar2", "ui_avatar3", "ui_avatar4", "ui_avatar5","ui_avatar6" };
    /// <summary>
    /// CSharpCallLua lets a Lua function be bound to this delegate type.
    /// </summary>
    [CSharpCallLua]
    public delegate void Tick();

    private static FileIO fi = new FileIO(AssetPath.filepath);
    private static ChallengeData localchallengeData = null;
    public static void SaveChallengeData(ChallengeData challengeData)
    {
        MessageData md = new MessageData();
        md.AddObject(challengeData);
        fi.SaveFile("challengeData.cd", md.ToDataBytes());
    }

    public static void ModifyChallengeStatus(int levelID)
    {
        localchallengeData = LoadChallengeData();
        // If the file is missing the load returns null, so no level is found and nothing is saved.
        XUserLevelVo level = localchallengeData?.challengeLevels.Find(v1 => v1.levelId == levelID);
        if(level != null)
        {
            level.isPassed = 1;
            SaveChallengeData(localchallengeData);
        }
    }

    public static ChallengeData LoadChallengeData()
    {
        // Returns null when the file is absent; a loaded copy is also cached in
        // localchallengeData.
        ChallengeData cd = null;
        if (fi.HasFile("challengeData.cd"))
        {
            cd = new ChallengeData();
            MessageData.CreateMessage(fi.ReadFile("challengeData.cd")).Pakcet2Object(cd);
            localchallengeData = cd;
        }
        return cd;
    }

}

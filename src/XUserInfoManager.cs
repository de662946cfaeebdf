/*
 * Keeps the current player data in step with UserInfoManager.userinfo. The setter copies id, name,
 * avatar index, gold and official count into the account record, records id, name and avatar as
 * the last synced values, and saves the id under "userID". The getter compares a nonzero account
 * id with those values; on any difference it updates or rebuilds the player data and runs the
 * setter, so the next read matches.
 */
using UnityEngine;

/// <summary>
/// 玩家数据：当前登录的玩家，和本机保存的用户数据（"userID"：下次启动据此自动登录）
/// 账号登录填的是UserInfoManager.userinfo，游客登录填的是XUserInfo，两边互相补上
/// </summary>
public static class XUserInfoManager
{
    public static string[] avatars = { "ui_avatar1", "ui_avatar2", "ui_avatar3", "ui_avatar4", "ui_avatar5", "ui_avatar6" };

    private static XUserInfoData xUserInfo;
    private static int syncedId;//两边最后一次对齐时的id和名字
    private static string syncedName;
    private static string syncedHead;

    /// <summary>
    /// 当前玩家，设置时保存其id；账号登录后取自UserInfoManager.userinfo
    /// </summary>
    public static XUserInfoData XUserInfo
    {
        get
        {
            UserInfo account = UserInfoManager.userinfo;
            if (account.id != 0 && (account.id != syncedId || account.username != syncedName || account.heard != syncedHead))
            {
                //账号登录、注册或绑定后，以账号信息为准
                XUserInfoData data = xUserInfo != null && xUserInfo.id == account.id ? xUserInfo : new XUserInfoData { head = account.heard, playSynopais = "", money_one = account.gold, officialNum = account.officialNum };
                data.id = account.id;
                data.username = account.username;
                // Example: heard "3" with head "1,frame" gives "3,frame"; head "1" gives "3".
                data.head = account.heard + data.head.Substring(data.head.Split(',')[0].Length);//头像框保留
                XUserInfo = data;
            }
            return xUserInfo;
        }
        set
        {
            xUserInfo = value;
            UserInfo account = UserInfoManager.userinfo;
            account.id = value.id;
            account.username = value.username;
            account.heard = value.head.Split(',')[0];
            account.gold = value.money_one;
            account.officialNum = value.officialNum;
            syncedId = value.id;
            syncedName = value.username;
            syncedHead = account.heard;
            PlayerPrefs.SetString("userID", value.id.ToString());
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// 本机保存的用户数据，没有时为""
    /// </summary>
    public static string GetUserData(string key)
    {
        return PlayerPrefs.GetString(key, "");
    }

    /// <summary>
    /// 本地挑战进度
    /// </summary>
    public static ChallengeData LoadChallengeData()
    {
        return UserInfoManager.LoadChallengeData();
    }
}

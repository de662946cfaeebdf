using UnityEngine;

/// <summary>
/// 玩家数据：当前登录的玩家，和本机保存的用户数据（"userID"：下次启动据此自动登录）
/// </summary>
public static class XUserInfoManager
{
    public static string[] avatars = { "ui_avatar1", "ui_avatar2", "ui_avatar3", "ui_avatar4", "ui_avatar5", "ui_avatar6" };

    private static XUserInfoData xUserInfo;

    /// <summary>
    /// 当前玩家，设置时保存其id
    /// </summary>
    public static XUserInfoData XUserInfo
    {
        get
        {
            return xUserInfo;
        }
        set
        {
            xUserInfo = value;
            UserInfoManager.userinfo.username = value.username;//旧界面（如编辑器的默认关卡名）读账号登录的用户信息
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
    /// 本机保存的挑战进度，没有时为null
    /// </summary>
    public static ChallengeData LoadChallengeData()
    {
        return UserInfoManager.LoadChallengeData();
    }
}

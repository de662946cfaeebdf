/*
 * Builds endpoint URLs from a base URL that is read from PlayerPrefs on every access. A changed
 * setting therefore applies to the next URL requested. Each property appends one fixed endpoint
 * name.
 */
using UnityEngine;

/// <summary>
/// 服务器接口地址：基址取自设置"server_url"，没有设置时指向本机
/// </summary>
public static class HttpUrls
{
    public const string ServerSetting = "server_url";
    public const string DefaultServer = "http://127.0.0.1:8010/";

    public static string GetURL(string name)
    {
        // TrimEnd removes every trailing slash before exactly one is added, so a base ending in
        // '/', '//' or nothing gives the same URL.
        return PlayerPrefs.GetString(ServerSetting, DefaultServer).TrimEnd('/') + "/" + name;
    }

    public static string RegistUrl { get { return GetURL("regist"); } }
    public static string GetVerifyCode { get { return GetURL("get_verify_code"); } }
    public static string VerifyChangePassword { get { return GetURL("verify_change_password"); } }
    public static string ChangePassword { get { return GetURL("change_password"); } }
    public static string BindVisitorAccount { get { return GetURL("bind_visitor_account"); } }
    public static string GetRankListURL { get { return GetURL("get_rank_list"); } }
    public static string SearchUserURL { get { return GetURL("search_user"); } }
    public static string GetUserLevelsURL { get { return GetURL("get_user_levels"); } }
    public static string AchevementUrl { get { return GetURL("achevement"); } }
    public static string GetAchevementRewardUrl { get { return GetURL("get_achevement_reward"); } }
    public static string GetMoneyList { get { return GetURL("get_money_list"); } }
    public static string MineLevelsUrl { get { return GetURL("mine_levels"); } }
}

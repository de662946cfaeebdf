/*
 * Holds four ranking lists filled in declared field order, so reordering these fields would swap
 * which list receives which data.
 */
using System.Collections.Generic;

/// <summary>
/// 排行榜（字段顺序即服务器回包顺序）
/// </summary>
public class RankList
{
    public List<UserPriseVO> listweek = new List<UserPriseVO>();//本周设计者
    public List<UserPriseVO> listconstructor = new List<UserPriseVO>();//本周关卡
    public List<UserPriseVO> listhistory = new List<UserPriseVO>();//历史设计者
    public List<UserPriseVO> listrist = new List<UserPriseVO>();//历史关卡
}

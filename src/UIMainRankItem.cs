/*
 * One leaderboard row; info cells are reparented under infoRoot and removed by Clear before reuse.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 排行榜的一行：名次（前三名奖杯）、玩家名和若干信息格
/// </summary>
public class UIMainRankItem : MonoBehaviour
{
    public Text playerName;
    public Image rankImage;
    public Text rankText;
    public Transform infoRoot;//信息格的父节点

    public void AddRankInfoItem(Transform info)
    {
        info.SetParent(infoRoot, false);
    }

    /// <summary>
    /// 清掉上次的信息格（行会被列表回收再用）
    /// </summary>
    public void Clear()
    {
        foreach (Transform info in infoRoot)
        {
            // Destroy is deferred until the frame ends.
            Destroy(info.gameObject);
        }
    }
}

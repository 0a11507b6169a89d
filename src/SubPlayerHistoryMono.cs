using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tog_List switches between the history, match and season subviews.
/// </summary>
public class SubPlayerHistoryMono : BaseMono
{
    /// <summary>
    /// 切换界面
    /// </summary>
    public List<Toggle> Tog_List;

    /// <summary>
    /// 历史记录数据界面
    /// </summary>
    public SubSubPlayerHistoryHistoryMono historyMono;

    /// <summary>
    /// 比赛记录数据界面
    /// </summary>
    public SubSubPlayerHistoryMatchMono matchMono;

    /// <summary>
    /// 赛季记录数据界面
    /// </summary>
    public SubSubPlayerHistorySeasonMono seasonMono;
}

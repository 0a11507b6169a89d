using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the lifetime stat texts of the history tab.
/// </summary>
public class SubSubPlayerHistoryHistoryMono : BaseMono
{
    /// <summary>
    /// 总场次
    /// </summary>
    public Text Txt_AllCount;
    /// <summary>
    /// 总时长
    /// </summary>
    public Text Txt_AllTime;
    /// <summary>
    /// 总击杀
    /// </summary>
    public Text Txt_AllKill;
    /// <summary>
    /// 总死亡
    /// </summary>
    public Text Txt_AllDeath;
    /// <summary>
    /// 历史最高分
    /// </summary>
    public Text Txt_HistoryMaxScore;
    /// <summary>
    /// 高分局数
    /// </summary>
    public Text Txt_TopCount;
}

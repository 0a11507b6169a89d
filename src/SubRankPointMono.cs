using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the rank point change list.
/// </summary>
public class SubRankPointMono : BaseMono
{
    /// <summary>
    /// 排名
    /// </summary>
    public Text Txt_Number;

    /// <summary>
    /// 姓名
    /// </summary>
    public Text Txt_Name;

    /// <summary>
    /// 积分改变
    /// </summary>
    public Text Txt_Increase;

    /// <summary>
    /// 改变时间
    /// </summary>
    public Text Txt_Time;
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 跑马灯界面 loop大喇叭公告
/// </summary>
public class WndLoopHornTextMono : BaseMono
{
    public GameObject objBg;               //背景

    public Text txtLoopContent;           //跑马灯内容

    /// <summary>
    /// Speed at which the text scrolls, together with the two loop counts that limit how many times
    /// it repeats.
    /// </summary>
    public float loopSpeed = 200f;        //跑马灯移动速度

    public int loopMaxCount = 5;          //循环最大次数

    public int loopLimitCount = 2;        //循环limit次数
}

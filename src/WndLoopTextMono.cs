using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 跑马灯界面
/// </summary>
public class WndLoopTextMono : BaseMono {

    public GameObject objBg;               //背景

    public Text txtLoopContent;            //跑马灯内容

    /// <summary>
    /// No default is set here, so the speed comes from the Inspector and stays 0 if left unset.
    /// </summary>
    public float loopSpeed;                //跑马灯移动速度
}

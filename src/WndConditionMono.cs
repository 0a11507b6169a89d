using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 比赛准备前 2V2切线或掉线流程弹框
/// </summary>
public class WndConditionMono : BaseMono
{
    public GameObject objTxtBan;         //禁用时间

    public GameObject objBtnSwitch;      //切换房间

    public GameObject objTxtMismatch;   //队友未匹配到

    public GameObject objBtnCancel;      //我退出了

    public GameObject objTxtOverTime;   //超时未匹配到队友

    public GameObject objBtnBack;        //返回大厅
}

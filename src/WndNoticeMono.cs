using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 公告提示界面
/// </summary>
public class WndNoticeMono : BaseMono
{
    public GameObject objClose;         //关闭按钮

    public GameObject objBg;            //背景

    public Text txtNoticeName;          //公告标题

    public Text txtNoticeContent;       //公告内容
}

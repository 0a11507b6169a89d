using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 邮箱item界面
/// </summary>
public class WndMailItemMono : BaseMono
{
    /// <summary>
    /// 发送者
    /// </summary>
    public Text Txt_Sender;

    /// <summary>
    /// 主题
    /// </summary>
    public Text Txt_Title;

    /// <summary>
    /// 时间
    /// </summary>
    public Text Txt_Time;

    /// <summary>
    /// 新邮件
    /// </summary>
    public GameObject Obj_NewMail;

    /// <summary>
    /// 已被阅读邮件
    /// </summary>
    public GameObject Obj_HadReadMail;
}

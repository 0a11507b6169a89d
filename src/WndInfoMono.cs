using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the controls of the player info editor: name, signature, gender toggles and the name
/// change card purchase popup.
/// </summary>
public class WndInfoMono : BaseMono
{
    /// <summary>
    /// 名字输入框
    /// </summary>
    public InputField Ipt_Name;

    /// <summary>
    /// Name
    /// </summary>
    public Text Txt_Name;

    /// <summary>
    /// 签名输入框实例
    /// </summary>
    public InputField Ipt_Sign;

    /// <summary>
    /// 签名文本实例
    /// </summary>
    public Text Txt_Sin;

    /// <summary>
    /// 男 单选框
    /// </summary>
    public Toggle Tog_Man;

    /// <summary>
    /// 女单选框
    /// </summary>
    public Toggle Tog_Women;

    /// <summary>
    /// 保密 单选框
    /// </summary>
    public Toggle Tog_BaoMi;

    /// <summary>
    /// 返回按钮
    /// </summary>
    public GameObject Btn_Back;

    /// <summary>
    /// 保存
    /// </summary>
    public GameObject Btn_Save;

    /// <summary>
    /// 可改名数量
    /// </summary>
    public Text txtChangeNameCardCount;

    /// <summary>
    /// 购买名片
    /// </summary>
    public GameObject btnBuyCard;

    /// <summary>
    /// 没有改名卡 购买弹框
    /// </summary>
    public GameObject objPanelNoCard;

    /// <summary>
    /// 确认购买
    /// </summary>
    public GameObject btnBuyYes;

    /// <summary>
    /// 取消购买
    /// </summary>
    public GameObject btnBuyNo;

    /// <summary>
    /// 没有改名卡 购买弹框 关闭
    /// </summary>
    public GameObject objPanelNoCardClose;

    /// <summary>
    /// 购买背景 关闭
    /// </summary>
    public GameObject objBgClose;

}

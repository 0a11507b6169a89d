using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 邮箱详细界面
/// </summary>
public class WndMailDetailMono : BaseMono
{
    /// <summary>
    /// 发送者
    /// </summary>
    public Text Txt_Sender;

    /// <summary>
    /// 标题
    /// </summary>
    public Text Txt_Title;

    /// <summary>
    /// 内容
    /// </summary>
    public Text Txt_Content;

    /// <summary>
    /// 返回按钮
    /// </summary>
    public GameObject Btn_Return;

    /// <summary>
    /// 阅读按钮
    /// </summary>
    public GameObject Btn_Read;

    /// <summary>
    /// 删除按钮
    /// </summary>
    public GameObject Btn_Delete;

    /// <summary>
    /// Mail attachments are built under Grid_Parents from the shared reward item prefab.
    /// </summary>
    public GameObject Btn_Disable;

    public GridLayoutGroup Grid_Parents;

    public WndEventRewardItem Obj_Prefab;
}

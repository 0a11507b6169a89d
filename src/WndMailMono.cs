/*
 * References for the mail list: delete-all and return buttons, title, grid, item prefab and an
 * empty-mailbox object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 邮箱界面
/// </summary>
public class WndMailMono : BaseMono
{
    public GameObject Btn_DelectAll;

    public GameObject Btn_Return;

    public GridLayoutGroup Grid_Parent;

    public Text Txt_Title;

    /// <summary>
    /// 没有邮件
    /// </summary>
    public GameObject NoMailObj;

    public WndMailItemMono Obj_MailItem;
}

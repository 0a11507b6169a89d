/*
 * Holds the refresh confirmation popup's times and price texts, free marker, and close and refresh
 * buttons.
 */
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 刷新弹出框.
/// </summary>
public class WndShopItemConfirmMono : BaseMono
{
    public GameObject Btn_Close;//隐藏
    public Text Txt_Times;
    public Text Txt_price;
    public GameObject Obj_Free;

    public GameObject Btn_Refresh;
}

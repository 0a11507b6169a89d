/*
 * Holds the name, description and price texts of one purchase list row.
 */
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 购买商品界面common.
/// </summary>
public class WndShopItemSubPurchaseMono : BaseMono
{
    public Text Txt_Name;
    public Text Txt_Des;
    public Text Txt_Price;
}

/*
 * Holds the grid and row template of the purchase list tab.
 */
using UnityEngine.UI;
using UnityEngine;
using IO.Operations;

/// <summary>
/// 购买商品界面.
/// </summary>
public class WndShopItemPurchaseMono : BaseMono
{
    public GridLayoutGroup Obj_Grid;
    public WndShopItemSubPurchaseMono itemMono;
}

/*
 * Holds the grid, the shared trade row template and the timer text of the secret shop tab.
 */
using UnityEngine.UI;
using UnityEngine;
using IO.Operations;

/// <summary>
/// 秘密商店界面.
/// </summary>
public class WndShopItemSecretTradeMono : BaseMono
{
    public GridLayoutGroup Obj_Grid;
    public WndShopItemSubNormalTradeMono itemMono;
    public Text Txt_Time;
}

/*
 * References for the expression list: an item prefab and a grid object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 表情界面
/// </summary>
public class WndExpressionMono : BaseMono
{
    public WndExpressionItemMono prefab;

    public GameObject grid;
}

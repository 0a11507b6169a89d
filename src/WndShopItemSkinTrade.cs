/*
 * Holds the skin shop tab's category toggles, grid and row template. Each WndShopSkinTabItem pairs
 * a skin type with its toggle and selection marker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 皮肤商店界面.
/// </summary>
public class WndShopItemSkinTradeMono : BaseMono
{
    /// <summary>
    /// 皮肤目录
    /// </summary>
    public List<WndShopSkinTabItem> togList;
    public GridLayoutGroup objGrid;
    public WndShopItemSubSkinTradeMono itemMono;
}


/// <summary>
/// Serializable so Unity can show and store the togList entries in the inspector.
/// </summary>
[Serializable]
public class WndShopSkinTabItem
{
    public GameObject Obj_Select;
    public ShopSkinType _skinType;
    public GameObject Tog;
}

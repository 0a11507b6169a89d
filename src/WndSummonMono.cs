/*
 * Holds the summon window's references read by WndSummon. These are the animation root and back
 * button, balance texts, the book grid and template, per-book models, and the shop shortcut. It
 * also holds the open and buy panels with their enabled and disabled buttons, price display, and
 * reward grid and template.
 */
using Newtonsoft.Json;
using System;
using IO.Operations;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 召唤界面
/// </summary>
public class WndSummonMono : BaseMono
{
    public GameObject Obj_Anim;
    public GameObject Btn_Back;

    public Text txtCurrencyGold;
    public Text txtCurrencyDiamond;
    public Text txtCurrencyBook;

    public GameObject itemChest_Prefab;
    public GameObject itemChest_Grid;
    /// <summary>
    /// RefreshShowBook activates only the entry whose bookId equals the selected book.
    /// </summary>
    public List<BookTypeInfo> SummonBookModelList;

    public Text summonBookText;
    public GameObject goSecretShopObj;

    #region 打开购买 
    public Image imgCurrency;
    public Text txtCurrencyValue;
    public GameObject objPanelOpen;
    public GameObject objPanelBuy;
    public GameObject btnOpen;
    public GameObject btnOpenDisable;
    public GameObject btnBuy;
    public GameObject btnBuyDisable;

    public WndSummonBookRewardItemMono itemPrefab;
    public GridLayoutGroup itemGrid;
    #endregion

}

/// <summary>
/// Serializable so SummonBookModelList entries can be set in the Unity inspector.
/// </summary>
[Serializable]
public class BookTypeInfo
{
    public int bookId;
    public GameObject bookPrefab;
}

/*
 * Top-level shop window references: ticket, gold and crystal balances, close button, tab toggles,
 * the purchase, normal, secret, skin and buff panels, and the buy and refresh confirmation popups.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WndShopMono : BaseMono
{
    //货币数量
    public Text Txt_Ticket;
    public Text Txt_GoldCoin;
    public Text Txt_Crystal;

    public GameObject Btn_Close;

    //商品列表
    public List<WndShopTabItemMono> Tog_List;

    //购买商品列表
    public WndShopItemPurchaseMono PurchaseMono;

    //普通商品列表
    public WndShopItemNormalTradeMono NormalTradeMono;

    //秘密商品列表
    public WndShopItemSecretTradeMono SecretTradeMono;

    //皮肤商品
    public WndShopItemSkinTradeMono skinTradeMono;

    /// <summary>
    /// The buff shop panel builds its own rows in Start from RefBuffTradeList.
    /// </summary>
    public WndBuffShop BuffShop;

    //购买面板
    public WndShopItemBuyMono BuyMono;
    public WndShopItemConfirmMono confirmMono;
}

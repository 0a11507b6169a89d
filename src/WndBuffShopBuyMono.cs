/*
 * Purchase dialog for one buff shop item. The player picks a quantity with a slider or plus and
 * minus buttons, sees the total price, and buys. Init wires the buttons, fills the texts and sets
 * the slider range, capping it for horn and name card items so the owned count cannot pass 999.
 * OnSliderValueChange keeps the slider on whole numbers within that cap and updates the totals.
 * BuyClick checks gold or crystals before sending the purchase through MgrShop with the stored
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using IO.Operations;
using Newtonsoft.Json;

/// <summary>
/// 限时商店物品购买信息面板.
/// </summary>
public class WndBuffShopBuyMono : BaseMono
{
    public Text Txt_Name;
    public Text Txt_CurCount;
    public Image Img_Icon;
    public Slider Sld;
    public GameObject objClose;
    public GameObject objCloseBg;
    public GameObject objIncrease;
    public GameObject objDecrease;
    public GameObject Btn_Buy;
    public Text Txt_Price;
    public Image Img_PriceType;
    public Image TotalPriceIcon;
    public Text TotalPrice;
    public Text DescTxt;
    /// <summary>
    /// The item being bought, set in Init and read by every later handler.
    /// </summary>
    private BuffShopItem.BuffShopStruct _dt;
    private Action _callBack;

    /// <summary>
    /// Init ends by clearing _callBack, so the callback must be assigned after Init, as done here.
    /// Calling Init directly leaves no callback.
    /// </summary>
    public void OnInit(BuffShopItem.BuffShopStruct dt, Action _act)
    {
        this.Init(dt);
        _callBack = _act;
    }

    public void Init(BuffShopItem.BuffShopStruct dt)
    {
        this.gameObject.SetActive(true);
        CommonFunction.SetButtonClick(objClose, OnClosePanel);
        CommonFunction.SetButtonClick(objCloseBg, OnClosePanel);
        CommonFunction.SetButtonClick(Btn_Buy, BuyClick);
        CommonFunction.SetButtonClick(objIncrease, Increase);
        CommonFunction.SetButtonClick(objDecrease, Decrease);
        Sld.onValueChanged.AddListener((a) => {
            OnSliderValueChange();
        });
        _dt = dt;
        Sld.minValue = 1f;
        Sld.maxValue = 100f;
        if (dt.ItemType == BuffShopItemType.HornCount
            || dt.ItemType == BuffShopItemType.NameCardCount)
        {
            ItemInfo curItem = BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId(dt.Id);
            if (curItem != null) 
            {
                // Example: with 950 owned, 999 - 950 = 49 is below 100, so the maximum becomes 49.
                // With 800 owned, the 199 headroom leaves it at 100.
                if ((999 - curItem.count) < Sld.maxValue)
                {
                    Sld.maxValue = (999 - curItem.count);
                }
            }
        }
        // Unity's Slider clamps any assigned value into [minValue, maxValue], so this ratio (1 /
        // 100 = 0.01) ends up as 1, the starting quantity.
        Sld.value = Sld.minValue / Sld.maxValue;
        Txt_Name.text = dt.Name;
        Txt_CurCount.text = Sld.value.ToString();
        Img_Icon.sprite = dt.Icon;
        Txt_Price.text = dt.Price.ToString();
        Img_PriceType.sprite = dt.CoinIcon;
        TotalPriceIcon.sprite = dt.CoinIcon;
        // Total is quantity times unit price, rounded up; quantity 1 at price 25 shows 25.
        TotalPrice.text = Mathf.CeilToInt(Sld.value * dt.Price).ToString();
        DescTxt.text = dt.Desc;
        _callBack = null;
    }

    void OnClosePanel(GameObject go)
    {
        this.gameObject.SetActive(false);
    }

    void BuyClick(GameObject go)
    {
        // Horn and name card stacks are capped at 999. When the player already holds 999 or more,
        // a hint with the item name is shown and nothing is sent.
        if (_dt.ItemType == BuffShopItemType.HornCount
            || _dt.ItemType == BuffShopItemType.NameCardCount)
        {
            ItemInfo curItem = BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId(_dt.Id);
            if (curItem != null)
            {
                if ((999 - curItem.count) <= 0)
                {
                    string curTxt = BaseRefDataSingleton<RefLanguageList>.Instance.GetLanguage("TheCardNumIsOver");
                    curTxt = string.Format(curTxt, curItem.refItem.itemName);
                    BaseWndSingleton<WndHint, WndHintMono>.Instance.OpenAndShow(curTxt);
                    return;
                }
            }
        }
        // Affordability compares unit price times slider quantity with the matching currency. A
        // coin type other than Gold or Diamond sends nothing.
        if (_dt.CoinType == CoinType.Gold)
        {
            if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo.GoldCoin >= Sld.value * _dt.Price)
            {
                // The quantity is rounded up to a whole number before sending, and _callBack is
                // handed on to MgrShop.
                BaseMgrSingleton<MgrShop>.Instance.SendBuyBuffTradeItem(_dt.Id, Mathf.CeilToInt(Sld.value), _callBack);
            }
            else
            {
                //金币不足
                CommonFunction.ShowHint("NotEnoughGoldCoinCurrency");
            }
        }
        else if (_dt.CoinType == CoinType.Diamond)
        {
            if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Crystals >= Sld.value * _dt.Price)
            {
                BaseMgrSingleton<MgrShop>.Instance.SendBuyBuffTradeItem(_dt.Id, Mathf.CeilToInt(Sld.value), _callBack);
            }
            else
            {
                //水晶不足
                CommonFunction.ShowHint("NotEnoughCrystalCurrency");
            }
        }
        // The panel closes after every attempt that passes the stack check, whether the purchase
        // was sent or a shortfall hint was shown.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Changing Sld.value fires onValueChanged when the value actually changes, so
    /// OnSliderValueChange re-clamps the result and refreshes the texts.
    /// </summary>
    public void Decrease(GameObject go)
    {
        Sld.value -= 1;
    }

    public void Increase(GameObject go)
    {
        Sld.value += 1;
    }

    public void OnSliderValueChange()
    {
        // Rounds up, then clamps to 1..100; for example, 3.2 becomes 4.
        Sld.value = Mathf.Clamp(Mathf.CeilToInt(Sld.value), 1, 100);
        if (_dt.ItemType == BuffShopItemType.HornCount
            || _dt.ItemType == BuffShopItemType.NameCardCount)
        {
            ItemInfo curItem = BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId(_dt.Id);
            if (curItem != null)
            {
                // For horn and name card items, the upper bound tightens to the headroom below
                // 999. With 990 owned, a value of 20 is clamped to 9.
                if ((999 - curItem.count) < 100)
                {
                    Sld.value = Mathf.Clamp(Mathf.CeilToInt(Sld.value), 1, (999 - curItem.count));
                }
            }
        }
        Txt_CurCount.text = Sld.value.ToString();
        // Same rounding as in Init: the total is the quantity times the price, rounded up.
        TotalPrice.text = Mathf.CeilToInt(Sld.value * _dt.Price).ToString();
    }
}

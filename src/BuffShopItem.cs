/*
 * Shows one shop entry built from a RefBuffTrade record and opens a buy panel when the entry is
 * clicked. Init stores the record and binds the button, then calls RefreshData. RefreshData parses
 * the "type:price" string, loads the coin and item icons, and shows the held count for the two
 * count-type entries. It then rebuilds the _buff snapshot that is handed to the buy panel. Both
 * click paths refuse to open the panel when a count-type item is already held 999 or more times,
 * and show a localized hint instead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BuffShopItem : MonoBehaviour
{
    /// <summary>
    /// Snapshot passed to BuyPanel. RefreshData overwrites every field on each call, so it always
    /// reflects the last refresh.
    /// </summary>
    public struct BuffShopStruct
    {
        public int Id;
        public string Name;
        public CoinType CoinType;
        public int Price;
        public BuffShopItemType ItemType;
        public Sprite Icon;
        public Sprite CoinIcon;
        public string Desc;
    }
    public Text ItemName;
    public GameObject HadObj;
    public Text HadCount;
    public Image Icon;
    public Image CoinIcon;
    public Text PriceTxt;
    public WndBuffShopBuyMono BuyPanel;
    public GameObject Btn;
    /// <summary>
    /// Filled only by RefreshData, so it holds default values until Init has run.
    /// </summary>
    public BuffShopStruct _buff;
    public RefBuffTrade _dt;
    public void Init(RefBuffTrade dt)
    {
        _dt = dt;
        // Clears the listeners on this object's own Button before Btn is bound. Repeated Init
        // calls on a reused entry therefore don't stack handlers on that Button.
        GetComponent<Button>().onClick.RemoveAllListeners();
        CommonFunction.SetButtonClick(Btn, OnClickBtn);
        RefreshData();
        
    }
    public void RefreshData()
    {
        ItemName.text = _dt.Name;

        int cointype = 0; 
        string _coinIconName = string.Empty;
        int _price = 0;
        // Price is expected as "coinType:amount". For example, "2:150" gives cointype 2, the coin
        // icon from item 2, and PriceTxt "150". Any other number of parts leaves the price and
        // cointype at 0, and keeps the coin icon and price text from the previous refresh.
        string[] prices = _dt.Price.Split(':');
        if (prices.Length == 2)
        {
            // int.Parse throws FormatException if either part is not an integer.
            cointype = int.Parse(prices[0]);
            if (cointype == 1)
            {
                RefItem refCoin = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(1);
                _coinIconName = refCoin.itemIcon;
                
                CoinIcon.sprite = CommonFunction.loadSprite(_coinIconName);
            }
            else if (cointype == 2)
            {
                var refCoin = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(2);
                _coinIconName = refCoin.itemIcon;
                CoinIcon.sprite = CommonFunction.loadSprite(_coinIconName);
            }
            _price = int.Parse(prices[1]);
            
            PriceTxt.text = _price.ToString();
        }

        // If no item matches, Icon keeps the sprite it already had, and that sprite is still
        // copied into _buff below.
        RefItem refItemCard = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(_dt.ItemId);
        if (refItemCard != null)
        {
            Icon.sprite = CommonFunction.loadSprite(refItemCard.itemIcon);
        }
        // Only the two count-type entries show a held count. A type outside these four cases
        // leaves HadObj as it was.
        switch ((BuffShopItemType)_dt.Type)
        {
            case BuffShopItemType.GoldBuff:
                HadObj.SetActive(false);
                break;
            case BuffShopItemType.ExpBuff:
                HadObj.SetActive(false);
                break;
            case BuffShopItemType.NameCardCount:
                ItemInfo _itemCard = BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId(_dt.ItemId);
                if (_itemCard != null)
                {
                    HadCount.text = _itemCard.count.ToString();
                }
                else
                {
                    HadCount.text = "0";
                }
                HadObj.SetActive(true);
                break;
            case BuffShopItemType.HornCount:
                ItemInfo _itemHorn = BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId(_dt.ItemId);
                if (_itemHorn != null)
                {
                    HadCount.text = _itemHorn.count.ToString();
                }
                else
                {
                    HadCount.text = "0";
                }
                HadObj.SetActive(true);
                break;
        }

        _buff.Id = _dt.ItemId;
        _buff.Name = _dt.Name;
        _buff.CoinType = (CoinType)cointype;
        _buff.Price = _price;
        _buff.ItemType = (BuffShopItemType)_dt.Type;
        // Copies the sprites currently displayed, so this must run after the icon loading above.
        _buff.Icon = Icon.sprite;
        _buff.CoinIcon = CoinIcon.sprite;
        _buff.Desc = _dt.Desc;
    }

    /// <summary>
    /// Refreshes the whole buff shop first so the held counts are current before the cap check.
    /// _act is passed on to BuyPanel.OnInit.
    /// </summary>
    public void OnClickGoto(System.Action _act)
    {
        BaseWndSingleton<WndShop,WndShopMono>.Instance.mono.BuffShop.RefreshData();
        if (_dt.Type == (int)BuffShopItemType.NameCardCount || _dt.Type == (int)BuffShopItemType.HornCount)
        {
            ItemInfo _itemInfo = BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId(_dt.ItemId);
            // A null ItemInfo means none are held, so the purchase goes ahead. For example, a
            // count of 999 blocks and 998 allows. The item's name fills the hint's format
            // placeholder.
            if (_itemInfo != null && _itemInfo.count >= 999)
            {
                string _hintStr = BaseRefDataSingleton<RefLanguageList>.Instance.GetLanguage("TheCardNumIsOver");
                _hintStr = string.Format(_hintStr, _itemInfo.refItem.itemName);
                BaseWndSingleton<WndHint, WndHintMono>.Instance.OpenAndShow(_hintStr);
                return;
            }
        }

        BuyPanel.OnInit(_buff, _act);
    }

    public void OnClickBtn(GameObject go)
    {
        if (_dt.Type == (int)BuffShopItemType.NameCardCount || _dt.Type == (int)BuffShopItemType.HornCount)
        {
            ItemInfo _itemInfo = BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId(_dt.ItemId);
            if (_itemInfo != null && _itemInfo.count >= 999)
            {
                string _hintStr = BaseRefDataSingleton<RefLanguageList>.Instance.GetLanguage("TheCardNumIsOver");
                _hintStr = string.Format(_hintStr, _itemInfo.refItem.itemName);
                BaseWndSingleton<WndHint, WndHintMono>.Instance.OpenAndShow(_hintStr);
                return;
            }
        }
        // Uses the _buff from the last RefreshData. Unlike OnClickGoto, it does not refresh the
        // shop first.
        BuyPanel.Init(_buff);
    }
}

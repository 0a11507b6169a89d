/*
 * Caches the player's shop state and exchanges it with the server. This covers recharge ids, the
 * normal and secret trade offers, and which secret trades were bought. Request methods send
 * MyRecharge, MyNormalTrade, MySecretTrade or MyUsers operations. The Get and Receive handlers
 * take the replies, update the lists or the currency fields on MgrLogin's UserInfo, and pass any
 * RewardList to MgrItem. They then run the matching stored callback, refresh the buff shop or
 * broadcast UIRefreshShopCurrency. Init must run first because it creates every list the handlers
 * and InitLogout use.
 */
using System;
using System.Collections.Generic;
using IO.Operations;
using UnityEngine;

public class MgrShop : BaseMgrSingleton<MgrShop>
{
    /// <summary>
    /// Holds the RechargeId values from the recharge list reply. isFirstCharge treats any id absent
    /// here as a first charge.
    /// </summary>
    public List<RechargeInfo> rechargeList;
    public List<NormalTradeInfo> normalTradeList;
    public List<SecretTradeInfo> secretTradeList;
    /// <summary>
    /// Secret trade ids counted as bought. It is filled from the status reply and extended by
    /// GetBuySecretTrade.
    /// </summary>
    public List<int> secretTradeStatusList;

    public Action NormalTradeRefreshCallBack;
    /// <summary>
    /// These callbacks stay assigned after they run and are cleared only on logout. Each successful
    /// reply invokes whatever was last assigned.
    /// </summary>
    public Action NormalTradeBuyCallBack;
    public Action SecretTradeBuyCallBack;
    public Action GotoCallBack;

    public bool IsAutoNormalTradeRefresh;


    public void Init()
    {

        rechargeList = new List<RechargeInfo>();
        normalTradeList = new List<NormalTradeInfo>();
        secretTradeList = new List<SecretTradeInfo>();
        secretTradeStatusList = new List<int>();

        // One empty payload is reused for every request here. The secret trade GetList and
        // UpdateItem pair is the same one RefreshSecretTrade sends.
        JsonValue jsonValue = new JsonValue();
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyRecharge, MySubOperationCode.GetList, jsonValue);

        ReqNormalTradeList();
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MySecretTrade, MySubOperationCode.GetList, jsonValue);
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MySecretTrade, MySubOperationCode.UpdateItem, jsonValue);

    }

    public void InitLogout()
    {
        rechargeList.Clear();
        normalTradeList.Clear();
        secretTradeList.Clear();
        secretTradeStatusList.Clear();

        NormalTradeRefreshCallBack = null;
        NormalTradeBuyCallBack = null;
        SecretTradeBuyCallBack = null;
        GotoCallBack = null;
        IsAutoNormalTradeRefresh = false;
    }

    public void ReqNormalTradeList()
    {
        JsonValue jsonValue = new JsonValue();
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyNormalTrade, MySubOperationCode.GetList, jsonValue);
    }

    public void GetRechargeList(JsonValue jsonData)
    {
        // Rebuilt from scratch, and each element contributes only its RechargeId.
        rechargeList.Clear();
        for (int i = 0; i < jsonData.GetLength(); i++)
        {
            JsonValue jsonValue = jsonData.Get(i);
            int rechargeId = jsonValue.Get("RechargeId").GetInt();
            rechargeList.Add(new RechargeInfo(rechargeId));
        }
    }

    public void SendBuyBuffTradeItem(int buffId, int buyCount, Action _act)
    {
        // Stored before sending. ReceiveBuffShopItem runs it after any reply that gets past its
        // early returns.
        GotoCallBack = _act;
        JsonValue jsonValue = new JsonValue();
        jsonValue.Add("buffId", buffId);
        jsonValue.Add("buyCount", buyCount);
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyUsers, MySubOperationCode.BuyBuffShopItem, jsonValue);
    }

    public void ReceiveBuffShopItem(JsonValue _value)
    {
        JsonValue _jsonValue = _value.Get(0);
        int type = _jsonValue.Get("Type").GetInt();
        int ReturnValue = _jsonValue.Get("ReturnValue").GetInt();
        int Result = _jsonValue.Get("Result").GetInt();

        // -2 and -1 stop with a not-enough-currency hint. -9 looks up the capped item for
        // HornCount or NameCardCount and shows its name in the over-limit message. A -9 with any
        // other type, and every other Result value, falls through to the switch below.
        if (Result == -2)
        {
            //钻石不足
            CommonFunction.ShowHint("NotEnoughGoldCoinCurrency");
            return;
        }
        else if (Result == -1)
        {
            //水晶不足
            CommonFunction.ShowHint("NotEnoughCrystalCurrency");
            return;
        }
        else if (Result == -9)
        {
            //卡牌数量过大
            RefItem refItem = null;

            if (type == (int)BuffShopItemType.HornCount)
            {
                refItem = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(108);
            }
            else if (type == (int)BuffShopItemType.NameCardCount)
            {
                refItem = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(107);
            }
            if (refItem != null)
            {
                string _str = BaseRefDataSingleton<RefLanguageList>.Instance.GetLanguage("TheCardNumIsOver");
                _str = string.Format(_str, refItem.itemName);
                BaseWndSingleton<WndHint, WndHintMono>.Instance.OpenAndShow(_str);
                return;
            }
        }

        // Buff types overwrite the stored buff time with ReturnValue. Card count types add
        // RewardList to the inventory with the true flag and show it. Other types change nothing
        // here, but the buff shop still refreshes and GotoCallBack still runs.
        switch ((BuffShopItemType)type)
        {
            case BuffShopItemType.GoldBuff:
                BaseMgrSingleton<MgrLogin>.Instance.UserInfo.GoldBuffTime = ReturnValue;
                CommonFunction.ShowHit("BuyBuffSuccess", "双倍金币加成");

                break;
            case BuffShopItemType.ExpBuff:
                BaseMgrSingleton<MgrLogin>.Instance.UserInfo.ExpBuffTime = ReturnValue;
                CommonFunction.ShowHit("BuyBuffSuccess", "双倍经验加成");

                break;
            case BuffShopItemType.NameCardCount:
            case BuffShopItemType.HornCount:
                JsonValue jsonValue = _jsonValue.Get("RewardList");
                BaseMgrSingleton<MgrItem>.Instance.GetRewardListForMy(jsonValue, true);
                BaseMgrSingleton<MgrItem>.Instance.GetRewardListForShow(jsonValue, false);

                break;
     
        }
        BaseWndSingleton<WndShop, WndShopMono>.Instance.mono.BuffShop.RefreshData();
        GotoCallBack?.Invoke();
    }

    public void GetNormalTradeList(JsonValue jsonData)
    {
        // Replaced from scratch by each list reply. Id and NormalTradeId are kept separately, and
        // GetNormalTradeInfo matches on NormalTradeId.
        normalTradeList.Clear();
        for (int i = 0; i < jsonData.GetLength(); i++)
        {
            JsonValue jsonValue = jsonData.Get(i);
            int Id = jsonValue.Get("Id").GetInt();
            int NormalTradeId = jsonValue.Get("NormalTradeId").GetInt();
            int NormalTradeItemId = jsonValue.Get("NormalTradeItemId").GetInt();
            int NormalTradeCount = jsonValue.Get("NormalTradeCount").GetInt();
            int NormalTradePrice = jsonValue.Get("NormalTradePrice").GetInt();
            int NormalTradePriceType = jsonValue.Get("NormalTradePriceType").GetInt();
            int NormalTradeHasBuy = jsonValue.Get("NormalTradeHasBuy").GetInt();

            normalTradeList.Add(new NormalTradeInfo(Id, NormalTradeId, NormalTradeItemId, NormalTradeCount,
                NormalTradePrice, NormalTradePriceType, NormalTradeHasBuy));
        }
    }

    public void GetSecretTradeList(JsonValue jsonData)
    {
        secretTradeList.Clear();
        for (int i = 0; i < jsonData.GetLength(); i++)
        {
            JsonValue jsonValue = jsonData.Get(i);
            int SecretTradeId = jsonValue.Get("SecretTradeId").GetInt();
            // Reward and price arrive as strings and are passed to SecretTradeInfo unparsed.
            string SecretTradeItemReward = jsonValue.Get("SecretTradeItemReward").GetString();
            string SecretTradePrice = jsonValue.Get("SecretTradePrice").GetString();

            secretTradeList.Add(new SecretTradeInfo(SecretTradeId, SecretTradeItemReward, SecretTradePrice));
        }
    }
    public void GetSecretTradeStatusList(JsonValue jsonData)
    {
        // Only each element's SecretTradeId is kept. SecretTradeIsBuy checks membership in this
        // list.
        secretTradeStatusList.Clear();
        for (int i = 0; i < jsonData.GetLength(); i++)
        {
            JsonValue jsonValue = jsonData.Get(i);
            int SecretTradeId = jsonValue.Get("SecretTradeId").GetInt();
            secretTradeStatusList.Add(SecretTradeId);
        }
    }

    public void GetBuyNormalTrade(JsonValue jsonData)
    {
        JsonValue jsonValue = jsonData.Get(0);
        int result = jsonValue.Get("result").GetInt();
        // On result 1, the paying currency is set to the server's absolute value. itemType 0
        // updates GoldCoin from currency1, 1 updates Crystals from currency2, and any other type
        // leaves balances alone. Any result other than 1 shows errorMsg as a hint.
        if (result == 1)
        {
            int itemType = jsonValue.Get("itemType").GetInt();
            switch (itemType)
            {
                case 0://硬币
                    BaseMgrSingleton<MgrLogin>.Instance.UserInfo.GoldCoin = jsonValue.Get("currency1").GetInt();
                    break;
                case 1://水晶
                    BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Crystals = jsonValue.Get("currency2").GetInt();
                    break;
            }
            int tradeId = jsonValue.Get("tradeId").GetInt();
            // Marks the cached offer bought by matching tradeId against NormalTradeId. If none
            // matches, only currencies and rewards change.
            NormalTradeInfo normalTradeInfo = GetNormalTradeInfo(tradeId);
            if (normalTradeInfo != null)
            {
                normalTradeInfo.NormalTradeHasBuy = 1;
            }

            MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshShopCurrency);

            JsonValue _JsonValue = jsonValue.Get("RewardList");
            //奖励
            BaseMgrSingleton<MgrItem>.Instance.GetRewardListForMy(_JsonValue, false);
            BaseMgrSingleton<MgrItem>.Instance.GetRewardListForShow(_JsonValue, false);
            
            NormalTradeBuyCallBack?.Invoke();
        }
        else
        {
            string errorMsg = jsonValue.Get("errorMsg").GetString();
            CommonFunction.ShowHint(errorMsg);
        }

    }

    public void GetBuySecretTrade(JsonValue jsonData)
    {
        JsonValue jsonValue = jsonData.Get(0);
        int result = jsonValue.Get("result").GetInt();
        if (result == 1)
        {
            int itemType = jsonValue.Get("itemType").GetInt();
            // Item types are numbered differently from normal trades here. 0 sets the currency
            // whose type is itemId from currency4, 1 sets GoldCoin, and 2 sets Crystals.
            switch (itemType)
            {
                case 0://道具
                    int id = jsonValue.Get("itemId").GetInt();
                    BaseMgrSingleton<MgrCurrency>.Instance.SetCurrencyValueByCurrencyType(id, jsonValue.Get("currency4").GetInt());
                    break;
                case 1://钻石
                    BaseMgrSingleton<MgrLogin>.Instance.UserInfo.GoldCoin = jsonValue.Get("currency1").GetInt();
                    break;
                case 2://水晶
                    BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Crystals = jsonValue.Get("currency2").GetInt();
                    break;

            }
            int tradeId = jsonValue.Get("tradeId").GetInt();
            // Adding only when absent keeps each bought id once, even if replies for one trade
            // repeat.
            if (!secretTradeStatusList.Contains(tradeId))
            {
                secretTradeStatusList.Add(tradeId);
            }

            MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshShopCurrency);
            JsonValue _JsonValue = jsonValue.Get("RewardList");
            //奖励
            BaseMgrSingleton<MgrItem>.Instance.GetRewardListForMy(_JsonValue, false);
            BaseMgrSingleton<MgrItem>.Instance.GetRewardListForShow(_JsonValue, false);

            SecretTradeBuyCallBack?.Invoke();
        }
        else
        {
            string errorMsg = jsonValue.Get("errorMsg").GetString();
            CommonFunction.ShowHint(errorMsg);
        }
    }

    public void RefreshNormalTrade()
    {
        JsonValue jsonValue = new JsonValue();
        // Refreshing normal trades uses the UpdateItem sub-operation, and buying uses DeleteItem.
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyNormalTrade, MySubOperationCode.UpdateItem, jsonValue);
    }

    public void RefreshSecretTrade()
    {
        JsonValue jsonValue = new JsonValue();
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MySecretTrade, MySubOperationCode.GetList, jsonValue);
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MySecretTrade, MySubOperationCode.UpdateItem, jsonValue);

    }

    public void BuyNormalTrade(int _uId)
    {
        JsonValue jsonValue = new JsonValue();
        // Sent under the key uId, while BuySecretTrade uses TradeId.
        jsonValue.Add("uId", _uId);
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyNormalTrade, MySubOperationCode.DeleteItem, jsonValue);

    }

    public void BuySecretTrade(int _uId)
    {
        JsonValue jsonValue = new JsonValue();
        jsonValue.Add("TradeId", _uId);
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MySecretTrade, MySubOperationCode.DeleteItem, jsonValue);
    }

    public bool isFirstCharge(int _refRechargeId)
    {
        // Returns true unless the id is already listed, so an empty or not yet loaded list reports
        // every id as a first charge.
        for (int i = 0; i < rechargeList.Count; i++)
        {
            if (rechargeList[i].rechargeId == _refRechargeId)
            {
                return false;
            }
        }
        return true;
    }

    NormalTradeInfo GetNormalTradeInfo(int _uId)
    {
        // Matches _uId against NormalTradeId, not Id, and returns null when no offer matches.
        for (int i = 0; i < normalTradeList.Count; i++)
        {
            if (normalTradeList[i].NormalTradeId == _uId)
            {
                return normalTradeList[i];
            }
        }
        return null;
    }

    public bool SecretTradeIsBuy(int _SecretTradeId)
    {
        return secretTradeStatusList.Contains(_SecretTradeId);
    }
}

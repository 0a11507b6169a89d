/*
 * Sends a wallet purchase request and applies the server's reply. On success it unlocks and
 * selects the bought hero skin, updates the player's currencies, shows the reward and refreshes
 * whichever related windows are open; a reply with Result 0 only shows its error message.
 */
using IO.Operations;
using System.Collections.Generic;
using UnityEngine;
public class MgrWalletBuy : BaseMgrSingleton<MgrWalletBuy>
{
    public void Init()
    {
    }

    /// <summary>
    /// Both values go out as one JSON object under MyWalletBuy with sub-code AddItem.
    /// </summary>
    public void ReqWalletBuyInfo(int _buyType, int _itemId)
    {
        JsonValue buy = new JsonValue();
        buy.Add("BuyType", _buyType);
        buy.Add("ItemId", _itemId);
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyWalletBuy, MySubOperationCode.AddItem, buy,true);
    }

    public void ResWalletBuyInfoResult(JsonValue json)
    {
        // The reply is read from its first element, and every field below comes from that object.
        json = json.Get(0);
        int result = json.Get("Result").GetInt();
        if (result == 0)
        {
            string errmsg = json.Get("ErrorMsg").GetString();
            BaseWndSingleton<WndHint, WndHintMono>.Instance.OpenAndShow(errmsg);
            return;
        }
        int heroId = json.Get("HeroId").GetInt();
        int heroSkinId = json.Get("HeroSkinId").GetInt();
        // heroId picks the hero that receives the skin, while the skin id serves as the hero to
        // unlock and as the table key for the reward.
        HeroInfo heroinfo = BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo(heroId);
        BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curHero = heroinfo;
        BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curHeroSkinId = heroSkinId;
        //设置皮肤解锁
        BaseMgrSingleton<MgrHero>.Instance.AddHeroByHeroId(heroSkinId, heroSkinId);
        //英雄选中皮肤
        BaseMgrSingleton<MgrHero>.Instance.UpdateHeroByHeroId(heroId, heroSkinId);
        BaseMgrSingleton<MgrHero>.Instance.ReqHeroUpdateSkin(heroSkinId);
        RefHero heroinfoRef = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(heroSkinId);
        // Currencies are overwritten with the server's totals rather than adjusted locally.
        BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Crystals = json.Get("Crystals").GetInt();
        BaseMgrSingleton<MgrLogin>.Instance.UserInfo.GoldCoin = json.Get("GoldCoin").GetInt();
        MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshPlayerInfo);
        MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshShopCurrency);
        // With no table entry for the skin id, no reward window opens, though the unlock and
        // currency changes above are already applied.
        if (heroinfoRef != null)
        {
            List<RewardInfo> rewards = new List<RewardInfo>();
            RewardInfo reward = new RewardInfo();
            if (heroinfoRef.heroType == HeroType.NORMAL)
            {
                reward.itemType = 3;
            }
            else
            {
                reward.itemType = 9;
            }
            reward.itemId = heroinfoRef.heroId;
            reward.itemConvertValue = 0;
            rewards.Add(reward);
            BaseWndSingleton<WndReward, WndRewardMono>.Instance.SetRewardAndOpen(rewards, true, false);
        }
        // The skin purchase window is closed, and each other window is refreshed only if it is
        // open.
        if (BaseWndSingleton<SubWndHeroSkinBuy, WndHeroSkinBuyMono>.Instance.isOpen)
        {
            BaseWndSingleton<SubWndHeroSkinBuy, WndHeroSkinBuyMono>.Instance.OnClose();
        }
        if (BaseWndSingleton<WndShop, WndShopMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndShop, WndShopMono>.Instance.RefreshSkinShop();
        }
        if (BaseWndSingleton<WndHeroEdit, WndHeroEditMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndHeroEdit, WndHeroEditMono>.Instance.SetInfo();
        }
        if (BaseWndSingleton<WndRobotMatch, WndRobotMatchMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndRobotMatch, WndRobotMatchMono>.Instance.SetInfo();
        }
    }
}

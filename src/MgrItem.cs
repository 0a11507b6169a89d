/*
 * Keeps the player's bag as a list of ItemInfo entries, one per itemId, and folds server payloads
 * into it. Init creates the list and sends the bag request. GetItemList, UpdateItemByItemId and
 * GetRewardListForMy merge entries by looking them up with GetItemInfo, then append new ones or
 * update the existing one; some entry kinds go to the hero, skill, currency and expression
 * managers instead. Each of these three merge methods ends in RemindItemByPanel, which recomputes
 * the three red-dot flags from the current bag and passes them to the common window. InitLogout
 * empties the list and clears initDown.
 */
using System.Collections.Generic;
using IO.Operations;

public class MgrItem : BaseMgrSingleton<MgrItem>
{
    /// <summary>
    /// Bag contents, created by Init. The merge methods keep at most one entry per itemId because
    /// they append only after GetItemInfo finds no match.
    /// </summary>
    public List<ItemInfo> itemList;
    /// <summary>
    /// Set to true at the end of GetItemList, even when the payload was empty, and back to false by
    /// InitLogout.
    /// </summary>
    public bool initDown;

    public void Init()
    {
        // A new list is created on each call, so entries from an earlier session are dropped
        // before the request goes out.
        itemList = new List<ItemInfo>();
        ReqItemList();
    }

    public void InitLogout()
    {
        // Assumes Init has already created itemList, since Clear on a null list throws.
        itemList.Clear();
        initDown = false;
    }

    /// <summary>
    /// 请求背包道具
    /// </summary>
    public void ReqItemList()
    {
        JsonValue jv = new JsonValue();
        // The request carries an empty JSON object.
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyItems, MySubOperationCode.GetList, jv, true);
    }

    public void SendAddItem(ItemInfo _itemInfo)
    {
    }

    public void GetItemList(JsonValue jsonData)
    {
        // Each element is handled on its own. An element that carries SummonType is routed by that
        // value and skips the plain merge below through the continue.
        for (int i = 0; i < jsonData.GetLength(); ++i)
        {
            JsonValue jurr = jsonData.Get(i);
            if (!jurr.Get("SummonType").IsNull())
            {
                // SummonType 0 merges into the bag like a plain item. 1 and 2 add a new hero or
                // skill to those managers only when IsExchange is 0. 3 asks the server for fresh
                // currency, 4 has MgrCurrency request its list, and any other value is dropped.
                switch (jurr.Get("SummonType").GetInt())
                {
                    case 0:
                        // An existing entry is refreshed in place with ResetInfo rather than
                        // replaced, so the same object stays in the list.
                        ItemInfo itemInfo = GetItemInfo(jurr.Get("ItemId").GetInt());
                        if (itemInfo == null)
                        {
                            itemInfo = CommomJsonToObj.GetItemInfo(jurr);
                            itemList.Add(itemInfo);
                        }
                        else
                            itemInfo.ResetInfo(jurr);
                        break;
                    case 1:
                        //背包中没有英雄，这里走处理英雄代码
                        if (jurr.Get("IsExchange").GetInt() == 0)
                        {
                            HeroInfo heroInfo = new HeroInfo(jurr.Get("ItemId").GetInt(), MgrLogin.Instance.UserInfo.Id, jurr.Get("ItemGetTime").GetInt(), jurr.Get("ItemId").GetInt());
                            MgrHero.Instance.list.Add(heroInfo);
                        }
                        break;
                    case 2:
                        //背包中没有语音，这里走处理语音代码
                        if (jurr.Get("IsExchange").GetInt() == 0)
                        {
                            SkillInfo skillInfo = new SkillInfo(0, jurr.Get("ItemId").GetInt(), MgrLogin.Instance.UserInfo.Id, jurr.Get("ItemGetTime").GetInt());
                            MgrSkill.Instance.list.Add(skillInfo);
                        }
                        break;
                    case 3:
                        MgrLogin.Instance.RequestFreshCurrency();
                        break;
                    case 4:
                        MgrCurrency.Instance.OnRequestList();
                        break;
                }
                continue;
            }

            // Elements without SummonType go through the same lookup, then append or reset.
            ItemInfo info = GetItemInfo(jurr.Get("ItemId").GetInt());
            if (info == null)
            {
                info = CommomJsonToObj.GetItemInfo(jurr);
                itemList.Add(info);
            }
            else
                info.ResetInfo(jurr);
        }
        // Red dots are recomputed once after the whole payload is merged, and only then does
        // initDown mark the bag as loaded.
        RemindItemByPanel();
        initDown = true;
    }

    /// <summary>
    /// _flag gates only the gold coin and crystal changes. Currency, hero, skill, expression and
    /// bag updates happen either way.
    /// </summary>
    public void GetRewardListForMy(JsonValue jsonData, bool _flag)
    {
        for (int i = 0; i < jsonData.GetLength(); ++i)
        {
            JsonValue jurr = jsonData.Get(i);
            if (jurr.IsNull())
                continue;

            int type = jurr.Get("ItemType").GetInt();
            int convertType = jurr.Get("ItemConvertType").GetInt();   //1--goldcoin    2--crystal

            int id = jurr.Get("ItemId").GetInt();                          //道具自身数据
            int val = jurr.Get("ItemValue").GetInt();                    //获得道具数量

            int isConvert = jurr.Get("ItemIsConvert").GetInt();                    //是否道具转换
            int convertVal = jurr.Get("ItemConvertValue").GetInt();                    //转换道具数量

            // A converted entry adds ItemConvertValue instead of the item. With ItemConvertType 1
            // it goes to GoldCoin and with any other type to Crystals; e.g. convertType 2,
            // convertVal 50 and _flag true raise Crystals by 50, while _flag false changes
            // nothing.
            if (isConvert == 1)
            {
                if (_flag)
                {
                    if (convertType == 1)
                        MgrLogin.Instance.UserInfo.GoldCoin += convertVal;
                    else
                        MgrLogin.Instance.UserInfo.Crystals += convertVal;
                }
            }
            else
            {
                // ItemType picks the receiver: 0 currency, 1 gold coin, 2 crystals, 3 hero, 4
                // skill, 5 expression, and 9 a fresh hero list request. Types not listed are
                // ignored.
                switch (type)
                {
                    case 0:
                        var ct = MgrCurrency.Instance.ThisCurrencyHas(id);
                        MgrCurrency.Instance.AddCurrencyInfo(id, val);
                        break;
                    case 1:
                        if (_flag)
                        {
                            MgrLogin.Instance.UserInfo.GoldCoin += val;
                        }
                        break;
                    case 2:
                        if (_flag)
                        {
                            MgrLogin.Instance.UserInfo.Crystals += val;
                        }
                        break;
                    case 3:
                        MgrHero.Instance.AddHeroByHeroId(id, id);
                        break;
                    case 4:
                        MgrSkill.Instance.AddSkillBySkillId(id);
                        break;
                    case 5:
                        MgrExpression.Instance.AddExpressionInfoByExpressionId(id);
                        break;
                    // These types check the buff trade table first. A match with Type 1 or 2 is
                    // not stored in the bag. Anything else, including an id missing from the
                    // table, adds ItemValue to the bag, e.g. an existing count of 2 plus val 3
                    // gives 5, or a new entry starts at 3.
                    case 6:
                    case 7:
                    case 8:
                    case 10:
                    case 11:
                        RefBuffTrade refInfo = BaseRefDataSingleton<RefBuffTradeList>.Instance.GetBuffById(id);
                        if (refInfo != null && (refInfo.Type == 1 || refInfo.Type == 2))
                        {
                            break;
                        }
                        else
                        {
                            ItemInfo ii = GetItemInfo(id);
                            if (ii == null)
                            {
                                ii = new ItemInfo(id, val);
                                itemList.Add(ii);
                            }
                            else
                                ii.count += val;
                        }
                        break;
                    case 9:
                        MgrHero.Instance.ReqHeroList();
                        break;
                }
            }
        }

        // Sent after the loop so player info views pick up all coin and crystal changes at once.
        MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshPlayerInfo);
        RemindItemByPanel();
    }

    /// <summary>
    /// Null elements are skipped, and the reward window opens with whatever remains, even an empty
    /// list.
    /// </summary>
    public void GetRewardList(JsonValue jsonData)
    {
        List<RewardInfo> _infoList = new List<RewardInfo>();

        for (int i = 0; i < jsonData.GetLength(); ++i)
        {
            JsonValue jurr = jsonData.Get(i);
            if (jurr.IsNull())
                continue;

            RewardInfo info = new RewardInfo(jurr);
            _infoList.Add(info);
        }

        BaseWndSingleton<WndReward, WndRewardMono>.Instance.SetRewardAndOpen(_infoList, false, false, 0);
    }

    /// <summary>
    /// Unlike GetRewardList it does not skip null elements and builds each RewardInfo with the
    /// extra true argument. _bookId reaches the window only when _bol is true; otherwise 0 is
    /// passed.
    /// </summary>
    public void GetRewardListForShow(JsonValue jsonData, bool _bol = false, int _bookId = 0)
    {
        List<RewardInfo> _infoList = new List<RewardInfo>();

        for (int i = 0; i < jsonData.GetLength(); ++i)
        {
            RewardInfo info = new RewardInfo(jsonData.Get(i), true);
            _infoList.Add(info);
        }

        if(_bol)
            BaseWndSingleton<WndReward, WndRewardMono>.Instance.SetRewardAndOpen(_infoList, true, true, _bookId);
        else
            BaseWndSingleton<WndReward, WndRewardMono>.Instance.SetRewardAndOpen(_infoList, true, false, 0);
    }

    public void UpdateItemByItemId(JsonValue jsonData)
    {
        ItemInfo info;
        // Only the first element of the payload is read; any further elements are ignored.
        JsonValue jurr = jsonData.Get(0);
        info = GetItemInfo(jurr.Get("ItemId").GetInt());
        if (info == null)
        {
            info = CommomJsonToObj.GetItemInfo(jurr);
            itemList.Add(info);
        }
        else
            info.ResetInfo(jurr);
        //背包道具增量时刷新红点
        RemindItemByPanel();
    }

    /// <summary>
    /// Linear scan that returns the first entry whose itemId matches, or null when none does.
    /// </summary>
    public ItemInfo GetItemInfo(int _id)
    {
        for (int i = 0; i < itemList.Count; ++i)
        {
            if (_id == itemList[i].itemId)
            {
                return itemList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 红点
    /// </summary>
    public void RemindItemByPanel()
    {
        // Each flag turns true at most once, after which later items of that kind skip their
        // lookups. A hero or skill chip counts only when that manager's list is non-empty, the
        // player does not yet own the target named by itemCompoundId, and the chip count reaches
        // the exchange cost; e.g. 30 chips against a heroExchangeCost of 30 set a. Any summon book
        // with a count above 0 sets c.
        bool a = false;//英雄
        bool b = false;//技能
        bool c = false;//召唤
        foreach (var item in itemList)
        {
            // Entries without reference data cannot be classified, so they are skipped.
            if (item == null || item.refItem == null)
                continue;
            if (item.refItem.itemType == ItemType.HeroChip)
            {
                if (!a && MgrHero.Instance.list.Count > 0)
                {
                    HeroInfo hero = MgrHero.Instance.GetHeroInfo(item.refItem.itemCompoundId);
                    if (hero == null)
                    {
                        RefHero refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(item.refItem.itemCompoundId);
                        if (refHero != null)
                        {
                            if (item.count >= refHero.heroExchangeCost)
                            {
                                a = true;
                            }
                        }
                    }
                }
            }
            else if (item.refItem.itemType == ItemType.SkillChip)
            {
                if (!b && MgrSkill.Instance.list.Count > 0)
                {
                    SkillInfo skill = MgrSkill.Instance.GetSkillInfo(item.refItem.itemCompoundId);
                    if (skill == null)
                    {
                        RefSkill refSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(item.refItem.itemCompoundId);
                        if (refSkill != null)
                        {
                            if (item.count >= refSkill.skillExchangeCost)
                            {
                                b = true;
                            }
                        }
                    }
                }
            }
            else if (item.refItem.itemType == ItemType.SummonBook)
            {
                if (!c && item.count > 0)
                {
                    c = true;
                }
            }
        }
        // All three flags are passed on every call, including the ones left false.
        BaseWndSingleton<WndCommon, WndCommonMono>.Instance.RefreshBtnDot(a, b, c);
    }

    /// <summary>
    /// Same scan as GetItemInfo: the first match by itemId, or null.
    /// </summary>
    public ItemInfo GetItemInfoByItemId(int _itemId)
    {
        for (int i = 0; i < itemList.Count; ++i)
        {
            if (_itemId == itemList[i].itemId)
            {
                return itemList[i];
            }
        }
        return null;
    }
}

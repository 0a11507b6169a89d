/*
 * Holds the skin shop table as a singleton list. Rows arrive from the "refSkinTradeList" asset in
 * one of two ways: Add appends a whole JSON array, or AddKey starts a row that the following
 * AddValue calls fill field by field. GetRefSkinTradeById looks a row up by skinTradeId.
 * GetSortList builds the shop display order from the list: it filters, sorts by quality, then
 * groups the rows as new, limited and the rest. InitLogout empties everything so that a later load
 * starts fresh.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using System.Linq;

public class RefSkinTradeList : BaseRefDataSingleton<RefSkinTradeList>
{
    /// <summary>
    /// Row currently being filled. AddKey sets it and AddValue writes into it, so AddValue needs a
    /// preceding AddKey.
    /// </summary>
    private RefSkinTrade tempRef = null;
    public List<RefSkinTrade> refList = new List<RefSkinTrade>() { };

    /// <summary>
    /// Drops both the loaded rows and the half-built row, so nothing survives into the next
    /// session's load.
    /// </summary>
    public void InitLogout()
    {
        refList.Clear();
        tempRef = null;
    }
    protected override string AssetPath
    {
        get
        {
            return "refSkinTradeList";
        }
    }
    protected override void Add(string dt)
    {
        // Appends to the existing rows instead of replacing them, so loading the same data twice
        // gives duplicate rows.
        RefSkinTrade[] dtList = JsonConvert.DeserializeObject<RefSkinTrade[]>(dt);
        refList.AddRange(dtList);
    }

    /// <summary>
    /// The row is added to the list before its values are set; the key becomes id, and an "Id"
    /// field can overwrite it later.
    /// </summary>
    protected override void AddKey(int _id)
    {
        tempRef = new RefSkinTrade();
        refList.Add(tempRef);
        tempRef.id = _id;

    }

    /// <summary>
    /// Field names that match no case are silently ignored.
    /// </summary>
    protected override void AddValue(string _name, JsonValue _value)
    {
        switch (_name)
        {
            case "Id": tempRef.id = _value.GetInt(); break;
            case "SkinTradeId": tempRef.skinTradeId = _value.GetInt(); break;
            case "SkinTradeCount": tempRef.skinTradeCount = _value.GetInt(); break;
            case "SkinIcon": tempRef.skinIcon = _value.GetString(); break;
            case "SkinTradeType": tempRef.skinTradeType = _value.GetInt(); break;
            case "SkinBuyType": tempRef.skinBuyType = _value.GetInt(); break;
            case "SkinBuyForCrystals": tempRef.skinBuyForCrystals = _value.GetInt(); break;
            case "SkinBuyForGoin": tempRef.skinBuyForGoin = _value.GetInt(); break;
            case "SkinForSaiJi": tempRef.skinForSaiJi = _value.GetString(); break;
            case "SkinLimit": tempRef.skinLimit = _value.GetString(); break;
            case "SkinStartDt": tempRef.skinStartDt = _value.GetString(); break;
            case "SkinNewDays": tempRef.skinNewDays = _value.GetInt(); break;
            case "SkinQuality": tempRef.skinQuality = _value.GetInt(); break;
        }
    }

    /// <summary>
    /// Matches on skinTradeId, not id, and returns the first hit, or null when nothing matches.
    /// </summary>
    public RefSkinTrade GetRefSkinTradeById(int _id)
    {
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].skinTradeId == _id)
            {
                return refList[i];
            }
        }

        return null;
    }


    /// <summary>
    /// For NOHAVE, rows whose skinTradeId already has a HeroInfo are skipped; any other type keeps
    /// every non-null row.
    /// </summary>
    public List<RefSkinTrade>GetSortList(ShopSkinType _shopSkinType)
    {
        List<RefSkinTrade> skinTrades = new List<RefSkinTrade>();
        for(int i = 0; i < refList.Count; i++)
        {
            RefSkinTrade item = refList[i];
            if (item == null)
                continue;
            if(_shopSkinType == ShopSkinType.NOHAVE)
            {
                HeroInfo info = BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo(item.skinTradeId);
                if (info != null)
                    continue;
            }
            skinTrades.Add(item);
        }

        // Sorts by skinQuality, highest first. List.Sort is not stable, so rows with equal quality
        // may come out in any order.
        skinTrades.Sort((RefSkinTrade Refhero1, RefSkinTrade Refhero2) => Refhero2.skinQuality.CompareTo(Refhero1.skinQuality));
        List<RefSkinTrade> trades = new List<RefSkinTrade>();
        // First pass picks the new skins: the whole days from today to skinStartDt plus
        // skinNewDays must be above 0. For example, a start date 3 days ago with skinNewDays 7
        // gives -3 + 7 = 4, so the row counts as new.
        foreach(var item in skinTrades)
        {
            // An empty or unparsable skinStartDt makes DateTime.Parse throw, which aborts the
            // whole sort.
            DateTime userTime = DateTime.Parse(item.skinStartDt);
            // Formatting and then reparsing today's date gives midnight, so the difference counts
            // whole calendar days; TimeSpan.Days truncates toward zero.
            DateTime curTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd"));
            TimeSpan timeSPan = userTime.Subtract(curTime);
            int leftTime = timeSPan.Days + item.skinNewDays;
            if(leftTime > 0)
            {
                trades.Add(item);
            }
        }
        // Second pass picks type 9 rows that are not already placed and whose skinLimit lies at
        // least one full day ahead.
        foreach(var item in skinTrades)
        {
            // Contains compares references here, since RefSkinTrade shows no Equals override.
            if(!trades.Contains(item)&&item.skinTradeType == 9)
            {
                DateTime userTime2 = DateTime.Parse(item.skinLimit);
                DateTime curTime2 = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd"));
                TimeSpan timeSPan2 = userTime2.Subtract(curTime2);
                // Days > 0 needs 24 hours or more; a skinLimit of tomorrow gives 1, while today
                // gives 0 and is left out.
                if(timeSPan2.Days > 0)
                {
                    trades.Add(item);
                }
            }
        }
        // Last pass appends every row not placed yet. Each pass walks skinTrades, so the quality
        // order holds within each group.
        foreach(var item in skinTrades)
        {
            if (!trades.Contains(item))
            {
                trades.Add(item);
            }
        }
        return trades;
    }
    protected override void LoadSuccess() { }
}

/// <summary>
/// One shop skin row. It is filled either by AddValue or by Newtonsoft from the public fields.
/// </summary>
[System.Serializable]
public class RefSkinTrade
{
    public int id;                 // 皮肤编号
    public int skinTradeId;        // 皮肤编号
    public int skinTradeCount;      //皮肤持续时间 
    public string skinIcon; //皮肤描述
    public int skinTradeType;     // 皮肤展示类型//0 默认//1 小符号//2 不打折//3 限时折扣//4 春节 //5破损 //6 打折
    public int skinBuyType;  // 售卖类型0限时,1永久，
    public int skinBuyForCrystals;    // 购买所需晶钻
    public int skinBuyForGoin;      //购买所需金币
    public string skinForSaiJi; //限时开启时间
    public string skinLimit;  //限时结束时间
    public string skinStartDt;  //新班开始时间
    public int skinNewDays; //新皮肤持续天数
    /// <summary>
    /// Sort key for GetSortList, with higher values shown first.
    /// </summary>
    public int skinQuality;
}

/*
 * Holds shop entries for buffs, deserialized from a JSON array into refList, and finds an entry by
 * the item id it grants. Add is the only path that fills the list, since AddKey and AddValue are
 * empty here.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 商品表
/// </summary>
[Serializable]
public class RefBuffTrade
{
    /// <summary>
	/// Id
	/// </summary>
    public int Id;

    /// <summary>
	/// ItemId
	/// </summary>
    public int ItemId;

    /// <summary>
	/// Name
	/// </summary>
    public string Name;

    /// <summary>
	/// Type
	/// </summary>
    public int Type;

    /// <summary>
	/// Count
	/// </summary>
    public int Count;

    /// <summary>
	/// Price
	/// </summary>
    public string Price;

    /// <summary>
	/// Desc
	/// </summary>
    public string Desc;

    /// <summary>
	/// Icon
	/// </summary>
    public string Icon;

}

/// <summary>
/// 商品表
/// </summary>
public class RefBuffTradeList : BaseRefDataSingleton<RefBuffTradeList>
{
    public List<RefBuffTrade> refList = new List<RefBuffTrade>();

    public void InitLogout()
    {
        refList.Clear();
    }

    override protected string AssetPath
    {
        get
        {
            return "refBuffTradeList";
        }
    }

    override protected bool _isNew
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Appends rather than replaces, so loading again without InitLogout duplicates rows.
    /// </summary>
    override protected void Add(string dt)
    {
        RefBuffTrade[] arr = JsonConvert.DeserializeObject<RefBuffTrade[]>(dt);
        refList.AddRange(arr);
    }

    override protected void AddKey(int _id)
    {
    }

    override protected void AddValue(string _name, JsonValue _value)
    {
    }

    // 根据道具id找到buff对象
    public RefBuffTrade GetBuffById(int id)
    {
        RefBuffTrade result = null;

        for (int i = 0, len = refList.Count; i < len; i++)
        {
            // Matches on ItemId, not on the entry's own Id. The loop stops at the first match, and
            // null is returned when nothing matches.
            if (refList[i].ItemId == id)
            {
                result = refList[i];
                break;
            }

        }

        return result;
    }
}

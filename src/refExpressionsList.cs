/*
 * Loads expression rows into refList from a JSON array or row by row through AddKey and AddValue,
 * sorts them by quality in LoadSuccess, and looks them up by expression id. GetSortList builds the
 * list for one expression type in four tiers. To do so it queries MgrExpression, MgrItem and the
 * logged-in user's GoldCoin and Crystals. Tiers are filled in a fixed order and each later pass
 * skips rows already placed, so every row of the type appears exactly once.
 */
using System;
using System.Collections.Generic;
using IO.Operations;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class RefExpressionList : BaseRefDataSingleton<RefExpressionList>
{
    public List<RefExpression> refList = new List<RefExpression>();
    private RefExpression tempRef = null;

    public void InitLogout()
    {
        refList.Clear();
        tempRef = null;
    }

    override protected string AssetPath
    {

        get
        {
            return "refExpressionsList";
        }
    }

    override protected void AddKey(int _id)
    {
        // Only this path stores id. The new row is appended at once and receives all following
        // AddValue calls.
        tempRef = new RefExpression();
        refList.Add(tempRef);
        tempRef.id = _id;
    }

    override protected void Add(string dt)
    {
        RefExpression[] exparr = JsonConvert.DeserializeObject<RefExpression[]>(dt);
        refList.AddRange(exparr);
    }

    override protected void AddValue(string _name, JsonValue _value)
    {
        // Needs an earlier AddKey; while tempRef is null, any recognised name throws. Unknown
        // names are ignored.
        switch (_name)
        {
            case "ExpressionId":
                tempRef.expressionId = _value.GetInt();
                break;
            case "ExpressionName":
                tempRef.expressionName = _value.GetString();
                break;
            case "ExpressionType":
                // Case is ignored, so a member name in any letter case is accepted. A string
                // naming no ExpressionType member throws ArgumentException.
                tempRef.expressionType = (ExpressionType)Enum.Parse(typeof(ExpressionType), _value.GetString(), true);
                break;
            case "ExpressionIcon":
                tempRef.expressionIcon = _value.GetString();
                break;
            case "ExpressionDescribe":
                tempRef.expressionDescribe = _value.GetString();
                break;
            case "ExpressionIsSynthesis":
                tempRef.expressionIsSynthesis = _value.GetBoolean();
                break;
            case "ExpressionCostItemId":
                // For this and the optional fields below, a null value is skipped, so the field
                // keeps its default of 0 or null.
                if (!_value.IsNull())
                {
                    tempRef.expressionCostItemId = _value.GetInt();
                }
                break;
            case "ExpressionCostCount":
                if (!_value.IsNull())
                {
                    tempRef.expressionCostCount = _value.GetInt();
                }
                break;
            case "ExpressionFont":
                if (!_value.IsNull())
                {
                    tempRef.expressionFont = _value.GetString();
                }
                break;
            case "ExpressionQuality":
                if (!_value.IsNull())
                {
                    tempRef.expressionQuality = _value.GetInt();
                }
                break;
            case "ExpressionSpendType":
                if (!_value.IsNull())
                {
                    tempRef.expressionSpendType = _value.GetInt();
                }
                break;
            case "ExpressionSpendValue":
                if (!_value.IsNull())
                {
                    tempRef.expressionSpendValue = _value.GetInt();
                }
                break;
            default:
                break;
        }
    }

    override protected void LoadSuccess()
    {
        // Descending by quality because b is compared to a: qualities 1, 3, 2 end up 3, 2, 1.
        // List.Sort is not stable, so rows of equal quality may swap.
        refList.Sort(delegate(RefExpression a, RefExpression b)
        {
            return b.expressionQuality.CompareTo(a.expressionQuality);
        });
    }

    /// <summary>
    /// 根据表情Id获取表情配置信息
    /// </summary>
    /// <param name="_expressionId"></param>
    /// <returns></returns>
    public RefExpression GetExpressionByExpressionId(int _expressionId)
    {
        // Returns the first row with that expressionId, or null; this does not use the id field.
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].expressionId==_expressionId)
            {
                return refList[i];
            }
        }
        return null;
    }


    /// <summary>
    /// 根据表情类型获取 对应所有表情 （未拥有但可合成或可购买的排在最前 已拥有的排第二 拥有碎片的排第三 其余排在最后）
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public List<RefExpression> GetSortList(ExpressionType _type)
    {
        // Collects the non-null rows of the requested type. A type with no rows gives an empty
        // result.
        List<RefExpression> list = new List<RefExpression>();
        for (int i = 0; i < refList.Count; i++)
        {
            RefExpression info = refList[i];
            if (info == null)
            {
                continue;
            }
            if (info.expressionType != _type)
            {
                continue;
            }

             list.Add(info);

        }

        // The same descending quality order, so within every tier higher quality comes first.
        list.Sort(delegate(RefExpression RefItem1, RefExpression RefItem2)
        {
            return RefItem2.expressionQuality.CompareTo(RefItem1.expressionQuality);
        });

        List<RefExpression> sortList = new List<RefExpression>();

        foreach (RefExpression item in list)
        {
            if (!sortList.Contains(item))
            {
                // A row enters the first tier only when both MgrExpression lookups return null and
                // it passes the cost checks below.
                ExpressionInfo itemInfo = BaseMgrSingleton<MgrExpression>.Instance.GetExpressionInfoByExpressionId(item.expressionId);
                if (itemInfo == null)
                {
                    ExpressionInfo isItemFindMM = BaseMgrSingleton<MgrExpression>.Instance.GetRandomExpressionInfoByExpressionId(item.expressionId);
                    if (isItemFindMM == null)
                    {
                       // Craftable rows must pass both the item check and the currency check. Rows
                       // that are not craftable need only the currency check.
                       if (item.expressionIsSynthesis == true)
                        {
                            // The held count is looked up with expressionCostItemId as the item id and
                            // compared with expressionCostCount.
                            if (BaseMgrSingleton<MgrItem>.Instance.GetItemInfo(item.expressionCostItemId) != null && BaseMgrSingleton<MgrItem>.Instance.GetItemInfo(item.expressionCostItemId).count >= item.expressionCostCount)
                            {
                                //可以合成的
                                if (item.expressionSpendType == 1)
                                {
                                    // Spend type 1 compares GoldCoin and type 2 compares Crystals
                                    // with expressionSpendValue; any other type keeps the row out
                                    // of this tier. For example, type 2 with value 50 and 60
                                    // Crystals qualifies.
                                    if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo.GoldCoin >= item.expressionSpendValue)
                                    {
                                        sortList.Add(item);
                                    }
                                }
                                else if (item.expressionSpendType == 2)
                                {
                                    if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Crystals >= item.expressionSpendValue)
                                    {
                                        sortList.Add(item);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without crafting, currency alone decides: type 1 with value 100
                            // needs at least 100 GoldCoin.
                            if (item.expressionSpendType == 1)
                            {
                                if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo.GoldCoin >= item.expressionSpendValue)
                                {
                                    sortList.Add(item);
                                }
                            }
                            else if (item.expressionSpendType == 2)
                            {
                                if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Crystals >= item.expressionSpendValue)
                                {
                                    sortList.Add(item);
                                }

                            }
                        }
                    }
                }
            }
        }


        // Second tier: unplaced rows for which GetExpressionInfoByExpressionId returns an entry.
        foreach (RefExpression item in list)
        {
            if (!sortList.Contains(item))
            {
                ExpressionInfo itemInfo = BaseMgrSingleton<MgrExpression>.Instance.GetExpressionInfoByExpressionId(item.expressionId);
                if (itemInfo != null)
                {
                    sortList.Add(item);
                }
            }
        }

        // Third tier: remaining rows for which GetRandomExpressionInfoByExpressionId returns an
        // entry.
        foreach (RefExpression item in list)
        {
            if (!sortList.Contains(item))
            {
                ExpressionInfo isHaveSuiPian = BaseMgrSingleton<MgrExpression>.Instance.GetRandomExpressionInfoByExpressionId(item.expressionId);
                if (isHaveSuiPian != null)
                {
                    sortList.Add(item); 
                }
            }
        }

        // Last tier: every row not yet placed, so no row of the type is dropped.
        foreach (RefExpression item in list)
        {
            if (!sortList.Contains(item))
            {
                sortList.Add(item);
            }
        }

        // Tier outranks quality: a quality-5 row found by the second pass comes after a quality-1
        // row that qualified in the first.
        return sortList;


    }

}


/// <summary>
/// Data row filled by JsonConvert or by AddValue; fields never set keep 0, false or null.
/// </summary>
[Serializable]
public class RefExpression
{
    /// <summary>
    /// Row key set by AddKey. It is separate from expressionId, which the lookups and ownership
    /// checks use.
    /// </summary>
    public int id;
    /// <summary>
    /// 表情Id
    /// </summary>
    public int expressionId;
    /// <summary>
    /// 表情名称
    /// </summary>
    public string expressionName;
    /// <summary>
    /// 表情类型
    /// </summary>
    public ExpressionType expressionType;
    /// <summary>
    /// 表情图片
    /// </summary>
    public string expressionIcon;
    /// <summary>
    /// 表情描述
    /// </summary>
    public string expressionDescribe;
    /// <summary>
    /// 表情是否可以合成
    /// </summary>
    public bool expressionIsSynthesis;
    /// <summary>
    /// 表情合成所需道具Id
    /// </summary>
    public int expressionCostItemId;
    /// <summary>
    ///表情合成所需道具数量
    /// </summary>
    public int expressionCostCount;
    /// <summary>
    /// 表情字库
    /// </summary>
    public string expressionFont;
    /// <summary>
    /// 表情品质
    /// </summary>
    public int expressionQuality;
    /// <summary>
    /// 消耗翻倍券的购买类型
    /// </summary>
    public int expressionSpendType;
    /// <summary>
    /// 消耗翻倍券的购买数量
    /// </summary>
    public int expressionSpendValue;
}

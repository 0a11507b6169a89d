/*
 * Describes an item given or taken. It is built from one of two JSON shapes, and the reference
 * item is resolved from the item id.
 */
using IO.Operations;
using UnityEngine;

// 赠送或扣除的物品
public class RewardInfo
{
    //赠送物品ID
    public int itemId;
    //赠送物品信息
    public RefItem refItem;
    //增加的物品数量
    public int itemAddCount;
    public int itemExchangeCount;
    //是否自动兑换成功
    public bool isExchange;

    //是否参见摇奖
    public int summonType;
    //类型
    public int itemType;
    public int itemIsConvert;
    public int itemConvertType;
    public int itemConvertValue;

    /// <summary>
    /// Leaves every field at its default for callers to fill in.
    /// </summary>
    public RewardInfo()
    {
    }
    public RewardInfo(JsonValue value)
    {
        itemId = value.Get("ItemId").GetInt();
        refItem = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(itemId);
        itemAddCount = value.Get("ItemAddCount").GetInt();
        // The key is read exactly as spelled here.
        itemExchangeCount = value.Get("ItemeExchangeCount").GetInt();
        // Any nonzero IsExchange counts as true.
        isExchange = value.Get("IsExchange").GetInt() == 0 ? false : true;
        summonType = 0;
        // SummonType is optional and stays 0 when the key is null.
        if(!value.Get("SummonType").IsNull())
        {
            summonType = value.Get("SummonType").GetInt();
        }
    }
    /// <summary>
    /// When _isBol is false, nothing is read and all fields stay default. ItemValue goes into
    /// itemAddCount.
    /// </summary>
    public RewardInfo(JsonValue _json, bool _isBol)
    {
        if (_isBol)
        {
            int itemType = _json.Get("ItemType").GetInt();
            int itemConvertType = _json.Get("ItemConvertType").GetInt();
            int itemId = _json.Get("ItemId").GetInt();
            int itemValue = _json.Get("ItemValue").GetInt();
            int itemIsConvert = _json.Get("ItemIsConvert").GetInt();
            int itemConvertValue = _json.Get("ItemConvertValue").GetInt();

            this.itemId = itemId;

            this.itemType = itemType;
            this.itemAddCount = itemValue;
            this.itemIsConvert = itemIsConvert;
            this.itemConvertType = itemConvertType;
            this.itemConvertValue = itemConvertValue;

            // refItem is resolved only for equipment, consumable and EA_RESOULOVE types; for
            // others it stays null.
            switch (this.itemType)
            {
                case (int)ItemType.EA_EQUIPMENT:
                case (int)ItemType.EA_CONSUMABLE_ITEM:
                case (int)ItemType.EA_RESOULOVE:
                    this.refItem = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(itemId);
                    break;
            }
        }
    }
}

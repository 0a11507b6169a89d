/*
 * Holds one normal trade entry. At construction it resolves the traded item's RefItem from the
 * item reference table.
 */
using UnityEngine;

public class NormalTradeInfo
{
    //物品ID
    public int UId;
    public int NormalTradeId;
    public int NormalTradeItemId;
    public int NormalTradeCount;
    public int NormalTradePrice;
    public int NormalTradePriceType;
    public int NormalTradeHasBuy;
    public RefItem RefItem;
    public NormalTradeInfo(int _UId, int _NormalTradeId, int _NormalTradeItemId, int _NormalTradeCount, int _NormalTradePrice, int _NormalTradePriceType, int _NormalTradeHasBuy)
    {
        this.UId = _UId;
        this.NormalTradeId = _NormalTradeId;
        this.NormalTradeItemId = _NormalTradeItemId;
        this.NormalTradeCount = _NormalTradeCount;
        this.NormalTradePrice = _NormalTradePrice;
        this.NormalTradeHasBuy = _NormalTradeHasBuy;
        this.NormalTradePriceType = _NormalTradePriceType;
        // Uses NormalTradeItemId assigned above, so it must stay after that assignment.
        this.RefItem = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(NormalTradeItemId);
    }
}

/*
 * Sends a summon request for a book id and applies the server's reply in SetReward. On success the
 * reply overwrites gold and crystals, takes one book from the local item count, grants the rewards
 * and refreshes the summon screens. On failure it shows the server's error text. The purchase
 * window is closed in both cases.
 */
using UnityEngine;

public class MgrSummon : BaseMgrSingleton<MgrSummon>
{
    #region 召唤书请求

    /// <summary>
    /// 请求召唤
    /// </summary>
    /// <param name="_bookId">召唤书ID</param>
    public void RequestSummnonByBookId(int _bookId)
    {
        JsonValue data = new JsonValue();
        data.Add("BookId", _bookId);
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MySummon, IO.Operations.MySubOperationCode.AddItem, data, true);
    }
    #endregion 召唤书

    #region Json

    /// <summary>
    /// 设置reward
    /// </summary>
    /// <param name="_value"></param>
    public void SetReward(JsonValue _value)
    {
        // An empty reply returns before any window is closed or any state is touched.
        if (_value.GetLength() == 0)
        {
            return;
        }
        else
        {
            JsonValue fs = _value.Get(0);
            if (!fs.IsNull())
            {
                //召唤关闭购买UI
                if (BaseWndSingleton<SubWndSummonBookBuy, WndSummonBookBuyMono>.Instance.isOpen)
                {
                    // The purchase window closes before the result is read, so it closes on
                    // failure as well.
                    BaseWndSingleton<SubWndSummonBookBuy, WndSummonBookBuyMono>.Instance.OnClose();
                }

                int index = fs.Get("result").GetInt();

                if (index == 1)
                {
                    int BookValue = fs.Get("BookValue").GetInt();
                    int bookId = fs.Get("BookId").GetInt();

                    // Currency totals are replaced with the server's values rather than adjusted
                    // locally; the keys are read as they stand.
                    BaseMgrSingleton<MgrLogin>.Instance.UserInfo.GoldCoin = fs.Get("MyGoid").GetInt();
                    BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Crystals = fs.Get("MyCrystals").GetInt();

                    //召唤书消耗返回值
                    if (BookValue > 0)
                    {
                        // One book is taken off only when BookValue is positive and the item is
                        // held, and the count never drops below zero: 1 becomes 0, 0 stays 0.
                        ItemInfo itemInfo = BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId(bookId);
                        if (itemInfo != null)
                        {
                            if (itemInfo.count > 0)
                            {
                                itemInfo.count = itemInfo.count - 1;
                            }
                        }
                    }

                    // The same reward list is applied twice: first to the player's holdings, then,
                    // after the currency broadcast and book refresh, for display along with the
                    // book id.
                    BaseMgrSingleton<MgrItem>.Instance.GetRewardListForMy(fs.Get("RewardList"), false);

                    MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshSummomCurrency);

                    BaseWndSingleton<WndSummon, WndSummonMono>.Instance.RefreshShowBookInfo();

                    BaseMgrSingleton<MgrItem>.Instance.GetRewardListForShow(fs.Get("RewardList"), true, bookId);
                }
                else
                {
                    // Any result other than 1 counts as failure and only shows the message.
                    string errMsg = fs.Get("errorMsg").GetString();
                    CommonFunction.ShowHint(errMsg);
                }
            }
        }
    }

    #endregion Json
}

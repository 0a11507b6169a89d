/*
 * Feeds item data from responses and server events into MgrItem. Responses route GetList to
 * GetItemList and UpdateItem to UpdateItemByItemId. Events route AddItem to GetItemList and
 * UpdateItem to UpdateItemByItemId. The AddReward event goes through an ErrorCode check on the
 * first JSON entry, which decides whether nothing happens, a reward animation plays, or a reward
 * list is built.
 */
using UnityEngine;
using IO.Operations;
using ExitGames.Client.Photon;

public class ProtocolReceiveItemsHandler : BaseProtocolReceive
{
    #region Override Properties

    public override MyOperationCode operationCode
    {
        get { return MyOperationCode.MyItems; }
    }

    #endregion

    #region Override Methods

    public override void ReceieveProtocol(OperationResponse _response)
    {
        base.ReceieveProtocol(_response);

        if (!jsonData.IsNull())
        {
            switch (curSubOpCode)
            {
                case MySubOperationCode.GetList:
                    {
                        BaseMgrSingleton<MgrItem>.Instance.GetItemList(jsonData);
                        break;
                    }
                case MySubOperationCode.AddItem:
                    {
                        break;
                    }
                case MySubOperationCode.DeleteItem:
                    {
                        break;
                    }
                case MySubOperationCode.UpdateItem:
                    {
                        BaseMgrSingleton<MgrItem>.Instance.UpdateItemByItemId(jsonData);
                        break;
                    }
            }
        }
    }

    public override void ReceieveProtocol(EventData eventData)
    {
        base.ReceieveProtocol(eventData);

        if (!jsonData.IsNull())
        {
            switch (curSubOpCode)
            {
                case MySubOperationCode.GetList:
                    {
                        break;
                    }
                case MySubOperationCode.AddItem:
                    {
                        // A pushed AddItem uses the same GetItemList call as the GetList response.
                        BaseMgrSingleton<MgrItem>.Instance.GetItemList(jsonData);
                        break;
                    }
                case MySubOperationCode.DeleteItem:
                    {
                        break;
                    }
                case MySubOperationCode.UpdateItem:
                    {
                        BaseMgrSingleton<MgrItem>.Instance.UpdateItemByItemId(jsonData);
                        break;
                    }
                case MySubOperationCode.AddReward:
                    {
                        // Only the first element is checked for ErrorCode; the whole jsonData is
                        // still passed on below.
                        JsonValue errorCodeInfo = jsonData.Get(0);
                        // If ErrorCode is present and equals 0, handling ends with no item or
                        // reward change. Example: a first entry with ErrorCode 0 returns here,
                        // while one with ErrorCode 2 continues.
                        if (!errorCodeInfo.Get("ErrorCode").IsNull() && errorCodeInfo.Get("ErrorCode").GetInt() == 0)
                        {
                            return;
                        }
                        // Reached when ErrorCode is missing or non-zero. Items are taken in before
                        // either reward step below.
                        BaseMgrSingleton<MgrItem>.Instance.GetItemList(jsonData);

                        // A missing ErrorCode plays the reward window animation, while a non-zero
                        // one goes to MgrItem.GetRewardList instead. Example: ErrorCode 2 ends
                        // with GetItemList then GetRewardList.
                        if (errorCodeInfo.Get("ErrorCode").IsNull())
                        {
                            BaseWndSingleton<WndReward, WndRewardMono>.Instance.SetAnimIsPlay(jsonData);
                        }
                        else
                        {
                            BaseMgrSingleton<MgrItem>.Instance.GetRewardList(jsonData);
                        }
                        break;
                    }
            }
        }
    }

    #endregion
}

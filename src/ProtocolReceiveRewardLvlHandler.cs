/*
 * Applies level reward responses to MgrRewardLvl. A list reply goes to GetRewardLvlListResult, and
 * an add reply goes to ReceiveLvlReward. Delete and update replies, and every event sub-code, are
 * accepted and ignored. Each overload first makes the base call and then checks jsonData.IsNull.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using IO.Operations;

public class ProtocolReceiveRewardLvlHandler : BaseProtocolReceive
{
    #region Override Properties

    public override MyOperationCode operationCode
    {
        get { return MyOperationCode.MyRewardLvl; }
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
                        // GetList and AddItem use two different manager methods for the same code.
                        BaseMgrSingleton<MgrRewardLvl>.Instance.GetRewardLvlListResult(jsonData);
                        break;
                    }
                case MySubOperationCode.AddItem:
                    {
                        BaseMgrSingleton<MgrRewardLvl>.Instance.ReceiveLvlReward(jsonData);
                        break;
                    }
                case MySubOperationCode.DeleteItem:
                    {
                        break;
                    }
                // UpdateItem, like DeleteItem, breaks at once; an unlisted sub-code matches no
                // case.
                case MySubOperationCode.UpdateItem:
                    {
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// All four branches are empty, so events with this code have no effect here past the base
    /// call.
    /// </summary>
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
                        break;
                    }
                case MySubOperationCode.DeleteItem:
                    {
                        break;
                    }
                case MySubOperationCode.UpdateItem:
                    {
                        break;
                    }
            }
        }
    }

    #endregion
}

/*
 * Hands recharge list responses to MgrShop.GetRechargeList. Add, delete, update and unlisted
 * sub-codes do nothing, and no EventData override is present.
 */
using UnityEngine;
using IO.Operations;
using ExitGames.Client.Photon;

public class ProtocolReceiveRechargeHandler : BaseProtocolReceive
{
    #region Override Properties

    public override MyOperationCode operationCode
    {
        get { return MyOperationCode.MyRecharge; }
    }

    #endregion

    #region Override Methods

    public override void ReceieveProtocol(OperationResponse response)
    {
        base.ReceieveProtocol(response);
        if (!jsonData.IsNull())
        {
            switch (curSubOpCode)
            {
                // This is the only branch that acts; empty jsonData is already skipped by the
                // guard above.
                case MySubOperationCode.GetList:
                    BaseMgrSingleton<MgrShop>.Instance.GetRechargeList(jsonData);
                    break;
                case MySubOperationCode.AddItem:
                    break;
                case MySubOperationCode.DeleteItem:
                    break;
                case MySubOperationCode.UpdateItem:
                    break;
                default:
                    break;
            }
        }
    }

    #endregion

}

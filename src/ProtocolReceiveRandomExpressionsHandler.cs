/*
 * Handles the MyRandomExpressions code by passing list responses to
 * MgrExpression.GetRandomExpressionListResult. Every other response sub-code, and every event
 * sub-code, is accepted and ignored. In each overload the base call still runs first, followed by
 * a jsonData.IsNull check.
 */
using UnityEngine;
using IO.Operations;
using ExitGames.Client.Photon;

public class ProtocolReceiveRandomExpressionsHandler : BaseProtocolReceive
{
    #region Override Properties

    public override MyOperationCode operationCode
    {
        get { return MyOperationCode.MyRandomExpressions; }
    }

    #endregion

    #region Override Methods

    public override void ReceieveProtocol(OperationResponse _response)
    {
        base.ReceieveProtocol(_response);

        if (!jsonData.IsNull())
        {
            // Only GetList has an effect. AddItem, DeleteItem and UpdateItem break at once, and an
            // unlisted sub-code matches no case.
            switch (curSubOpCode)
            {
                case MySubOperationCode.GetList:
                    {
                        BaseMgrSingleton<MgrExpression>.Instance.GetRandomExpressionListResult(jsonData);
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

    /// <summary>
    /// Every branch is empty, so events with this code do nothing here after the base call.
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

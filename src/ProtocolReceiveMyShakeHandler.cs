/*
 * Receives the server's replies for the MyShake code and hands them to MgrMyShake. An AddItem
 * response goes to ResponseJsonData, while UpdateItem and GetList responses both go to
 * ResponseShareInfoForMy. The event overload is present but every branch, default included, does
 * nothing. Empty jsonData is skipped in both overloads.
 */
using ExitGames.Client.Photon;
using IO.Operations;
using UnityEngine;
//监听服务器对本地数据操作的请求的响应

public class ProtocolReceiveMyShakeHandler : BaseProtocolReceive
{
    #region Override Properties

    public override MyOperationCode operationCode
    {
        get { return MyOperationCode.MyShake; }
    }

    #endregion

    #region Override Methods

    public override void ReceieveProtocol(OperationResponse response)
    {
        base.ReceieveProtocol(response);
        if (!jsonData.IsNull())
        {
            // DeleteItem and any unlisted sub-code fall into empty branches, so only three
            // sub-codes have any effect.
            switch (curSubOpCode)
            {
                //对本机数据操作后的响应
                case MySubOperationCode.AddItem:
                    {
                        BaseMgrSingleton<MgrMyShake>.Instance.ResponseJsonData(jsonData);
                        break;
                    }
                case MySubOperationCode.DeleteItem:
                    {
                        break;
                    }
                // UpdateItem and GetList share ResponseShareInfoForMy, so a change to one reply's
                // data shape must also suit the other.
                case MySubOperationCode.UpdateItem:
                    {
                        BaseMgrSingleton<MgrMyShake>.Instance.ResponseShareInfoForMy(jsonData);
                        break;
                    }

                case MySubOperationCode.GetList:
                    {
						BaseMgrSingleton<MgrMyShake>.Instance.ResponseShareInfoForMy(jsonData);
                        break;
                    }
                default: break;
            }
        }
    }


    /// <summary>
    /// Overridden with empty branches, so events with this code have no effect beyond the base
    /// call.
    /// </summary>
    public override void ReceieveProtocol(EventData eventData)
    {
        base.ReceieveProtocol(eventData);
        if (!jsonData.IsNull())
        {
            switch (curSubOpCode)
            {
                //对本机数据操作后的响应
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

                case MySubOperationCode.GetList:
                    {
                        break;
                    }
                default: break;
            }

        }
    }


    #endregion
}

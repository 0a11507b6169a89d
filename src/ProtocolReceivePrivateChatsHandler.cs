/*
 * Passes private chat data to MgrChat. A list response sets the friend list. An AddItem response
 * and an UpdateItem event both go to SetPrivateChatInfo, so that setter receives chat info both as
 * replies and as pushed events. Every other sub-code in either overload is ignored, and empty
 * jsonData skips everything.
 */
using UnityEngine;
using IO.Operations;
using ExitGames.Client.Photon;

public class ProtocolReceivePrivateChatsHandler : BaseProtocolReceive
{
    #region Override Properties

    public override MyOperationCode operationCode
    {
        get { return MyOperationCode.MyPrivateChat; }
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
                case MySubOperationCode.GetList:
                    BaseMgrSingleton<MgrChat>.Instance.SetPrivateChatFriendList(jsonData);
                    break;
                case MySubOperationCode.AddItem:
                    // This is the same call as the UpdateItem event branch below, so both paths
                    // must send JSON that SetPrivateChatInfo can read.
                    BaseMgrSingleton<MgrChat>.Instance.SetPrivateChatInfo(jsonData);
                    break;
                case MySubOperationCode.UpdateItem:
                    break;
                case MySubOperationCode.DeleteItem:
                    break;
                default:
                    break;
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
                    break;
                case MySubOperationCode.AddItem:
                    break;
                case MySubOperationCode.UpdateItem:
                    // The pushed form arrives as UpdateItem, while the reply form is AddItem; both
                    // reach the same setter.
                    BaseMgrSingleton<MgrChat>.Instance.SetPrivateChatInfo(jsonData);
                    break;
                case MySubOperationCode.DeleteItem:
                    break;
                default:
                    break;
            }
        }
    }

    #endregion
}

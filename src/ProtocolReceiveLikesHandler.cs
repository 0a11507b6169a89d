/*
 * Passes like responses to MgrLike. List replies go to GetLikeList. Add replies go to
 * RefreshLikeList, followed by the player window's LikeRefresh. No EventData override is present.
 */
using UnityEngine;
using IO.Operations;
using ExitGames.Client.Photon;

public class ProtocolReceiveLikesHandler : BaseProtocolReceive
{
    #region Override Properties
    public override MyOperationCode operationCode
    {
        get { return MyOperationCode.MyLikes; }
    }
    #endregion

    #region Override Methods
    public override void ReceieveProtocol(OperationResponse response)
    {
        base.ReceieveProtocol(response);
        // Unlike most receivers, there is no jsonData.IsNull guard here, so the manager calls run
        // whatever jsonData holds.
        switch (curSubOpCode)
        {
            case MySubOperationCode.GetList:
                {
                    BaseMgrSingleton<MgrLike>.Instance.GetLikeList(jsonData);
                    break;
                }
            case MySubOperationCode.AddItem:
                {
                    BaseMgrSingleton<MgrLike>.Instance.RefreshLikeList(jsonData);
                    // Called with no IsShow or isOpen check, after the like list has been
                    // refreshed.
                    BaseWndSingleton<WndPlayer, WndPlayerMono>.Instance.wndMain.LikeRefresh();
                    break;
                }
        }

    }

    #endregion
}

/*
 * Sends every rank list response to MgrRank.GetRankList, choosing the WndRankType from the
 * sub-code: rank, point, win, follower or like. The same manager method serves all five lists,
 * told apart only by that type argument. Other sub-codes are ignored, and no EventData override is
 * present.
 */
using UnityEngine;
using IO.Operations;
using ExitGames.Client.Photon;

public class ProtocolReceiveRanksHandler : BaseProtocolReceive
{
    #region Override Properties

    public override MyOperationCode operationCode
    {
        get { return MyOperationCode.MyRanks; }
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
                // Example: a GetWinRankList reply calls GetRankList(jsonData, WndRankType.Win).
                // Adding a ranking needs both a sub-code case here and a matching WndRankType
                // value.
                case MySubOperationCode.GetRankList:
                    BaseMgrSingleton<MgrRank>.Instance.GetRankList(jsonData, WndRankType.Rank);
                    break;
                case MySubOperationCode.GetPointRankList:
                    BaseMgrSingleton<MgrRank>.Instance.GetRankList(jsonData, WndRankType.Point);
                    break;
                case MySubOperationCode.GetWinRankList:
                    BaseMgrSingleton<MgrRank>.Instance.GetRankList(jsonData, WndRankType.Win);
                    break;
                case MySubOperationCode.GetFollowerRankList:
                    BaseMgrSingleton<MgrRank>.Instance.GetRankList(jsonData, WndRankType.Follower);
                    break;
                case MySubOperationCode.GetLikeRankList:
                    BaseMgrSingleton<MgrRank>.Instance.GetRankList(jsonData, WndRankType.Like);
                    break;
                default:
                    break;
            }
        }
    }

    #endregion
}

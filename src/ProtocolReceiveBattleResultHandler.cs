/// <summary>
/// Handles responses to MyBattleResult; events fall through to the base class, which only parses
/// and logs them. UpdateItem passes the data to MgrLogin.RefreshRankingInfo. AddItem and
/// AddWarlockRecord each read the first array element, store the new RoleLevel and Exp on the user,
/// show gold and exp rewards in a result window and request fresh currency.
/// </summary>
public class ProtocolReceiveBattleResultHandler : BaseProtocolReceive
{

    public ProtocolReceiveBattleResultHandler()
    {

    }

    public override IO.Operations.MyOperationCode operationCode
    {
        get { return IO.Operations.MyOperationCode.MyBattleResult; }
    }

    public override void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse response)
    {
        base.ReceieveProtocol(response);
        if (!jsonData.IsNull()) {
            switch (curSubOpCode)
            {
                case IO.Operations.MySubOperationCode.UpdateItem:
                    BaseMgrSingleton<MgrLogin>.Instance.RefreshRankingInfo(jsonData);
                    break;
                case IO.Operations.MySubOperationCode.AddItem:
                    // The result sits in element 0; its RewardGold, BuffGold, BaseExp and BuffExp
                    // go to WndBattleResult in that order.
                    JsonValue info1 = jsonData.Get(0);
                    BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleLevel = info1.Get("RoleLevel").GetInt();
                    BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Exp = info1.Get("Exp").GetInt();
                    BaseWndSingleton<WndBattleResult, WndBattleResultMono>.Instance.SetRankReward(info1.Get("RewardGold").GetInt(), info1.Get("BuffGold").GetInt(), info1.Get("BaseExp").GetInt(), info1.Get("BuffExp").GetInt());
                    BaseMgrSingleton<MgrLogin>.Instance.RequestFreshCurrency();
                    break;
                // Same steps as AddItem, but the rewards go to WndBattleResult2.
                case IO.Operations.MySubOperationCode.AddWarlockRecord:
                    JsonValue info2 = jsonData.Get(0);
                    BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleLevel = info2.Get("RoleLevel").GetInt();
                    BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Exp = info2.Get("Exp").GetInt();
                    BaseWndSingleton<WndBattleResult2, WndBattleResult2Mono>.Instance.SetRankReward(info2.Get("RewardGold").GetInt(), info2.Get("BuffGold").GetInt(), info2.Get("BaseExp").GetInt(), info2.Get("BuffExp").GetInt());
                    BaseMgrSingleton<MgrLogin>.Instance.RequestFreshCurrency();
                    break;
                default:
                    break;
            }
        }
    }
}

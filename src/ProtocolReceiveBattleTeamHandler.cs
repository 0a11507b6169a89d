/// <summary>
/// Routes MyBattleTeam messages to MgrBattleTeam. A GetList response goes to
/// GetBattleTeamFriendsListResult and a DeleteItem response to SetBattleTeamDeleteItem. An
/// UpdateItem event goes to UpdateBattleFriendStatusByUserId. Each branch runs only when the parsed
/// jsonData is not null, and unlisted sub codes do nothing.
/// </summary>
public class ProtocolReceiveBattleTeamHandler:BaseProtocolReceive {
	
	public ProtocolReceiveBattleTeamHandler()
	{
		
	}
	
	public override IO.Operations.MyOperationCode operationCode{
		get { return IO.Operations.MyOperationCode.MyBattleTeam; }
	}
	
	public override void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse _response){
		// Sets jsonData and curSubOpCode for this message; the checks below depend on it running
		// first.
		base.ReceieveProtocol (_response);
        if (!jsonData.IsNull())
        {
            switch (curSubOpCode)
            {
                case IO.Operations.MySubOperationCode.GetList:
                    BaseMgrSingleton<MgrBattleTeam>.Instance.GetBattleTeamFriendsListResult(jsonData);
                    break;
                case IO.Operations.MySubOperationCode.AddItem:
                    break;
                case IO.Operations.MySubOperationCode.UpdateItem:
                    break;
                case IO.Operations.MySubOperationCode.DeleteItem:
                    BaseMgrSingleton<MgrBattleTeam>.Instance.SetBattleTeamDeleteItem(jsonData);
                    break;
            }
        }
	}

    public override void ReceieveProtocol(ExitGames.Client.Photon.EventData eventData)
    {
        // For events only UpdateItem has an effect; DeleteItem is listed but empty.
        base.ReceieveProtocol(eventData);
        if (!jsonData.IsNull())
        {
            switch (curSubOpCode)
            {
                case IO.Operations.MySubOperationCode.UpdateItem:
                    BaseMgrSingleton<MgrBattleTeam>.Instance.UpdateBattleFriendStatusByUserId(jsonData);
                    break;
                case IO.Operations.MySubOperationCode.DeleteItem:
                    break;
            }
        }
    }
}

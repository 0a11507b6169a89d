/// <summary>
/// Routes MyBattleRoom messages to MgrTeam after the base class has parsed them. An UpdateItem
/// response goes to ResSendBattleInfoForUpdate and an AddItem event goes to
/// ReqSendRoomNameToTeamResult; the other listed sub codes do nothing.
/// </summary>
public class ProtocolReceiveBattleRoomHandler:BaseProtocolReceive {

    public ProtocolReceiveBattleRoomHandler()
	{

	}

	public override IO.Operations.MyOperationCode operationCode{
		get { return IO.Operations.MyOperationCode.MyBattleRoom; }
	}

	public override void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse response){
		// Must run first, because it fills jsonData and curSubOpCode, which the switch below
		// reads.
		base.ReceieveProtocol(response);
		if (!jsonData.IsNull ()) {
			switch (curSubOpCode) {
			case IO.Operations.MySubOperationCode.GetList: 
				break;
			case IO.Operations.MySubOperationCode.AddItem:
				break;
			case IO.Operations.MySubOperationCode.UpdateItem:
                BaseMgrSingleton<MgrTeam>.Instance.ResSendBattleInfoForUpdate(jsonData);
				break;
			case IO.Operations.MySubOperationCode.DeleteItem:
				break;
			}
		}
	}

    public override void ReceieveProtocol(ExitGames.Client.Photon.EventData eventData)
    {
        base.ReceieveProtocol(eventData);
        if (!jsonData.IsNull()) {
            switch (curSubOpCode)
            {
                case IO.Operations.MySubOperationCode.GetList:
                    break;
                case IO.Operations.MySubOperationCode.AddItem:
                    // The same sub code means different things by path: AddItem is handled only
                    // when it arrives as an event.
                    BaseMgrSingleton<MgrTeam>.Instance.ReqSendRoomNameToTeamResult(jsonData);
                    break;
                case IO.Operations.MySubOperationCode.UpdateItem:
                    break;
                case IO.Operations.MySubOperationCode.DeleteItem:
                    break;
            }
        }
    }
}

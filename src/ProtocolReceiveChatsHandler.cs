/// <summary>
/// Routes MyChats messages to MgrChat. An UpdateItem response goes to GetHornInfoSuccess. Events
/// are split into AddItem to getChatSuccess, UpdateItem to ReceiveHornInfoSuccess and DeleteItem to
/// ReceiveNoticeInfoSuccess. AddItem responses and any other sub code end after the base class has
/// logged them.
/// </summary>
public class ProtocolReceiveChatsHandler : BaseProtocolReceive {

	public ProtocolReceiveChatsHandler()
	{

	}

	public override IO.Operations.MyOperationCode operationCode{
		get { return IO.Operations.MyOperationCode.MyChats; }
	}

	public override void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse response){
		base.ReceieveProtocol(response);
        if (!jsonData.IsNull())
        {
            switch (curSubOpCode)
            {
                case IO.Operations.MySubOperationCode.AddItem:
                    break;
                case IO.Operations.MySubOperationCode.UpdateItem:
                    // The same UpdateItem code arriving as an event goes to ReceiveHornInfoSuccess
                    // instead, so the path decides which MgrChat method runs.
                    BaseMgrSingleton<MgrChat>.Instance.GetHornInfoSuccess(jsonData);
                    break;
                default:
                    break;
            }
        }
	}

    public override void ReceieveProtocol(ExitGames.Client.Photon.EventData eventData) {
        // Parses first; a null jsonData skips all branches.
        base.ReceieveProtocol(eventData);
        if (!jsonData.IsNull())
        {
            switch (curSubOpCode)
            {
                case IO.Operations.MySubOperationCode.AddItem:
                    BaseMgrSingleton<MgrChat>.Instance.getChatSuccess(jsonData);
                    break;
                case IO.Operations.MySubOperationCode.UpdateItem:
                    BaseMgrSingleton<MgrChat>.Instance.ReceiveHornInfoSuccess(jsonData);
                    break;
                case IO.Operations.MySubOperationCode.DeleteItem:
                    BaseMgrSingleton<MgrChat>.Instance.ReceiveNoticeInfoSuccess(jsonData);
                    break;
                default:
                    break;
            }
        }
    }
}

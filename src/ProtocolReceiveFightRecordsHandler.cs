/// <summary>
/// Passes the MyFightRecords GetList response to MgrFightRecord.RecvRecordList; other sub codes and
/// events are left to the base class, which parses and logs them.
/// </summary>
public class ProtocolReceiveFightRecordsHandler : BaseProtocolReceive {

	public ProtocolReceiveFightRecordsHandler()
	{

	}

	public override IO.Operations.MyOperationCode operationCode{
		get { return IO.Operations.MyOperationCode.MyFightRecords; }
	}

	public override void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse response){
		base.ReceieveProtocol(response);
		switch(curSubOpCode){
		case IO.Operations.MySubOperationCode.GetList:
			BaseMgrSingleton<MgrFightRecord>.Instance.RecvRecordList(jsonData);
			break;
		case IO.Operations.MySubOperationCode.AddItem:
			break;
		}
	}
}

/// <summary>
/// Handles MyGuid messages. Only an UpdateItem response does work, passing the parsed data to
/// MgrGuid.ResGuidResult. GetList, AddItem and DeleteItem responses and all listed event codes are
/// empty, so those messages are only parsed and logged by the base class.
/// </summary>
public class ProtocolReceiveGuidHandler : BaseProtocolReceive {

	public ProtocolReceiveGuidHandler()
	{

	}

	public override IO.Operations.MyOperationCode operationCode{
		get { return IO.Operations.MyOperationCode.MyGuid; }
	}

	public override void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse _response){
		// Must come before the switch, since it sets jsonData and curSubOpCode for this message.
		base.ReceieveProtocol(_response);
        if (!jsonData.IsNull())
        {
            switch (curSubOpCode)
            {
                case IO.Operations.MySubOperationCode.GetList:
                    break;
                case IO.Operations.MySubOperationCode.AddItem:
                    break;
                case IO.Operations.MySubOperationCode.UpdateItem:
                    BaseMgrSingleton<MgrGuid>.Instance.ResGuidResult(jsonData);
                    break;
                case IO.Operations.MySubOperationCode.DeleteItem:
                    break;
            }
        }
	}

    public override void ReceieveProtocol(ExitGames.Client.Photon.EventData eventData)
    {
        // Events still pass through parsing and the login check here.
        base.ReceieveProtocol(eventData);
        if (!jsonData.IsNull())
        {
            switch (curSubOpCode)
            {
                case IO.Operations.MySubOperationCode.UpdateItem:
                    break;
                case IO.Operations.MySubOperationCode.DeleteItem:
                    break;
            }
        }
    }
}

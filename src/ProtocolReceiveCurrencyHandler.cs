/// <summary>
/// Handles MyCurrency messages. Only a GetList response has an effect, passing the parsed data to
/// MgrCurrency.OnGetCurrency. Every other response sub code and every event sub code listed here is
/// empty, so such messages are only parsed and logged by the base class.
/// </summary>
public class ProtocolReceiveCurrencyHandler : BaseProtocolReceive {

	public ProtocolReceiveCurrencyHandler(){
	}

	public override IO.Operations.MyOperationCode operationCode{
		get { return IO.Operations.MyOperationCode.MyCurrency; }
	}

	public override void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse response){
		base.ReceieveProtocol(response);
		// Skipped when the parsed jsonData is null.
		if (!jsonData.IsNull ()) {
			switch (curSubOpCode) {
			case IO.Operations.MySubOperationCode.GetList:
				// Receives the list content, with any outer "root" already removed by the base
				// class.
				BaseMgrSingleton<MgrCurrency>.Instance.OnGetCurrency(jsonData);
				break;
			case IO.Operations.MySubOperationCode.AddItem:
				break;
			case IO.Operations.MySubOperationCode.DeleteItem:
				break;
			case IO.Operations.MySubOperationCode.UpdateItem:
				break;
			}
		}
	}

    public override void ReceieveProtocol(ExitGames.Client.Photon.EventData eventData)
    {
        base.ReceieveProtocol(eventData);
        if (!jsonData.IsNull())
        {
            switch (curSubOpCode)
            {
                case IO.Operations.MySubOperationCode.GetList:
                    break;
                case IO.Operations.MySubOperationCode.AddItem:
                    break;
                case IO.Operations.MySubOperationCode.DeleteItem:
                    break;
                case IO.Operations.MySubOperationCode.UpdateItem:
                    break;
            }
        }
    }
}

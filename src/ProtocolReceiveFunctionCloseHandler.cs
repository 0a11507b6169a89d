/// <summary>
/// Handles the MyFunctionClose GetList response: it sets MyIOPhotonListener.isConnnet to true, then
/// passes the list to MgrFunctionClose.
/// </summary>
public class ProtocolReceiveFunctionCloseHandler : BaseProtocolReceive {
	public ProtocolReceiveFunctionCloseHandler()
	{
		
	}
	
	public override IO.Operations.MyOperationCode operationCode{
		get { return IO.Operations.MyOperationCode.MyFunctionClose; }
	}
	
	public override void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse response){
		base.ReceieveProtocol(response);
		if (!jsonData.IsNull ()) {
			switch (curSubOpCode) {
			case IO.Operations.MySubOperationCode.GetList:
                MyIOPhotonListener.instance.isConnnet = true;
				// The base class has already swapped jsonData for its "root" value when one
				// exists, so this reads a further "root" key inside that.
				BaseMgrSingleton<MgrFunctionClose>.Instance.GetFunctionCloseList(jsonData.Get("root"));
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

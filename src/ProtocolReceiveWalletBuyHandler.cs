/// <summary>
/// Handles MyWalletBuy traffic. The only action is an AddItem response with non-null jsonData,
/// which goes to MgrWalletBuy.ResWalletBuyInfoResult.
/// </summary>
public class ProtocolReceiveWalletBuyHandler : BaseProtocolReceive
{
	public override IO.Operations.MyOperationCode operationCode => IO.Operations.MyOperationCode.MyWalletBuy;

	public override void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse _response)
	{
		base.ReceieveProtocol(_response);
		if (!jsonData.IsNull())
		{
			// GetList, UpdateItem and DeleteItem responses are read but ignored.
			switch (curSubOpCode)
			{
			case IO.Operations.MySubOperationCode.GetList:
				break;
			case IO.Operations.MySubOperationCode.AddItem:
				BaseMgrSingleton<MgrWalletBuy>.Instance.ResWalletBuyInfoResult(jsonData);
				break;
			case IO.Operations.MySubOperationCode.UpdateItem:
				break;
			case IO.Operations.MySubOperationCode.DeleteItem:
				break;
			}
		}
	}

	public override void ReceieveProtocol(ExitGames.Client.Photon.EventData eventData)
	{
		base.ReceieveProtocol(eventData);
		if (!jsonData.IsNull())
		{
			// Every event case, including CancelTeamWait, is empty, so events change nothing after
			// the base call.
			switch (curSubOpCode)
			{
			case IO.Operations.MySubOperationCode.UpdateItem:
				break;
			case IO.Operations.MySubOperationCode.DeleteItem:
				break;
			case IO.Operations.MySubOperationCode.CancelTeamWait:
				break;
			}
		}
	}
}

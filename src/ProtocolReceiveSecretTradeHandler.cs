/// <summary>
/// Routes MySecretTrade responses with non-null jsonData to MgrShop by sub-code: GetList loads the
/// list, DeleteItem reports a purchase, and UpdateItem refreshes statuses.
/// </summary>
public class ProtocolReceiveSecretTradeHandler : BaseProtocolReceive
{
	public override IO.Operations.MyOperationCode operationCode => IO.Operations.MyOperationCode.MySecretTrade;

	public override void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse response)
	{
		base.ReceieveProtocol(response);
		if (!jsonData.IsNull())
		{
			switch (curSubOpCode)
			{
			case IO.Operations.MySubOperationCode.GetList:
				BaseMgrSingleton<MgrShop>.Instance.GetSecretTradeList(jsonData);
				break;
			case IO.Operations.MySubOperationCode.AddItem:
				break;
			case IO.Operations.MySubOperationCode.DeleteItem:
				// A buy result arrives under the DeleteItem sub-code, not AddItem, and AddItem is
				// ignored.
				BaseMgrSingleton<MgrShop>.Instance.GetBuySecretTrade(jsonData);
				break;
			case IO.Operations.MySubOperationCode.UpdateItem:
				BaseMgrSingleton<MgrShop>.Instance.GetSecretTradeStatusList(jsonData);
				break;
			}
		}
	}
}

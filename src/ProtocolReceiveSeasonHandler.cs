/// <summary>
/// Handles MySeason traffic. After the base receive call and a null check on jsonData, only a
/// GetList response does anything, and it passes the data to MgrRank. All other response and event
/// sub-codes are ignored.
/// </summary>
public class ProtocolReceiveSeasonHandler : BaseProtocolReceive
{
	public override IO.Operations.MyOperationCode operationCode => IO.Operations.MyOperationCode.MySeason;

	public override void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse _response)
	{
		base.ReceieveProtocol(_response);
		if (!jsonData.IsNull())
		{
			switch (curSubOpCode)
			{
			case IO.Operations.MySubOperationCode.GetList:
				// Sub-codes not named in a switch fall through silently, so nothing reports an
				// unexpected one.
				BaseMgrSingleton<MgrRank>.Instance.GetSeasonList(jsonData);
				break;
			case IO.Operations.MySubOperationCode.AddItem:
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
			switch (curSubOpCode)
			{
			case IO.Operations.MySubOperationCode.GetList:
				break;
			case IO.Operations.MySubOperationCode.AddItem:
				break;
			case IO.Operations.MySubOperationCode.UpdateItem:
				break;
			case IO.Operations.MySubOperationCode.DeleteItem:
				break;
			}
		}
	}
}

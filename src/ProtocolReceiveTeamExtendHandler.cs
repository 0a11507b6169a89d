/// <summary>
/// Handles MyTeamExtend traffic. Every response case is empty, and the only action is a GetList
/// event with non-null jsonData, which goes to MgrTeam.SetTeamExtendInfoForReadyMsg.
/// </summary>
public class ProtocolReceiveTeamExtendHandler : BaseProtocolReceive
{
	public override IO.Operations.MyOperationCode operationCode => IO.Operations.MyOperationCode.MyTeamExtend;

	public override void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse _response)
	{
		base.ReceieveProtocol(_response);
		if (!jsonData.IsNull())
		{
			// Responses are checked for null data and then ignored for every sub-code.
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

	public override void ReceieveProtocol(ExitGames.Client.Photon.EventData eventData)
	{
		base.ReceieveProtocol(eventData);
		if (!jsonData.IsNull())
		{
			switch (curSubOpCode)
			{
			case IO.Operations.MySubOperationCode.GetList:
				// The data arrives as a server event, so it can come without any request from this
				// client.
				BaseMgrSingleton<MgrTeam>.Instance.SetTeamExtendInfoForReadyMsg(jsonData);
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

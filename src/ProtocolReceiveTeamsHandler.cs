/// <summary>
/// Handles MyTeam traffic and forwards non-null jsonData to MgrTeam by sub-code. Responses cover
/// GetList, UpdateItem and DeleteItem, while events cover UpdateItem, DeleteItem and
/// CancelTeamWait; any other code is ignored.
/// </summary>
public class ProtocolReceiveTeamsHandler : BaseProtocolReceive
{
	public override IO.Operations.MyOperationCode operationCode => IO.Operations.MyOperationCode.MyTeam;

	public override void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse _response)
	{
		base.ReceieveProtocol(_response);
		if (!jsonData.IsNull())
		{
			switch (curSubOpCode)
			{
			case IO.Operations.MySubOperationCode.GetList:
				BaseMgrSingleton<MgrTeam>.Instance.GetTeamFriendsListResult(jsonData);
				break;
			case IO.Operations.MySubOperationCode.AddItem:
				break;
			case IO.Operations.MySubOperationCode.UpdateItem:
				BaseMgrSingleton<MgrTeam>.Instance.GetTeamItemListResult(jsonData);
				break;
			case IO.Operations.MySubOperationCode.DeleteItem:
				// This is the only call in this handler that receives the raw OperationResponse
				// rather than jsonData.
				BaseMgrSingleton<MgrTeam>.Instance.RemoveTeamRoomResult(_response);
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
			case IO.Operations.MySubOperationCode.UpdateItem:
				BaseMgrSingleton<MgrTeam>.Instance.GetTeamItemListResult(jsonData);
				break;
			case IO.Operations.MySubOperationCode.DeleteItem:
				// The event path uses the parameterless overload, and it is still skipped when
				// jsonData is null.
				BaseMgrSingleton<MgrTeam>.Instance.RemoveTeamRoomResult();
				break;
			case IO.Operations.MySubOperationCode.CancelTeamWait:
				BaseMgrSingleton<MgrTeam>.Instance.CancelTeamWait();
				break;
			}
		}
	}
}

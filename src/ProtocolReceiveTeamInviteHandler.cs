/// <summary>
/// Handles MyTeamInvite traffic and passes non-null jsonData to MgrTeam. UpdateItem, in both
/// responses and events, goes to ResTeamInviteResult, and an AddItem event goes to
/// ReqTeamRoomResult.
/// </summary>
public class ProtocolReceiveTeamInviteHandler : BaseProtocolReceive
{
	public override IO.Operations.MyOperationCode operationCode => IO.Operations.MyOperationCode.MyTeamInvite;

	public override void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse response)
	{
		base.ReceieveProtocol(response);
		if (!jsonData.IsNull())
		{
			switch (curSubOpCode)
			{
			case IO.Operations.MySubOperationCode.GetList:
				break;
			case IO.Operations.MySubOperationCode.AddItem:
				break;
			case IO.Operations.MySubOperationCode.UpdateItem:
				// The same method serves an UpdateItem response and an UpdateItem event, so it
				// must accept data from either source.
				BaseMgrSingleton<MgrTeam>.Instance.ResTeamInviteResult(jsonData);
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
				// Only the event path handles AddItem; an AddItem response is ignored.
				BaseMgrSingleton<MgrTeam>.Instance.ReqTeamRoomResult(jsonData);
				break;
			case IO.Operations.MySubOperationCode.UpdateItem:
				BaseMgrSingleton<MgrTeam>.Instance.ResTeamInviteResult(jsonData);
				break;
			case IO.Operations.MySubOperationCode.DeleteItem:
				break;
			}
		}
	}
}

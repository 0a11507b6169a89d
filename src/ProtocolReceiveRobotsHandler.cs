/// <summary>
/// Handles MyRobotOp traffic. After the base receive call, both overloads act only when jsonData is
/// not null, and every sub-code case in either switch is empty.
/// </summary>
public class ProtocolReceiveRobotsHandler : BaseProtocolReceive
{
	public override IO.Operations.MyOperationCode operationCode => IO.Operations.MyOperationCode.MyRobotOp;

	public override void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse _response)
	{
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
			// Any non-null robot event, whatever its sub-code, triggers a team friends request
			// before the switch runs.
			BaseMgrSingleton<MgrTeam>.Instance.ReqTeamGetFriends();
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

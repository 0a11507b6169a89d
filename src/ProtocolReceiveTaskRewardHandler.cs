/// <summary>
/// Handles MyTaskReward traffic, reading jsonData and curSubOpCode after the base receive call and
/// acting only when jsonData is not null. GetList and AddItem responses go to MgrTasks, and the
/// event overload has only empty cases.
/// </summary>
public class ProtocolReceiveTaskRewardHandler : BaseProtocolReceive
{
	public override IO.Operations.MyOperationCode operationCode => IO.Operations.MyOperationCode.MyTaskReward;

	public override void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse response)
	{
		base.ReceieveProtocol(response);
		if (!jsonData.IsNull())
		{
			switch (curSubOpCode)
			{
			case IO.Operations.MySubOperationCode.GetList:
				BaseMgrSingleton<MgrTasks>.Instance.GetTaskRewardList(jsonData);
				break;
			case IO.Operations.MySubOperationCode.AddItem:
				// AddItem goes to a different MgrTasks method than GetList: SetTaskRewardList
				// rather than GetTaskRewardList.
				BaseMgrSingleton<MgrTasks>.Instance.SetTaskRewardList(jsonData);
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
			// Events pass through the base call but change nothing here.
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

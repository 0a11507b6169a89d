/// <summary>
/// Handles MyTasks traffic and forwards non-null jsonData to MgrTasks by sub-code. GetList, AddItem
/// and UpdateItem responses reach three different methods, and UpdateItem is the only event acted
/// on.
/// </summary>
public class ProtocolReceiveTasksHandler : BaseProtocolReceive
{
	public override IO.Operations.MyOperationCode operationCode => IO.Operations.MyOperationCode.MyTasks;

	public override void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse response)
	{
		base.ReceieveProtocol(response);
		if (!jsonData.IsNull())
		{
			switch (curSubOpCode)
			{
			case IO.Operations.MySubOperationCode.GetList:
				BaseMgrSingleton<MgrTasks>.Instance.GetTaskList(jsonData);
				break;
			case IO.Operations.MySubOperationCode.AddItem:
				// An AddItem response uses UpdateTask, the same method that handles an UpdateItem
				// event below.
				BaseMgrSingleton<MgrTasks>.Instance.UpdateTask(jsonData);
				break;
			case IO.Operations.MySubOperationCode.DeleteItem:
				break;
			case IO.Operations.MySubOperationCode.UpdateItem:
				// An UpdateItem response goes to UpdateTaskInfoByTaskId instead.
				BaseMgrSingleton<MgrTasks>.Instance.UpdateTaskInfoByTaskId(jsonData);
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
				// Task updates pushed by the server share UpdateTask with AddItem responses.
				BaseMgrSingleton<MgrTasks>.Instance.UpdateTask(jsonData);
				break;
			}
		}
	}
}

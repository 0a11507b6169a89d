/// <summary>
/// Handles MyDayTask responses for MgrTasks: GetList delivers the day task list and AddItem
/// delivers a task reward. The event override calls the base class and then matches only empty
/// cases, so day task events are just parsed and logged.
/// </summary>
public class ProtocolReceiveDayTaskHandler : BaseProtocolReceive {
	public ProtocolReceiveDayTaskHandler()
	{
	}
	
	public override IO.Operations.MyOperationCode operationCode{
		get { return IO.Operations.MyOperationCode.MyDayTask; }
	}
	
	public override void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse response){
		// Runs first so that jsonData and curSubOpCode hold this message's values; a null jsonData
		// skips both branches.
		base.ReceieveProtocol(response);
		if (!jsonData.IsNull ()) {
			switch (curSubOpCode) {
			case IO.Operations.MySubOperationCode.GetList:
				BaseMgrSingleton<MgrTasks>.Instance.GetDayTaskList(jsonData);
				break;
			case IO.Operations.MySubOperationCode.AddItem:
				BaseMgrSingleton<MgrTasks>.Instance.AddDayTaskReward(jsonData);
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

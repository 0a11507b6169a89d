/// <summary>
/// Handles MySummon responses. When jsonData is not null, only AddItem acts, passing the data to
/// MgrSummon.SetReward; other sub-codes are ignored.
/// </summary>
public class ProtocolReceiveSummonHandler : BaseProtocolReceive
{
	public override IO.Operations.MyOperationCode operationCode => IO.Operations.MyOperationCode.MySummon;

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
				// No event overload is overridden here, so MySummon events get only the base
				// class's handling.
				BaseMgrSingleton<MgrSummon>.Instance.SetReward(jsonData);
				break;
			case IO.Operations.MySubOperationCode.DeleteItem:
				break;
			case IO.Operations.MySubOperationCode.UpdateItem:
				break;
			}
		}
	}
}

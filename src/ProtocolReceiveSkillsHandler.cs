/// <summary>
/// Routes MySkills responses with non-null jsonData. GetList and AddItem hand the data to MgrSkill
/// and then call MgrItem.RemindItemByPanel; other sub-codes are ignored.
/// </summary>
public class ProtocolReceiveSkillsHandler : BaseProtocolReceive
{
	public override IO.Operations.MyOperationCode operationCode => IO.Operations.MyOperationCode.MySkills;

	public override void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse _response)
	{
		base.ReceieveProtocol(_response);
		if (!jsonData.IsNull())
		{
			switch (curSubOpCode)
			{
			case IO.Operations.MySubOperationCode.GetList:
				BaseMgrSingleton<MgrSkill>.Instance.GetSkillListResult(jsonData);
				// Both cases make the same follow-up call, and make it after MgrSkill has taken
				// the data.
				BaseMgrSingleton<MgrItem>.Instance.RemindItemByPanel();
				break;
			case IO.Operations.MySubOperationCode.AddItem:
				BaseMgrSingleton<MgrSkill>.Instance.AddSkillResult(jsonData);
				BaseMgrSingleton<MgrItem>.Instance.RemindItemByPanel();
				break;
			case IO.Operations.MySubOperationCode.DeleteItem:
				break;
			case IO.Operations.MySubOperationCode.UpdateItem:
				break;
			}
		}
	}
}

/// <summary>
/// Handles MyExpressions responses for MgrExpression. GetList passes the expression list to
/// GetExpressionListResult and AddItem passes a new entry to AddExpressionInfo. DeleteItem and
/// UpdateItem responses, and all events, end after the base class has parsed and logged them.
/// </summary>
public class ProtocolReceiveExpressionsHandler : BaseProtocolReceive {

	public ProtocolReceiveExpressionsHandler()
	{
		
	}
	
	public override IO.Operations.MyOperationCode operationCode{
		get { return IO.Operations.MyOperationCode.MyExpressions; }
	}
	
	public override void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse _response){
		// The base call parses the parameter, unwraps "root" and sets curSubOpCode; the switch
		// below reads both.
		base.ReceieveProtocol (_response);
        if (!jsonData.IsNull())
        {
            switch (curSubOpCode)
            {
                case IO.Operations.MySubOperationCode.GetList:
                    BaseMgrSingleton<MgrExpression>.Instance.GetExpressionListResult(jsonData);
                    break;
                case IO.Operations.MySubOperationCode.AddItem:
                    BaseMgrSingleton<MgrExpression>.Instance.AddExpressionInfo(jsonData);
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
        // Events still go through parsing and the login check, even though no branch here acts on
        // them.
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

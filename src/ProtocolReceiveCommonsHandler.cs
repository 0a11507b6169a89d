/// <summary>
/// Handles MyCommons messages. A GetServerTime response stores the server time on MgrLogin and then
/// calls LaunchManager.SetPauseConnectTime. GetCommmonValue, as either a response or an event,
/// hands the data to MgrCommonValue.GetList.
/// </summary>
public class ProtocolReceiveCommonsHandler : BaseProtocolReceive {

	public ProtocolReceiveCommonsHandler(){
	}

	public override IO.Operations.MyOperationCode operationCode{
		get { return IO.Operations.MyOperationCode.MyCommons; }
	}

	public override void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse response){
		base.ReceieveProtocol(response);
        if (!jsonData.IsNull())
        {
            switch (curSubOpCode)
            {
                case IO.Operations.MySubOperationCode.GetServerTime:
                    // The time is in the first element; its ServerTime is stored as an int on
                    // MgrLogin and then logged.
                    JsonValue serverData = jsonData.Get(0);
                    BaseMgrSingleton<MgrLogin>.Instance.serverTime = serverData.Get("ServerTime").GetInt();
                    DebugGame.Log("当前服务器时间：" + BaseMgrSingleton<MgrLogin>.Instance.serverTime, DebugColor.Blue);
                    // Called only after serverTime has been stored.
                    LaunchManager.instance.SetPauseConnectTime();
                    break;
                case IO.Operations.MySubOperationCode.GetCommmonValue:
                    BaseMgrSingleton<MgrCommonValue>.Instance.GetList(jsonData);
                    break;
                default:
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
                // Same call as the response branch, so pushed common values are handled like
                // requested ones.
                case IO.Operations.MySubOperationCode.GetCommmonValue:
                    BaseMgrSingleton<MgrCommonValue>.Instance.GetList(jsonData);
                    break;
                default:
                    break;
            }
        }
    }
}

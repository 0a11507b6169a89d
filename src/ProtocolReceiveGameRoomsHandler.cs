/// <summary>
/// Handles MyGameRooms messages. A DeleteItem response clears the user's last battle room and its
/// creation date, cancels the wait in LaunchManager and closes any open wait, team, room and robot
/// match windows. Events drive MgrGameRoom: GetList calls EnterGameRoom, AddItem calls CreateRoom,
/// UpdateItem calls JoinRoomByRoomName, DeleteItem calls CallMeWhenAnyOneLeave and SendWait calls
/// CallMeForWait.
/// </summary>
public class ProtocolReceiveGameRoomsHandler : BaseProtocolReceive {

	public ProtocolReceiveGameRoomsHandler()
	{

	}

	public override IO.Operations.MyOperationCode operationCode{
		get { return IO.Operations.MyOperationCode.MyGameRooms; }
	}

	public override void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse response){
		base.ReceieveProtocol (response);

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
                    // An empty name and a date of 0 are the cleared state for the last battle
                    // room.
                    BaseMgrSingleton<MgrLogin>.Instance.UserInfo.LastBattleRoomName = string.Empty;
                    BaseMgrSingleton<MgrLogin>.Instance.UserInfo.LastBattleCreatedDate = 0;
                    LaunchManager.instance.CancelWaitTime();
                    // Each window is closed only when its isOpen flag is set, so windows that are
                    // already closed are not touched.
                    if (BaseWndSingleton<WndWait, WndWaitMono>.Instance.isOpen) {
                        BaseWndSingleton<WndWait, WndWaitMono>.Instance.OnClose();
                    }
                    if (BaseWndSingleton<WndTeam, WndTeamMono>.Instance.isOpen)
                    {
                        BaseWndSingleton<WndTeam, WndTeamMono>.Instance.OnClose();
                    }
                    if (BaseWndSingleton<WndRoom, WndRoomMono>.Instance.isOpen)
                    {
                        BaseWndSingleton<WndRoom, WndRoomMono>.Instance.OnClose();
                    }
                    if (BaseWndSingleton<WndRobotMatch, WndRobotMatchMono>.Instance.isOpen)
                    {
                        BaseWndSingleton<WndRobotMatch, WndRobotMatchMono>.Instance.OnClose();
                    }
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
                    // EnterGameRoom takes no arguments; jsonData only has to be non-null for this
                    // branch to run.
                    BaseMgrSingleton<MgrGameRoom>.Instance.EnterGameRoom();
                    break;
                case IO.Operations.MySubOperationCode.AddItem:
                    BaseMgrSingleton<MgrGameRoom>.Instance.CreateRoom(jsonData);
                    break;
                case IO.Operations.MySubOperationCode.UpdateItem:
                    BaseMgrSingleton<MgrGameRoom>.Instance.JoinRoomByRoomName(jsonData);
                    break;
                case IO.Operations.MySubOperationCode.DeleteItem:
                    BaseMgrSingleton<MgrGameRoom>.Instance.CallMeWhenAnyOneLeave(jsonData);
                    break;
                // SendWait is handled only on the event path and, like GetList, passes no data on.
                case IO.Operations.MySubOperationCode.SendWait :
                    BaseMgrSingleton<MgrGameRoom>.Instance.CallMeForWait();
                    break;
            }
        }
    }
}

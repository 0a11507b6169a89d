/*
 * Sends game-room requests to the server and turns its room replies into Photon room actions.
 * CreateRoom and JoinRoomByRoomName store the room name, start time and, on create, the player
 * list, copy them into the user info, then hand the name to LaunchManager; the requests that send
 * the room name read that stored value, so they belong after one of those calls. When a player
 * leaves, it may hand over the master client, tells the running game mode, and saves the leaver's
 * data on the room. Logout resets the stored values.
 */
using LitJson;
using UnityEngine;
using ExitGames.Client.Photon;

public class MgrGameRoom : BaseMgrSingleton<MgrGameRoom> {
    /// <summary>
    /// Message id broadcast through the game mode's notifier when a remote player leaves.
    /// </summary>
    const ushort NotifyRemotePlayerLeave = 410;

    private JsonValue _playerIds;
    string _startTime = string.Empty;
    string _gameRoomName = string.Empty;

    public void Init() {

    }

    public void InitLogout() {
        _playerIds = null;
        _startTime = string.Empty;
        _gameRoomName = string.Empty;
    }

    #region 服务器数据

    public string GetStartTime() {
        return _startTime;
    }

    public JsonValue GetPlayerIds() {
        return _playerIds;
    }

    public string GetGameRoomName() {
        return _gameRoomName;
    }

    #endregion

    /// <summary>
    /// Sends the battle type as an AddItem request on the game-rooms operation.
    /// </summary>
    public void ReqTeamAddToRoom(int _battleType) {
        JsonValue json = new JsonValue();
        json.Add("BattleType", _battleType);
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyGameRooms, IO.Operations.MySubOperationCode.AddItem, json);
    }

    public void ReqEnterRoomToRoom() {
        JsonValue json = new JsonValue();
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyGameRooms, IO.Operations.MySubOperationCode.GetList, json);
    }

    public void ReqInitDataToRoom() {
        JsonValue json = new JsonValue();
        // Uses the stored room name, which is empty before a room has been created or joined.
        json.Add("GameRoomName", GetGameRoomName());
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyGameRooms, IO.Operations.MySubOperationCode.UpdateItem, json);
    }

    public void ReqCancelTeamToRoom() {
        JsonValue json = new JsonValue();
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyGameRooms, IO.Operations.MySubOperationCode.DeleteItem, json);
    }

    public void ReqUpdateMasterIdToRoom(int _masterId) {
        JsonValue json = new JsonValue();
        json.Add("GameRoomMasterId", _masterId);
        json.Add("GameRoomName", GetGameRoomName());
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyBattleTeam, IO.Operations.MySubOperationCode.UpdateItem, json);
    }

    public void CreateRoom(JsonValue json) {
        // For LocalPvp and BURST battles the wait window's cancel button is hidden once a room is
        // assigned.
        if (MgrTeam.Instance.GetCurrBattleType() == (int)BattleType.LocalPvp || MgrTeam.Instance.GetCurrBattleType() == (int)BattleType.BURST) {
            WndWait.Instance.SetBtnCancelVisible(false);
        }
        DebugGame.Log("准备创建房间！", DebugColor.Green);
        string gameRoomName = json.Get("GameRoomName").GetString();
        int _gameRoomMasterId = json.Get("GameRoomMasterId").GetInt();
        _startTime = json.Get("GameStartTime").GetString();
        _gameRoomName = gameRoomName;
        MgrLogin.Instance.UserInfo.LastBattleRoomName = gameRoomName;
        MgrLogin.Instance.UserInfo.LastBattleRoomType = MgrTeam.Instance.GetCurrBattleType();
        // The start time arrives as a string and is parsed to an int, so a non-numeric value makes
        // int.Parse throw before the room is created.
        MgrLogin.Instance.UserInfo.LastBattleCreatedDate = int.Parse(_startTime);
        _playerIds = json.Get("PlayersList");
        LaunchManager.instance.CreateRoomWithName(gameRoomName);
    }

    public void JoinRoomByRoomName(JsonValue json) {
        if (MgrTeam.Instance.GetCurrBattleType() == (int)BattleType.LocalPvp || MgrTeam.Instance.GetCurrBattleType() == (int)BattleType.BURST) {
            WndWait.Instance.SetBtnCancelVisible(false);
        }
        string gameRoomName = json.Get("GameRoomName").GetString();
        _startTime = json.Get("GameStartTime").GetString();
        _gameRoomName = gameRoomName;
        MgrLogin.Instance.UserInfo.LastBattleRoomName = gameRoomName;
        MgrLogin.Instance.UserInfo.LastBattleRoomType = MgrTeam.Instance.GetCurrBattleType();
        MgrLogin.Instance.UserInfo.LastBattleCreatedDate = int.Parse(_startTime);
        int _gameRoomMasterId = json.Get("GameRoomMasterId").GetInt();
        LaunchManager.instance.JoinRoomWithName(gameRoomName, _gameRoomMasterId);
    }

    //当玩家退出房间，RPC到这里
    public void CallMeWhenAnyOneLeave(JsonValue json) {
        int leftPlayerId = json.Get("UserId").GetInt();
        int _gameRoomMasterId = json.Get("GameRoomMasterId").GetInt();

        // If the reply names this client as the room master, LaunchManager is asked to change the
        // master client.
        if (_gameRoomMasterId == MgrLogin.Instance.UserInfo.Id) {
            DebugGame.Log("玩家：" + _gameRoomMasterId + "离开了房间！", DebugColor.Blue);
            LaunchManager.instance.ChangeMasterClientifAvailble();
        }

        // The notice is only broadcast while a game mode is running.
        if (GameModeManager.Instance != null && GameModeManager.Instance.GameMode != null) {
            GameModeManager.Instance.GameMode.Notify.broadcast<int>(NotifyRemotePlayerLeave, leftPlayerId);
        }

        // The leaver's private data, if found, is serialized and stored on the Photon room under
        // their player id.
        PlayerPrivateData result = RoomDataManager.instance.GetPlayerDataByPlayerId(leftPlayerId, false);
        //将JSON数据存储到房间。 
        if (result != null) {
            string json_Result = JsonUtility.ToStringForJS(result.ToJson());
            PhotonNetwork.room.SetJson(leftPlayerId, json_Result);
            DebugGame.Log("<Color=Cyan>存储房间Json数据：</Color>\n" + json_Result, DebugColor.Null);
        }
    }

    /// <summary>
    /// 准入设置倒计时
    /// </summary>
    public void CallMeForWait() {
        // Opens the wait window first if needed, then starts the countdown through LaunchManager.
        if (!WndWait.Instance.isOpen) {
            WndWait.Instance.OnOpen();
        }

        LaunchManager.instance.SetWaitTime();
    }

    public void EnterGameRoom() {
        // Asks the server for its time, then has LaunchManager enter the room.
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyCommons, IO.Operations.MySubOperationCode.GetServerTime, new JsonValue());
        LaunchManager.instance.EnterGameRoom();
    }

}

/*
 * Keeps the client's view of a team room: a friend cache keyed by user id, the room's member list
 * with a dictionary view of it, the room id and type, and flags for battle start, reconnection and
 * the current battle type. Each outgoing request builds a JsonValue payload and passes it to
 * BaseProtocolRequest.SendProtocalContent with an operation and sub-operation code. The reply
 * handlers rebuild the caches, update the logged-in user's last-battle fields, open or close
 * windows and broadcast UI refresh events. Init must run before any handler that touches list or
 * teamList, because it creates both collections, and InitLogout empties them again. TeamFriendInfo
 * and TeamItemInfo are the per-player records filled from server JSON, and TeamItemInfo works out
 * a hero model from the skin id each time it is built or refreshed.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;
using System.Globalization;
using System.Collections.Generic;

#region 练习房间管理 【 服务器相关内容部分 】
/// <summary>
/// 练习房间管理
/// </summary>
public class MgrTeam : BaseMgrSingleton<MgrTeam>
{
    /// <summary>
    /// [ 好友列表缓存对象 ]
    /// </summary>
    public Dictionary<int, TeamFriendInfo> list;

    /// <summary>
    /// [ 队伍玩家列表缓存对象 ]
    /// </summary>
    public List<TeamItemInfo> teamList;

    /// <summary>
    /// Holds the same TeamItemInfo objects as teamList, keyed by userId. Both are filled together
    /// in GetTeamItemListResult and cleared together by the room-removal handlers, so changing one
    /// without the other leaves the two views out of step.
    /// </summary>
    public Dictionary<int, TeamItemInfo> teamDic = new Dictionary<int, TeamItemInfo>();

    /// <summary>
    /// 队伍房间ID
    /// </summary>
    public int roomId;

    /// <summary>
    /// 队伍房间类型
    /// </summary>
    public int roomType;

    /// <summary>
    /// 是否在战斗中
    /// </summary>
    public bool _inBattle = false;

    /// <summary>
    /// Reconnection flag. It is only read and written through GetIsCanConnect and SetIsCanConnect,
    /// and InitLogout resets it to false.
    /// </summary>
    private bool _isCanConnect = false;

    /// <summary>
    /// 当前打开的是那种战斗类型（根据行为是无尽模式还是随机竞技）
    /// </summary>
    private int _currBattleType = 0;

    /// <summary>
    /// 战斗是否启动
    /// </summary>
    private bool _isBattleStart = false;
    /// <summary>
    /// Replaces list and teamList with new empty collections and at once requests the friend list.
    /// teamDic is not recreated here because it is created with the field itself.
    /// </summary>
    public void Init()
    {
        _inBattle = false;
        list = new Dictionary<int, TeamFriendInfo>();
        teamList = new List<TeamItemInfo>();
        ReqTeamGetFriends();
    }

    /// <summary>
    /// 用户注销后
    /// </summary>
    public void InitLogout()
    {
        // Assumes Init has already run, since list and teamList stay null until then and Clear
        // would throw on them. Every flag and id goes back to its starting value so the next login
        // starts from a clean state.
        list.Clear();
        teamList.Clear();
        teamDic.Clear();
        roomId = 0;
        roomType = 0;
        _inBattle = false;
        _isCanConnect = false;
        _currBattleType = 0;
        _isBattleStart = false;
    }

    #region Common
    /// <summary>
    /// 设置战斗是否启动
    /// </summary>
    /// <param name="_isStart"></param>
    public void SetIsBattleStart(bool _isStart)
    {
        _isBattleStart = _isStart;
    }

    /// <summary>
    /// 获取战斗是否启动判断
    /// </summary>
    /// <returns></returns>
    public bool GetIsBattleStart()
    {
        return _isBattleStart;
    }

    /// <summary>
    /// 获取是否已经进入到战斗中断线重连
    /// </summary>
    /// <returns></returns>
    public bool GetIsCanConnect()
    {
        return _isCanConnect;
    }

    /// <summary>
    /// 设置是否已经进入到战斗中断线重连
    /// </summary>
    /// <param name="_isConnect"></param>
    public void SetIsCanConnect(bool _isConnect)
    {
        _isCanConnect = _isConnect;
    }

    /// <summary>
    /// 获取当前打开的是那种战斗类型（根据行为是无尽模式还是随机竞技）
    /// </summary>
    /// <returns></returns>
    public int GetCurrBattleType()
    {
        return _currBattleType;
    }

    /// <summary>
    /// 设置当前打开的是那种战斗类型（根据行为是无尽模式还是随机竞技）
    /// </summary>
    /// <param name="_battleType"></param>
    public void SetCurrBattleType(int _battleType)
    {
        _currBattleType = _battleType;
    }

    /// <summary>
    /// 创建队伍房间
    /// </summary>
    public void ReqTeamAddRoom()
    {
        // The room type sent is whatever _currBattleType holds at call time, so callers set it
        // first with SetCurrBattleType. After Init or logout it is 0 until set.
        JsonValue jsonData = new JsonValue();
        jsonData.Add("RoomType", _currBattleType);
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyTeam, IO.Operations.MySubOperationCode.AddItem, jsonData, true);
    }

    /// <summary>
    /// 请求发送组队未准备用户的准备提示信息
    /// </summary>
    public void ReqTeamSendReadyToNoReadyUser()
    {
        JsonValue jsonData = new JsonValue();
        // Sends an empty payload under MyTeamExtend with GetList. This uses the same sub-operation
        // as the friend-list request but a different operation code, which is what tells the two
        // apart on the server.
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyTeamExtend, IO.Operations.MySubOperationCode.GetList, jsonData, true);
    }

    /// <summary>
    /// 设置组队扩展信息并显示结果
    /// </summary>
    /// <param name="json"></param>
    public void SetTeamExtendInfoForReadyMsg(JsonValue json)
    {
        // Shows the server's TeamExtendMsg text only when the reply is not null and no hint window
        // is already open, so repeated reminders do not stack on top of each other.
        if (!json.IsNull() && !WndHint.Instance.isOpen)
            CommonFunction.ShowHint(json.Get("TeamExtendMsg").GetString());
    }

    /// <summary>
    /// 玩家断线重连
    /// </summary>
    public void OnReConnectOpBak()
    {
        // If a wait window is still open when the reconnect arrives, it is closed and a "game
        // over" hint is shown before the team room is created again.
        if (WndWait.Instance.isOpen)
        {
            WndWait.Instance.OnClose();
            CommonFunction.ShowHint("TheGameIsOver");
        }

        // Re-creates the team room with the battle type stored in _currBattleType, so the earlier
        // mode is kept across the reconnect.
        BaseMgrSingleton<MgrTeam>.Instance.ReqTeamAddRoom();
    }

    /// <summary>
    /// 被邀请者进入到队伍房间后，开始删除队伍房间，并退出队伍匹配界面
    /// </summary>
    public void ReqTeamRemoveRoom()
    {
        JsonValue jsonData = new JsonValue();
        // Only asks the server to delete the room. The local teamList and teamDic are cleared
        // later, when RemoveTeamRoomResult reports ReturnCode 1.
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyTeam, IO.Operations.MySubOperationCode.DeleteItem, jsonData, true);
    }

    /// <summary>
    /// 请求队伍好友列表
    /// </summary>
    public void ReqTeamGetFriends()
    {
        JsonValue jsonData = new JsonValue();
        // Sends an empty payload. Init calls it, and so does GetTeamItemListResult whenever it
        // opens the team or room window, so the friend list is refreshed each time one of those
        // windows appears.
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyTeam, IO.Operations.MySubOperationCode.GetList, jsonData, true);
    }

    /// <summary>
    /// 请求邀请指定玩家加入队伍
    /// </summary>
    /// <param name="_inviteUserId">被邀请者的Id</param>
    /// <param name="_inviteType">邀请的类型</param>
    public void ReqTeamInvitePlayer(string _inviteUserId, int _inviteType)
    {
        // The invitee id goes out as a string and the room type comes from the cached roomType set
        // by the last GetTeamItemListResult. The "HadInvite" hint is shown right after sending,
        // without waiting for the server's reply.
        JsonValue jsonData = new JsonValue();
        jsonData.Add("InviteUserId", _inviteUserId);
        jsonData.Add("InviteType", _inviteType);
        jsonData.Add("RoomType", roomType);
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyTeamInvite, IO.Operations.MySubOperationCode.AddItem, jsonData, true);
        CommonFunction.ShowHint("HadInvite");
    }

    /// <summary>
    /// 请求发送组队邀请（不指定被邀请者）
    /// </summary>
    /// <param name="_inviteType">邀请的类型</param>
    public void ReqTeamInvitePlayer(int _inviteType)
    {
        // Same request as the overload above but without InviteUserId, so the server receives only
        // the invite type and the room type.
        JsonValue jsonData = new JsonValue();
        jsonData.Add("InviteType", _inviteType);
        jsonData.Add("RoomType", roomType);
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyTeamInvite, IO.Operations.MySubOperationCode.AddItem, jsonData, true);
        CommonFunction.ShowHint("HadInvite");
    }

    /// <summary>
    /// 处理组队邀请结果
    /// </summary>
    /// <param name="_result">Int</param>
    /// <param name="_inviteUserId">Int</param>
    /// <param name="_roomId">Int</param>
    /// <param name="_roomType">_roomType</param>
    public void ResTeamInviteTo(int _result, int _inviteUserId, int _roomId, int _roomType)
    {
        // Answers a received invite. It uses the UpdateItem sub-operation on MyTeamInvite, which
        // sets it apart from sending an invite (AddItem on the same operation).
        JsonValue jsonData = new JsonValue();
        jsonData.Add("Result", _result);
        jsonData.Add("InviteUserId", _inviteUserId);
        jsonData.Add("RoomId", _roomId);
        jsonData.Add("RoomType", _roomType);
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyTeamInvite, IO.Operations.MySubOperationCode.UpdateItem, jsonData, true);
    }

    /// <summary>
    /// 创建队伍房间的结果(Add, 1)
    /// </summary>
    /// <param name="_response">ExitGames.Client.Photon.OperationResponse</param>
    public void AddTeamRoomResult(ExitGames.Client.Photon.OperationResponse _response)
    {
        // Only ReturnCode 1 counts as success. Any other code is logged as an error and no state
        // changes.
        if (_response.ReturnCode != 1)
        {
            Debug.LogError("创建组队失败！！！");
        }
    }

    /// <summary>
    /// 队伍房间删除(Remove, 4)
    /// </summary>
    /// <param name="_response">ExitGames.Client.Photon.OperationResponse</param>
    public void RemoveTeamRoomResult(ExitGames.Client.Photon.OperationResponse _response)
    {
        // The caches are cleared only on ReturnCode 1, so a failed delete keeps the current member
        // list.
        if (_response.ReturnCode == 1)
        {
            teamList.Clear();
            teamDic.Clear();
        }
    }

    /// <summary>
    /// 队伍房间删除
    /// </summary>
    public void RemoveTeamRoomResult() 
    {
        // Unlike the overload above, this clears both caches without any return-code check. It
        // closes whichever of the three team windows is showing, but only when
        // LaunchManager.nowLevel is 1.
        teamList.Clear();
        teamDic.Clear();
        if (LaunchManager.nowLevel == 1)
        {
            if (!WndTeam.Instance.Equals(null) && WndTeam.Instance.IsShow)
                WndTeam.Instance.OnClose();
            if (!WndRoom.Instance.Equals(null) && WndRoom.Instance.IsShow)
                WndRoom.Instance.OnClose();
            if (!WndRobotMatch.Instance.Equals(null) && WndRobotMatch.Instance.IsShow)
                WndRobotMatch.Instance.OnClose();
        }
    }

    /// <summary>
    /// 队伍邀请发送(Add, 5)
    /// </summary>
    /// <param name="_json">ExitGames.Client.Photon.OperationResponse</param>
    public void ReqTeamRoomResult(JsonValue _json)
    {
        // Every field is read before the InviteType check. On the chat path the whole JSON object
        // is passed on anyway.
        int Id = _json.Get("Id").GetInt();
        string RoleName = _json.Get("RoleName").GetString();
        string RoleIcon = _json.Get("RoleIcon").GetString();
        int PlayerRanking = _json.Get("PlayerRanking").GetInt();
        int InviteType = _json.Get("InviteType").GetInt();
        int RoomId = _json.Get("RoomId").GetInt();
        int RoomType = _json.Get("RoomType").GetInt();

        // InviteType 2 is not a team invite: the payload goes to the chat manager and no invite
        // window opens.
        if (InviteType == 2)
        {
            //收到聊天消息
            BaseMgrSingleton<MgrChat>.Instance.getChatSuccess(_json);
            return;
        }

        #region 屏蔽的相关信息
        //屏蔽的用户信息
        if (BaseMgrSingleton<MgrRelation>.Instance.HasIsRelationType(Id, IO.Operations.RelationType.BlackList))
        {
            // Invites from a user on the blacklist are dropped without any message to either side.
            return;
        }
        #endregion

        //如果当前打开的有这3个界面之一的话，则不打开邀请组队面板
        if (WndTeam.Instance.isOpen || WndRoom.Instance.isOpen || WndRobotMatch.Instance.isOpen)
        {
            // While one of these team windows is already open, incoming invites are ignored rather
            // than queued.
            return;
        }

        // The window is opened before SetData fills it, so the data goes into an open window.
        WndInvite.Instance.OnOpen();
        WndInvite.Instance.SetData(Id, RoleName, RoleIcon, PlayerRanking, InviteType, RoomId, RoomType);
    }

    

    /// <summary>
    /// 发送房间名称到组队房间
    /// </summary>
    /// <param name="_roomName"></param>
    public void SendRoomNameToTeamRoom(string _roomName)
    {
        // Forwards the name only when the first cached member's roomId equals the logged-in user's
        // Id. For example, teamList[0].roomId 1001 with user Id 1001 sends the name, while any
        // other id or an empty teamList sends nothing.
        if (BaseMgrSingleton<MgrTeam>.Instance.teamList.Count > 0 && BaseMgrSingleton<MgrTeam>.Instance.teamList.Count >= 1 && BaseMgrSingleton<MgrTeam>.Instance.teamList[0].roomId == BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id)
        {
            ReqSendRoomNameToTeam(_roomName);
        }
    }

    /// <summary>
    /// 请求发送房间名称到组队表格
    /// </summary>
    public void ReqSendRoomNameToTeam(string _roomName)
    {
        JsonValue jsonData = new JsonValue();
        // The name is stored locally before the request goes out, because ReqSendBattleInfoToUser
        // later reads LastBattleRoomName to report the battle.
        BaseMgrSingleton<MgrLogin>.Instance.UserInfo.LastBattleRoomName = _roomName;
        jsonData.Add("RoomName", _roomName);
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyBattleRoom, IO.Operations.MySubOperationCode.AddItem, jsonData, true);
    }

    /// <summary>
    /// 请求发送房间名称到组队表格的结果
    /// </summary>
    /// <param name="_json"></param>
    public void ReqSendRoomNameToTeamResult(JsonValue _json)
    {
        // The reply overwrites LastBattleRoomName for every receiver, including the sender.
        string _roomName = _json.Get("RoomName").GetString();
        BaseMgrSingleton<MgrLogin>.Instance.UserInfo.LastBattleRoomName = _roomName;
        int RoomId = _json.Get("RoomId").GetInt();
        // Only members whose user Id differs from RoomId join the room by name. With RoomId 1001,
        // user 1001 stays where it is and user 1002 calls JoinRoomWithName.
        if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id != RoomId)
        {
            Debug.LogError("准备开始加入游戏房间_roomName：" + _roomName);
            //进入游戏房间
            LaunchManager.instance.JoinRoomWithName(_roomName, false);
        }
    }

    /// <summary>
    /// 请求发送邀请信息的结果
    /// </summary>
    /// <param name="_json"></param>
    public void ResTeamInviteResult(JsonValue _json)
    {
        // Result 0 shows the "RefuseInvite" hint and 100 shows "RoomDissolve". Any other value
        // shows nothing.
        int result = _json.Get("Result").GetInt();
        if (result == 0)
            CommonFunction.ShowHint("RefuseInvite");
        if (result == 100)
            CommonFunction.ShowHint("RoomDissolve");
    }

    /// <summary>
    /// 发送战斗信息到用户表格
    /// </summary>
    /// <param name="_playerNum"></param>
    public void ReqSendBattleInfoToUser(int _playerNum)
    {
        JsonValue jsonData = new JsonValue();
        // Reads LastBattleRoomName, so one of the room-name methods must have set it first.
        // Otherwise an empty or stale name is reported.
        jsonData.Add("BattleRoomName", BaseMgrSingleton<MgrLogin>.Instance.UserInfo.LastBattleRoomName);
        jsonData.Add("BattlePlayerNum", _playerNum);
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyBattleRoom, IO.Operations.MySubOperationCode.UpdateItem, jsonData, true);
        // The PlayerPrefs key is the user's Id as a string. It is set to 1 here when the battle is
        // reported and reset to 0 at the start of GetTeamItemListResult.
        UnityEngine.PlayerPrefs.SetInt(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id.ToString(), 1);
        //统计功能
        if (Android2Unity.instance.OpenReYunGame && Android2Unity.InAndroid)
        {
            // The statistics event is sent only when that feature is switched on and the game runs
            // on Android.
            ReYunGame.Instance.Game_SetEvent("StartBattle", null);
        }
    }

    /// <summary>
    /// 重置用户表格中的战斗信息
    /// </summary>
    public void ReqSendResetRoomInfoToUser()
    {
        // The local copy is cleared before the delete request goes out, so it reads as empty even
        // if the request fails.
        BaseMgrSingleton<MgrLogin>.Instance.UserInfo.LastBattleRoomName = string.Empty;
        BaseMgrSingleton<MgrLogin>.Instance.UserInfo.LastBattleCreatedDate = 0;
        JsonValue jsonData = new JsonValue();
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyBattleRoom, IO.Operations.MySubOperationCode.DeleteItem, jsonData, true);
    }

    /// <summary>
    /// 发送是否已经准备好开始游戏的信息
    /// </summary>
    /// <param name="_isReady">是否已经准备好</param>
    public void ReqSendReadyInfoToUser(bool _isReady)
    {
        JsonValue jsonData = new JsonValue();
        // The ready flag is sent as a JSON boolean under MyTeamExtend with UpdateItem.
        jsonData.Add("IsReady", _isReady);
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyTeamExtend, IO.Operations.MySubOperationCode.UpdateItem, jsonData, true);
    }

    /// <summary>
    /// 发送队伍位置信息到房间
    /// </summary>
    /// <param name="_teamId"></param>
    /// <param name="_itemId"></param>
    public void ReqSendPositionInfoToRoom(int _teamId, int _itemId)
    {
        JsonValue jsonData = new JsonValue();
        // TeamId and ItemId together name one slot in the room. GetTeamItemInfoById finds a member
        // by the same pair.
        jsonData.Add("TeamId", _teamId);
        jsonData.Add("ItemId", _itemId);
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyTeam, IO.Operations.MySubOperationCode.UpdateItem, jsonData, true);
    }

    /// <summary>
    /// 发送战斗相关信息到玩家
    /// </summary>
    /// <param name="_json"></param>
    public void ResSendBattleInfoForUpdate(JsonValue _json)
    {
        // Only the first element of the reply array is used. An empty array leaves the user's
        // last-battle fields as they were.
        if (_json.GetLength() > 0)
        {
            _json = _json.Get(0);
            string LastBattleRoomName = _json.Get("LastBattleRoomName").GetString();
            int LastBattleCreatedDate = _json.Get("LastBattleCreatedDate").GetInt();
            int LastBattleRoomPlayerNum = _json.Get("LastBattleRoomPlayerNum").GetInt();
            BaseMgrSingleton<MgrLogin>.Instance.UserInfo.LastBattleRoomName = LastBattleRoomName;
            BaseMgrSingleton<MgrLogin>.Instance.UserInfo.LastBattleCreatedDate = LastBattleCreatedDate;
            BaseMgrSingleton<MgrLogin>.Instance.UserInfo.LastBattleRoomPlayerNum = LastBattleRoomPlayerNum;
        }
    }

    /// <summary>
    /// 请求组队好友列表的结果
    /// </summary>
    /// <param name="jsonData">JsonValue</param>
    public void GetTeamFriendsListResult(JsonValue jsonData)
    {
        // The cache is emptied first, so GetTeamFriendInfo below finds an entry only when the same
        // Id appears twice in this reply. For example, two items with Id 7: the first creates the
        // entry and the second updates that same object through ReSetInfo.
        list.Clear();

        for (int i = 0; i < jsonData.GetLength(); i++)
        {
            JsonValue item = jsonData.Get(i);
            // Skips items that are null or have no Id, so a partly broken reply still fills the
            // rest of the list.
            if (item == null || item.IsNull() || item.Get("Id").IsNull())
                continue;//如果为空，或者没有这一项

            TeamFriendInfo TeamFriendInfo;

            int Id = item.Get("Id").GetInt();
            TeamFriendInfo = GetTeamFriendInfo(Id);
            if (TeamFriendInfo == null)
            {
                // The dictionary key is the parsed object's userId, not the Id read above, so the
                // key follows whatever CommomJsonToObj puts in userId.
                TeamFriendInfo = CommomJsonToObj.GetTeamFriendInfo(item);

                if (!list.ContainsKey(TeamFriendInfo.userId))
                {
                    list.Add(TeamFriendInfo.userId, TeamFriendInfo);
                }
                else
                {
                    list[TeamFriendInfo.userId] = TeamFriendInfo;
                }
            }
            else
            {
                TeamFriendInfo.ReSetInfo(item);

                if (!list.ContainsKey(TeamFriendInfo.userId))
                {
                    list.Add(TeamFriendInfo.userId, TeamFriendInfo);
                }
                else
                {
                    list[TeamFriendInfo.userId] = TeamFriendInfo;
                } 
                
            }
        }
        // The refresh is broadcast after the loop even when the reply held no usable items, so the
        // UI also shows an emptied list.
        MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshTeamFriendInfo);
    }

    /// <summary>
    /// 好友是否存在
    /// </summary>
    /// <param name="_userId">int</param>
    /// <returns>Bool</returns>
    public TeamFriendInfo GetTeamFriendInfo(int _userId)
    {
        // Looks up by dictionary key. It returns null when the user is absent, and also when list
        // is empty because the loop body then never runs.
        for (int i = 0; i < list.Count; i++)
        {
            if (list.ContainsKey(_userId))
            {
                return list[_userId];
            }
        }
        return null;
    }

    /// <summary>
    /// 获取组队房间用户列表的结果
    /// </summary>
    /// <param name="jsonData">JsonValue</param>
    public void GetTeamItemListResult(JsonValue jsonData)
    {
        #region 缓存临时保存开始时间
        // Sets the per-user PlayerPrefs flag back to 0. ReqSendBattleInfoToUser sets it to 1 when
        // a battle is reported.
        UnityEngine.PlayerPrefs.SetInt(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id.ToString(), 0);
        #endregion

        // All member state is dropped and rebuilt from this reply, and the battle-start flag is
        // reset, so each room update replaces the previous one completely.
        _isBattleStart = false;
        teamList.Clear();
        teamDic.Clear();
        // The room id and type come from the top level of the payload, not from the member items,
        // and they drive the window choice below.
        roomId = jsonData.Get("RoomId").GetInt();
        roomType = jsonData.Get("RoomType").GetInt();

        JsonValue TeamList = jsonData.Get("TeamList");

        for (int i = 0; i < TeamList.GetLength(); i++)
        {
            JsonValue item = TeamList.Get(i);
            if (!item.IsNull())
            {
                TeamItemInfo TeamItemInfo;

                int Id = item.Get("Id").GetInt();

                // Only the logged-in user's own entry goes through this block. It copies the room
                // type into _currBattleType and resolves the user's hero and three skills for the
                // combat config.
                if (Id == BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id)
                {
                    //缓存自己战斗信息
                    _currBattleType = roomType;

                    int HeroId = item.Get("HeroId").GetInt();
                    int HeroSkinId = item.Get("HeroSkinId").GetInt();
                    int SkillOneId = item.Get("SkillOneId").GetInt();
                    int SkillTwoId = item.Get("SkillTwoId").GetInt();
                    int SkillThreeId = item.Get("SkillThreeId").GetInt();

                    // Each object is first looked up among the user's owned heroes and skills.
                    // Anything not found there is looked up next in MgrRandomHeroAndSkill.
                    HeroInfo heroInfo = BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo(HeroId);
                    SkillInfo skillOneInfo = BaseMgrSingleton<MgrSkill>.Instance.GetSkillInfo(SkillOneId);
                    SkillInfo skillTwoInfo = BaseMgrSingleton<MgrSkill>.Instance.GetSkillInfo(SkillTwoId);
                    SkillInfo skillThreeInfo = BaseMgrSingleton<MgrSkill>.Instance.GetSkillInfo(SkillThreeId);

                    if (heroInfo == null)
                    {
                        heroInfo = BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.GetHeroInfo(HeroId);
                    }
                    if (skillOneInfo == null)
                    {
                        skillOneInfo = BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.GetSkillInfo(SkillOneId);
                    }
                    if (skillOneInfo == null)
                    {
                        // A skill found in neither manager is built fresh from its id, used twice,
                        // together with the logged-in user's Id.
                        skillOneInfo = new SkillInfo(SkillOneId, SkillOneId, BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id);
                    }
                    if (skillOneInfo.refSkill == null)
                    {
                        // A skill object without reference data gets it from RefSkillList by its
                        // skillId, so each of the three skills carries refSkill when that table
                        // has the id.
                        skillOneInfo.refSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(skillOneInfo.skillId);
                    }
                    if (skillTwoInfo == null)
                    {
                        skillTwoInfo = BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.GetSkillInfo(SkillTwoId);
                    }
                    if (skillTwoInfo == null)
                    {
                        skillTwoInfo = new SkillInfo(SkillTwoId, SkillTwoId, BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id);
                    }
                    if (skillTwoInfo.refSkill == null)
                    {
                        skillTwoInfo.refSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(skillTwoInfo.skillId);
                    }
                    if (skillThreeInfo == null)
                    {
                        skillThreeInfo = BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.GetSkillInfo(SkillThreeId);
                    }
                    if (skillThreeInfo == null)
                    {
                        skillThreeInfo = new SkillInfo(SkillThreeId, SkillThreeId, BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id);
                    }
                    if (skillThreeInfo.refSkill == null)
                    {
                        skillThreeInfo.refSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(skillThreeInfo.skillId);
                    }
                    // OnSynchroData later reads curHero and curSkill1 to curSkill3 from this
                    // combat config to build the chosen hero and skill list.
                    BaseMgrSingleton<MgrHeroCombatConfig>.Instance.SetCombatConfig(heroInfo, HeroSkinId, skillOneInfo, skillTwoInfo, skillThreeInfo);

                    #region 缓存临时保存房间信息
                    // Clears the remembered battle room for the logged-in user whenever a fresh
                    // team room list arrives.
                    BaseMgrSingleton<MgrLogin>.Instance.UserInfo.LastBattleRoomName = string.Empty;
                    BaseMgrSingleton<MgrLogin>.Instance.UserInfo.LastBattleCreatedDate = 0;
                    #endregion
                }

                // A repeated Id within the same reply updates the existing entry through ReSetInfo
                // instead of adding a second one to teamList and teamDic.
                TeamItemInfo = GetTeamItemInfo(Id);
                if (TeamItemInfo == null)
                {
                    TeamItemInfo = CommomJsonToObj.GetTeamItemInfo(item);
                    teamList.Add(TeamItemInfo);
                    teamDic.Add(TeamItemInfo.userId, TeamItemInfo);
                }
                else
                {
                    TeamItemInfo.ReSetInfo(item);
                }
            }
        }
        

        // Room type 1 opens WndTeam and type 2 opens WndRoom, each only when not already open and
        // each with a new friend request first. Types 3 and 9 open WndRobotMatch without a friend
        // request. Any other value opens no window, though the refresh is still broadcast.
        switch (roomType)
        {
            case 1:
                {
                    if (!WndTeam.Instance.isOpen)
                    {
                        BaseMgrSingleton<MgrTeam>.Instance.ReqTeamGetFriends();
                        WndTeam.Instance.OnOpen();
                    }
                    break;
                }
            case 2:
                {
                    if (!WndRoom.Instance.isOpen)
                    {
                        BaseMgrSingleton<MgrTeam>.Instance.ReqTeamGetFriends();
                        WndRoom.Instance.OnOpen();
                    }
                    break;
                }
            case 3:
            case 9://人机VS匹配单独测试的时候用9来做判断
                {
                    if (!WndRobotMatch.Instance.isOpen)
                    {
                        WndRobotMatch.Instance.OnOpen();                        
                    }
                    break;
                }
        }
        // Broadcast after the list is rebuilt, so listeners read the new teamList and teamDic.
        MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshTeamItemInfo);
    }

    /// <summary>
    /// 玩家是否已经在队伍中
    /// </summary>
    /// <param name="_userId">int</param>
    /// <returns>Bool</returns>
    public TeamItemInfo GetTeamItemInfo(int _userId)
    {
        // Linear search over teamList by userId, returning the first match or null. teamDic holds
        // the same objects for keyed lookups.
        for (int i = 0; i < teamList.Count; i++)
        {
            if (_userId == teamList[i].userId)
            {
                return teamList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 玩家在匹配界面点击退出
    /// </summary>
    public void OnCancelTeamWait()
    {
        // Only notifies the server. Leaving the Photon room happens in CancelTeamWait when the
        // result comes back.
        JsonValue jsonData = new JsonValue();
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyTeam, IO.Operations.MySubOperationCode.CancelTeamWait, jsonData, true);
    }

    /// <summary>
    /// 玩家在匹配界面点击退出的结果，退出当前房间
    /// </summary>
    public void CancelTeamWait()
    {
        //退出房间
        PhotonNetwork.LeaveRoom();
    }


    /// <summary>
    /// 玩家被邀请后，战斗所需对象添加，和其他玩家战斗获取数据用
    /// </summary>
    public void OnSynchroData()
    {
        // Marks the manager as in battle and rebuilds LaunchManager's chosen hero and skill list
        // from scratch, so entries from earlier battles do not carry over.
        UnityEngine.Debug.Log("<Color=Cyan>进入战斗前  同步 需要的战斗数据</Color>");
        _inBattle = true;

        LaunchManager.instance.ChosenSkillTypeList.Clear();

        // When the guide is enabled both on the listener and on the user, the guide hero and its
        // three guide skills are used. If the hero's reference data is found, its own skill id is
        // added as a fourth entry.
        if (MyIOPhotonListener.instance.IsOpenGuid && BaseMgrSingleton<MgrLogin>.Instance.UserInfo.IsOpenGuid == 1)
        {
            LaunchManager.instance.SetChosenHeroID(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.GuidHeroId);
            LaunchManager.instance.ChosenSkillTypeList.Add(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.GuidSkillId1);
            LaunchManager.instance.ChosenSkillTypeList.Add(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.GuidSkillId2);
            LaunchManager.instance.ChosenSkillTypeList.Add(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.GuidSkillId3);
            RefHero heroRef = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.GuidHeroId);
            if (heroRef != null)
            {
                LaunchManager.instance.ChosenSkillTypeList.Add(heroRef.heroSkillId);
            }
        }
        else
        {
            // Otherwise the hero and skills come from MgrHeroCombatConfig, which
            // GetTeamItemListResult filled. A null skill is skipped, so the list can end up with
            // fewer than three skill entries.
            LaunchManager.instance.SetChosenHeroID(BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curHero.heroId);
            if (BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curSkill1 != null)
            {
                LaunchManager.instance.ChosenSkillTypeList.Add(BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curSkill1.skillId);
            }
            if (BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curSkill2 != null)
            {
                LaunchManager.instance.ChosenSkillTypeList.Add(BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curSkill2.skillId);
            }
            if (BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curSkill3 != null)
            {
                LaunchManager.instance.ChosenSkillTypeList.Add(BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curSkill3.skillId);
            }

            RefHero heroRef = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curHero.heroId);
            if (heroRef != null)
            {
                // The fourth entry defaults to 6001. It becomes the hero's own skill id only when
                // that skill's reference data has skillIsReady set.
                int TempSkillTypeID = 6001;
                RefSkill tmpRefSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(heroRef.heroSkillId);
                if (tmpRefSkill.skillIsReady)
                {
                    TempSkillTypeID = tmpRefSkill.skillId;
                }
                LaunchManager.instance.ChosenSkillTypeList.Add(TempSkillTypeID);
            }
        }
    }

    /// <summary>
    /// 通过teamId和itemId获取TeamItemInfo对象
    /// </summary>
    /// <param name="teamId"></param>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public TeamItemInfo GetTeamItemInfoById(int teamId, int itemId)
    {
        // Returns the first member whose teamId and itemId both match, or null if none matches.
        // For example, (1, 2) matches only a member with teamId 1 and itemId 2.
        foreach (var item in teamList)
        {
            if (item.teamId == teamId && item.itemId == itemId)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// 立刻生成一个时间戳
    /// </summary>
    /// <returns></returns>
    public int GenerateTimeStamp()
    {
        // Counts the seconds elapsed since 1970-01-01 UTC. Convert.ToInt32 rounds the fractional
        // seconds to the nearest whole number, so 1.6 seconds becomes 2.
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        return Convert.ToInt32(ts.TotalSeconds);
    }

    /// <summary>
    /// 十六进制颜色转换为Color
    /// </summary>
    /// <param name="hex">十六进制颜色值：FFFFFFFF</param>
    /// <returns></returns>
    public Color HexToColor(string hex)
    {
        // Expects at least eight hex digits in RRGGBBAA order, since fewer makes Substring throw.
        // Each pair is scaled from 0–255 to 0–1, so "FF800000" gives r 1, g 128/255 ≈ 0.502, b 0
        // and alpha 0.
        byte br = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte bg = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte bb = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        byte bt = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
        float r = br / 255f;
        float g = bg / 255f;
        float b = bb / 255f;
        float t = bt / 255f;
        return new Color(r, g, b, t);
    }
    #endregion

}
#endregion

#region 服务器返回的对象
/// <summary>
/// 未组队好友 或者 队伍内好友
/// </summary>
public class TeamFriendInfo
{
    //===========服务器数据start================
    /// <summary>
    /// 玩家Id
    /// </summary>
    public int userId;

    /// <summary>
    /// 玩家名字
    /// </summary>
    public string userName;

    /// <summary>
    /// 玩家昵称
    /// </summary>
    public string roleName;
    /// <summary>
    /// 玩家头像名称
    /// </summary>
    public string roleIcon;

    /// <summary>
    /// 玩家段位
    /// </summary>
    public int playerRanking;

    /// <summary>
    /// 玩家当前状态
    /// </summary>
    public int playerStatus;
    //===========服务器数据end================

    public int player___;

    /// <summary>
    /// Copies each argument into the matching field without checking it.
    /// </summary>
    public TeamFriendInfo(int _userId, string _userName, string _roleName, string _roleIcon, int _playerRanking,int _playerStatus)
    {
        this.userId = _userId;
        this.userName = _userName;
        this.roleName = _roleName;
        this.roleIcon = _roleIcon;
        this.playerRanking = _playerRanking;
        this.playerStatus = _playerStatus;
    }

    /// <summary>
    /// Overwrites all six server fields, userId included, so the object takes on the identity of
    /// whichever JSON item is passed in.
    /// </summary>
    public void ReSetInfo(JsonValue _json)
    {
        int Id = _json.Get("Id").GetInt();
        string UserName = _json.Get("UserName").GetString();
        string RoleName = _json.Get("RoleName").GetString();
        string RoleIcon = _json.Get("RoleIcon").GetString();
        int PlayerRanking = _json.Get("PlayerRanking").GetInt();
        int PlayerStatus = _json.Get("PlayerStatus").GetInt();

        this.userId = Id;
        this.userName = UserName;
        this.roleName = RoleName;
        this.roleIcon = RoleIcon;
        this.playerRanking = PlayerRanking;
        this.playerStatus = PlayerStatus;
    }
}

/// <summary>
/// 队伍信息
/// </summary>
public class TeamItemInfo
{
    //===========服务器数据start================
    //---------- 隶属基础数据 start --------------
    /// <summary>
    /// 玩家Id
    /// </summary>
    public int userId;

    /// <summary>
    /// 房间ID
    /// </summary>
    public int roomId;

    /// <summary>
    /// 房间名称
    /// </summary>
    public string roomName;

    /// <summary>
    /// 队伍ID
    /// </summary>
    public int teamId;

    /// <summary>
    /// 队伍项目ID（标记顺序）
    /// </summary>
    public int itemId;

    /// <summary>
    /// 是否是机器人
    /// </summary>
    public bool IsRobot;
    //---------- 隶属基础数据 end --------------

    /// <summary>
    /// 玩家名字
    /// </summary>
    public string userName;

    /// <summary>
    /// 玩家昵称
    /// </summary>
    public string roleName;

    /// <summary>
    /// 玩家头像名称
    /// </summary>
    public string roleIcon;

    /// <summary>
    /// 玩家段位
    /// </summary>
    public int playerRanking;

    /// <summary>
    /// 玩家英雄HeroId
    /// </summary>
    public string heroId;

    /// <summary>
    /// 玩家皮肤HeroSkinId
    /// </summary>
    public string heroSkinId;

    /// <summary>
    /// 玩家皮肤对应的英雄模型
    /// </summary>
    public string heroModel;

    /// <summary>
    /// 玩家技能1ID
    /// </summary>
    public string skillId1;

    /// <summary>
    /// 玩家技能2ID
    /// </summary>
    public string skillId2;

    /// <summary>
    /// 玩家技能3ID
    /// </summary>
    public string skillId3;

    /// <summary>
    /// 是否已经准备好
    /// </summary>
    public bool IsReady = true;
    //===========服务器数据end================

    public TeamItemInfo()
    {

    }

    /// <summary>
    /// When the skin id is null or empty, the hero id is used as the skin. heroModel is then looked
    /// up in RefHeroList by the skin id parsed as an int, so a non-numeric id makes int.Parse
    /// throw.
    /// </summary>
    public TeamItemInfo(int _userId, int _roomId, string _roomName, int _teamId, int _itemId, string _userName, string _roleName, string _roleIcon, int _playerRanking, string _heroId, string _heroSkinId, string _skillOneId, string _skillTwoId, string _skillThreeId,bool _isRobot,bool _isReady)
    {
        this.userId = _userId;
        this.roomId = _roomId;
        this.roomName = _roomName;
        this.teamId = _teamId;
        this.itemId = _itemId;
        this.userName = _userName;
        this.roleName = _roleName;
        this.roleIcon = _roleIcon;
        this.playerRanking = _playerRanking;
        this.heroId = _heroId;
        if (string.IsNullOrEmpty(_heroSkinId))
        {
            this.heroSkinId = _heroId;//如果皮肤的信息为null的话则使用英雄外皮
        }
        else
        {
            this.heroSkinId = _heroSkinId;
        }
        this.heroModel = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(int.Parse(this.heroSkinId)).heroModel;
        this.skillId1 = _skillOneId;
        this.skillId2 = _skillTwoId;
        this.skillId3 = _skillThreeId;
        this.IsRobot = _isRobot;
        this.IsReady = _isReady;
    }

    public void ReSetInfo(JsonValue _json)
    {
        int Id = _json.Get("Id").GetInt();
        int RoomId = _json.Get("RoomId").GetInt();
        string RoomName = _json.Get("RoomName").GetString();
        int TeamId = _json.Get("TeamId").GetInt();
        int ItemId = _json.Get("ItemId").GetInt();
        string UserName = _json.Get("UserName").GetString();
        string RoleName = _json.Get("RoleName").GetString();
        string RoleIcon = _json.Get("RoleIcon").GetString();
        int PlayerRanking = _json.Get("PlayerRanking").GetInt();
        string HeroId = _json.Get("HeroId").GetString();
        string HeroSkinId = _json.Get("HeroSkinId").GetString();
        string SkillOneId = _json.Get("SkillOneId").GetString();
        string SkillTwoId = _json.Get("SkillTwoId").GetString();
        string SkillThreeId = _json.Get("SkillThreeId").GetString();
        // A blank IsRobot string means false. Otherwise only the integer value 1 means true and
        // any other number means false.
        bool isRobot = _json.Get("IsRobot").GetString().Trim() == string.Empty ? false : _json.Get("IsRobot").GetInt() == 1 ? true : false;
        // Unlike IsRobot, the ready flag is read directly as a JSON boolean.
        bool isReady = _json.Get("IsReady").GetBoolean();

        this.userId = Id;
        this.roomId = RoomId;
        this.roomName = RoomName;
        this.teamId = TeamId;
        this.itemId = ItemId;
        this.userName = UserName;
        this.roleName = RoleName;
        this.roleIcon = RoleIcon;
        this.playerRanking = PlayerRanking;
        this.heroId = HeroId;
        // Same fallback as the constructor: an empty skin id falls back to the hero id.
        if (string.IsNullOrEmpty(HeroSkinId))
        {
            this.heroSkinId = HeroId;//如果皮肤的信息为null的话则使用英雄外皮
        }
        else
        {
            this.heroSkinId = HeroSkinId;
        }
        // heroModel is worked out again on every refresh, so a changed skin or hero in the reply
        // also changes the model name.
        this.heroModel = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(int.Parse(this.heroSkinId)).heroModel;
        this.skillId1 = SkillOneId;
        this.skillId2 = SkillTwoId;
        this.skillId3 = SkillThreeId;
        this.IsRobot = isRobot;
        this.IsReady = isReady;
    }
}
#endregion

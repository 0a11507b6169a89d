/*
 * Builds player records from JsonValue responses by reading named keys one field at a time.
 * SearchUserInfo keeps only the few fields a search result carries. UserInfo has two constructors:
 * one unwraps element 0 of the payload, reads the full profile and sends a private chat request
 * when the payload reports pending offline chats; the other reads a reduced set from a flat
 * object. InitStart, used after reconnecting, pushes the logged-in player's Id to Photon as the
 * player name and restarts the guide task.
 */
using UnityEngine;
using IO.Operations;

public class SearchUserInfo
{
    public int Id;
    public string RoleName;
    public string RoleIcon;
    public int RoleLevel;
    public int PlayerRanking;
    /// <summary>
    /// Cast from the raw int with no range check, so an unknown value becomes an unnamed
    /// UserSexType.
    /// </summary>
    public UserSexType userSex;

    /// <summary>
    /// Expects a flat object holding every key read here, with no unwrapping step.
    /// </summary>
    public SearchUserInfo(JsonValue _value)
    {
        Id = _value.Get("Id").GetInt();
        RoleName = _value.Get("RoleName").GetString();
        RoleIcon = _value.Get("RoleIcon").GetString();
        RoleLevel = _value.Get("RoleLevel").GetInt();
        PlayerRanking = _value.Get("PlayerRanking").GetInt();
        userSex = (UserSexType)(_value.Get("UserSex").GetInt());
    }
}

/// <summary>
/// 记录战斗服和MainServer之间的玩家信息
/// </summary>
public class UserInfo 
{
    /// <summary>
    /// Id
    /// </summary>
    public int Id;
    /// <summary>
    /// 玩家姓名
    /// </summary>
    public string UserName;
    /// <summary>
    /// 玩家显示名称
    /// </summary>
    public string RoleName;
    /// <summary>
    /// 玩家头像
    /// </summary>
    public string RoleIcon;
    /// <summary>
    /// 玩家签名
    /// </summary>
    public string RoleSign;
    /// <summary>
    /// 玩家等级
    /// </summary>
    public int RoleLevel;
    /// <summary>
    /// 经验
    /// </summary>
    public int Exp;
    /// <summary>
    /// 最后登录时间
    /// </summary>
    public int LastActivityDate;
    /// <summary>
    /// 创建时间
    /// </summary>
    public int CreatDate;
    /// <summary>
    /// 水晶
    /// </summary>
    public int Crystals;
    /// <summary>  
    /// 金币
    /// </summary>
    public int GoldCoin;
    /// <summary>
    /// 玩家排名
    /// </summary>
    public int PlayerRanking;
    /// <summary>
    /// 当前分数
    /// </summary>
    public int ProtectScore;
    /// <summary>
    /// 玩家性别
    /// </summary>
    public UserSexType userSex;
    /// <summary>
    /// 玩家八日签到
    /// </summary>   
    public int EventEightDaySign;
    /// <summary>
    /// Filled only by the single-argument constructor; the reduced constructor leaves it 0.
    /// </summary>
    public int LastEightDaySignTime;
    /// <summary>
    /// 上次对战房间名
    /// </summary>
    public string LastBattleRoomName;
    /// <summary>
    /// 上次对战房间类型
    /// </summary>
    public int LastBattleRoomType;
    /// <summary>
    /// 上次对战时间戳
    /// </summary>
    public int LastBattleCreatedDate;
    /// <summary>
    /// 房间人数
    /// </summary>
    public int LastBattleRoomPlayerNum;
    /// <summary>
    /// 是否在引导
    /// </summary>
    public int IsOpenGuid;
    /// <summary>
    /// 引导大关卡
    /// </summary>
    public int InGuidLargeLevel;
    /// <summary>
    /// 引导小关卡
    /// </summary>
    public int InGuidSmallLevel;
    /// <summary>
    /// 引导英雄
    /// </summary>  
    public int GuidHeroId;
    /// <summary>
    /// 引导技能1
    /// </summary>
    public int GuidSkillId1;
    /// <summary>
    /// 引导技能2
    /// </summary>
    public int GuidSkillId2;
    /// <summary>
    /// 引导技能3
    /// </summary>
    public int GuidSkillId3;
    /// <summary>
    /// 金币buff结束时间
    /// </summary>
    public int GoldBuffTime;
    /// <summary>
    /// 经验buff结束时间
    /// </summary>
    public int ExpBuffTime;
    /// <summary>
    /// 今日分享值
    /// </summary>
    public int TodayShareValue;
    /// <summary>
    /// 当前分享值
    /// </summary>
    public int ShareValue;
    /// <summary>
    /// 分享领取时间
    /// </summary>
    public int ShareTime;
    /// <summary>
    /// 玩家状态
    /// </summary>
    public int UserStatus;
    /// <summary>
    /// 申请级别
    /// </summary>
    public string ApplicationNo;

    /// <summary>
    /// A call with just a JsonValue binds here rather than to the overload below, because C#
    /// prefers the candidate that needs no default argument.
    /// </summary>
    public UserInfo(JsonValue _value)
    {
        // The payload is expected to wrap the profile as its first element, and all reads below
        // use that element.
        _value = _value.Get(0);
        // Exp, ProtectScore, EventEightDaySign and LastEightDaySignTime are read here but not by
        // the other constructor. Neither constructor fills LastActivityDate or CreatDate, which
        // stay 0.
        Id = _value.Get("Id").GetInt();
        UserName = _value.Get("UserName").GetString();
        RoleName = _value.Get("RoleName").GetString();
        RoleIcon = _value.Get("RoleIcon").GetString();
        RoleSign = _value.Get("RoleSign").GetString();
        RoleLevel = _value.Get("RoleLevel").GetInt();
        Exp = _value.Get("Exp").GetInt();
        Crystals = _value.Get("Crystals").GetInt();
        GoldCoin = _value.Get("GoldCoin").GetInt();
        PlayerRanking = _value.Get("PlayerRanking").GetInt();
        ProtectScore = _value.Get("ProtectScore").GetInt();
        userSex = (UserSexType)(_value.Get("UserSex").GetInt());
        EventEightDaySign = _value.Get("EventEightDaySign").GetInt();
        LastEightDaySignTime = _value.Get("LastEightDaySignTime").GetInt();
        LastBattleRoomName = _value.Get("LastBattleRoomName").GetString();
        LastBattleRoomType = _value.Get("LastBattleRoomType").GetInt();
        LastBattleCreatedDate = _value.Get("LastBattleCreatedDate").GetInt();
        LastBattleRoomPlayerNum = _value.Get("LastBattleRoomPlayerNum").GetInt();
        IsOpenGuid = _value.Get("IsOpenGuid").GetInt();
        InGuidLargeLevel = _value.Get("InGuidLargeLevel").GetInt();
        InGuidSmallLevel = _value.Get("InGuidSmallLevel").GetInt();
        GuidHeroId = _value.Get("GuidHeroId").GetInt();
        GuidSkillId1 = _value.Get("GuidSkillId1").GetInt();
        GuidSkillId2 = _value.Get("GuidSkillId2").GetInt();
        GuidSkillId3 = _value.Get("GuidSkillId3").GetInt();
        GoldBuffTime = _value.Get("GoldBuffTime").GetInt();
        ExpBuffTime = _value.Get("ExpBuffTime").GetInt();
        TodayShareValue = _value.Get("TodayShareValue").GetInt();
        ShareValue = _value.Get("ShareValue").GetInt();
        ShareTime = _value.Get("ShareTime").GetInt();
        UserStatus = _value.Get("UserStatus").GetInt();
        ApplicationNo = _value.Get("ApplicationNo").GetString();
        //更新玩家离线码表获取离线信息
        if (!_value.Get("OffLineChats").IsNull()&&_value.Get("OffLineChats").GetInt()>0)
        {
            // The request carries an empty JsonValue and is sent during construction, so every
            // UserInfo built from a payload with a positive OffLineChats count triggers it.
            BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyPrivateChat, IO.Operations.MySubOperationCode.UpdateItem, new JsonValue(), true);
        }
    }
    //小战斗结算
    public UserInfo(JsonValue _value,bool _flag=true)
    {
        // Reads the object directly, without unwrapping element 0. Callers reach this overload
        // only by passing the bool explicitly, and its value does not change what is read.
        Id = _value.Get("Id").GetInt();
        UserName = _value.Get("UserName").GetString();
        RoleName = _value.Get("RoleName").GetString();
        RoleIcon = _value.Get("RoleIcon").GetString();
        RoleSign = _value.Get("RoleSign").GetString();
        RoleLevel = _value.Get("RoleLevel").GetInt();
        Crystals = _value.Get("Crystals").GetInt();
        GoldCoin = _value.Get("GoldCoin").GetInt();
        PlayerRanking = _value.Get("PlayerRanking").GetInt();
        // Same unchecked enum cast as in the constructor above.
        userSex = (UserSexType)(_value.Get("UserSex").GetInt());
        LastBattleRoomName = _value.Get("LastBattleRoomName").GetString();
        LastBattleRoomType = _value.Get("LastBattleRoomType").GetInt();
        LastBattleCreatedDate = _value.Get("LastBattleCreatedDate").GetInt();
        LastBattleRoomPlayerNum = _value.Get("LastBattleRoomPlayerNum").GetInt();
        IsOpenGuid = _value.Get("IsOpenGuid").GetInt();
        InGuidLargeLevel = _value.Get("InGuidLargeLevel").GetInt();
        InGuidSmallLevel = _value.Get("InGuidSmallLevel").GetInt();
        GuidHeroId = _value.Get("GuidHeroId").GetInt();
        GuidSkillId1 = _value.Get("GuidSkillId1").GetInt();
        GuidSkillId2 = _value.Get("GuidSkillId2").GetInt();
        GuidSkillId3 = _value.Get("GuidSkillId3").GetInt();
        GoldBuffTime = _value.Get("GoldBuffTime").GetInt();
        ExpBuffTime = _value.Get("ExpBuffTime").GetInt();
        TodayShareValue = _value.Get("TodayShareValue").GetInt();
        ShareValue = _value.Get("ShareValue").GetInt();
        ShareTime = _value.Get("ShareTime").GetInt();
        UserStatus = _value.Get("UserStatus").GetInt();
        ApplicationNo = _value.Get("ApplicationNo").GetString();
    }
    /// <summary>
    /// 断线重连后调用
    /// </summary>

    public void InitStart()
    {
        // Does nothing unless LaunchManager reports isConnecting.
        if(LaunchManager.instance.isConnecting)
        {
            // The Id comes from the UserInfo held by MgrLogin, not necessarily from this instance,
            // and is converted to a string because playerName is a string.
            PhotonNetwork.playerName = BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id.ToString();
            DebugGame.Log("同步玩家Id"+BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id+"到战斗服!");
            // The guide task is restarted only on this reconnect path.
            BaseMgrSingleton<MgrGuid>.Instance.StartGuidTask();
        }
    }
}

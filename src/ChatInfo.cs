/*
 * Plain data holders for chat, each filled by a constructor that reads JsonValue keys into public
 * fields. ChatInfo is a chat message that can also carry room-invite details, PrivateChatInfo a
 * private message, ChatFriendInfo a friend entry and ChatHornInfo a horn message. The private and
 * friend entries resolve a rank record from the rank table using the numeric ranking, so that
 * table must be loaded before they are built. Read flags start false and the horn send count
 * starts at zero.
 */
using System.Text;
using System.Timers;
using IO.Operations;

/// <summary>
/// 聊天对话数据结构
/// </summary>
public class ChatInfo
{
    public SendType sendType;
    public string sendName;
    public int userId;
    public string sendMsg;
    //sendTime:(时间格式：毫秒数 例：1458898505250)
    public long sendTime;
    public int sendLvl;
    public UserSexType userSex;
    public string userIcon;
    public string sendTimeStr;
    public int InviteRoomId;
    public int InviteRoomType;
    public int InviteUserId;
    public ChatInfo(JsonValue _value)
    {
        // Keys checked with IsNull are optional and leave the field at its default when missing;
        // the other keys are read directly.
        if (!_value.Get("Id").IsNull())
        {
            // The "Id" key fills InviteUserId; userId comes from "UserId" below.
            InviteUserId = _value.Get("Id").GetInt();
        }
        // The integer is cast straight to SendType.
        this.sendType = (IO.Operations.SendType)_value.Get("SendType").GetInt();
        this.userId = _value.Get("UserId").GetInt();
        this.sendName = _value.Get("RoleName").GetString();
        if (!_value.Get("SendMsg").IsNull())
        {
            // Uses GetString, so the text is the plain message.
            this.sendMsg = _value.Get("SendMsg").GetString();
        }
        if (!_value.Get("sendTime").IsNull())
        {
            // This key is lowercase "sendTime", whereas ChatHornInfo reads "SendTime".
            sendTime = _value.Get("sendTime").GetLong();
        }
        
        // The level field is filled from the "PlayerRanking" key.
        this.sendLvl = _value.Get("PlayerRanking").GetInt();
        this.userSex = (UserSexType)_value.Get("UserSex").GetInt();
        // Unlike the other string fields, this one calls ToString on the JsonValue instead of
        // GetString.
        userIcon = _value.Get("RoleIcon").ToString();
        if (!_value.Get("sendTime").IsNull())
        {
        }
        if (!_value.Get("RoomId").IsNull())
        {
           InviteRoomId = _value.Get("RoomId").GetInt();
        }
        if (!_value.Get("RoomType").IsNull())
        {
            InviteRoomType = _value.Get("RoomType").GetInt();
        }
    }
}

/// <summary>
/// 私聊字典条目
/// </summary>
public class PrivateChatInfo
{
    public int toUserId;
    public int sendUserId;
    public string sendUserName;
    public string sendRoleName;
    public string sendRoleIcon;
    public int sendUserRank;
    public int sendUserSex;
    public string sendContent;
    public bool isRead;
    public RefRank _refRank;

    public PrivateChatInfo(JsonValue _json)
    {
        toUserId = _json.Get("toUserId").GetInt();
        sendUserId = _json.Get("sendUserId").GetInt();
        sendUserName = _json.Get("sendUserName").GetString();
        sendRoleName = _json.Get("sendRoleName").GetString();
        sendRoleIcon = _json.Get("sendRoleIcon").GetString();
        sendUserRank = _json.Get("sendUserRank").GetInt();
        // The rank record is looked up once, from the ranking number, when the object is built.
        _refRank = BaseRefDataSingleton<RefRankList>.Instance.GetCurRank(sendUserRank);
        sendUserSex = _json.Get("sendUserSex").GetInt();
        sendContent = _json.Get("sendContent").GetString();
        isRead = false;
    }
}
/// <summary>
/// 聊天好友信息
/// </summary>
public class ChatFriendInfo
{

    public int userId;
    public string userName;
    public string roleName;
    public string roleIcon;
    public int userRank;
    public int userLvl;
    public int userSex;
    public PlayerStatus userStatus;
    public bool _isRead;
    public RefRank _refRank;
    public ChatFriendInfo(JsonValue _json)
    {
        // userId comes from the "Id" key here, not from "UserId" as in ChatInfo.
        userId = _json.Get("Id").GetInt();
        userName = _json.Get("UserName").GetString();
        roleName = _json.Get("RoleName").GetString();
        roleIcon = _json.Get("RoleIcon").GetString();
        userRank = _json.Get("PlayerRanking").GetInt();
        _refRank = BaseRefDataSingleton<RefRankList>.Instance.GetCurRank(userRank);
        userLvl = _json.Get("RoleLevel").GetInt();
        userSex = _json.Get("UserSex").GetInt();
        userStatus =(PlayerStatus)_json.Get("PlayerStatus").GetInt();
        _isRead = false;
    }

}

public class ChatHornInfo
{
    public int userId;
    public string userName;
    public int userSex;
    public string roleName;
    public string roleIcon;
    public int playerRanking;
    public string sendMsg;
    public long sendTime;
    public int sendCount;
    public ChatHornInfo(JsonValue _json)
    {
        userId = _json.Get("UserId").GetInt();
        userName = _json.Get("UserName").GetString();
        userSex = _json.Get("UserSex").GetInt();
        roleName = _json.Get("RoleName").GetString();
        roleIcon = _json.Get("RoleIcon").GetString();
        playerRanking = _json.Get("PlayerRanking").GetInt();
        sendMsg = _json.Get("SendMsg").GetString();
        sendTime = _json.Get("SendTime").GetLong();
        // Not read from JSON; it starts at 0 for callers to count with.
        sendCount = 0;
    }

}

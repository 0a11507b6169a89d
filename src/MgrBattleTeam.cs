/*
 * Keeps the client's list of battle-team friends, keyed by user id, in step with the server. Init
 * creates the dictionary and requests the list. The reply arrives in
 * GetBattleTeamFriendsListResult, which rebuilds the dictionary and broadcasts a UI refresh.
 * Status pushes update either a room member held by MgrTeam or an entry here. Init must run before
 * these handlers, since they use battleTeamList without creating it.
 */
using System.Collections.Generic;

public class MgrBattleTeam : BaseMgrSingleton<MgrBattleTeam>
{
    public Dictionary<int, TeamFriendInfo> battleTeamList;

    public void Init()
    {
        battleTeamList = new Dictionary<int, TeamFriendInfo>();
        ReqGetBattleTeamFriends();
    }

    public void ReqGetBattleTeamFriends()
    {
        JsonValue json = new JsonValue();
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyBattleTeam, IO.Operations.MySubOperationCode.GetList, json, true);
    }

    public void ReqBattleTeamDeleteItem()
    {
        JsonValue json = new JsonValue();
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyBattleTeam, IO.Operations.MySubOperationCode.DeleteItem, json, true);
    }

    public void SetBattleTeamDeleteItem(JsonValue json)
    {
        // A reply value of 0 closes the wait window and shows the hint, but only if that window is
        // open. Any other value does nothing.
        if (json.GetInt() == 0)
        {
            if (BaseWndSingleton<WndWait, WndWaitMono>.Instance.isOpen)
            {
                BaseWndSingleton<WndWait, WndWaitMono>.Instance.OnClose();
                CommonFunction.ShowHint("创建房间失败！");
            }
        }
    }


    public void ReqAddBattleTeamFriend(int _teamUserId)
    {
        JsonValue json = new JsonValue();
        json.Add("TeamUserId", _teamUserId);
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyBattleTeam, IO.Operations.MySubOperationCode.AddItem, json, true);
    }

    public void GetBattleTeamFriendsListResult(JsonValue jsonData)
    {
        // Clearing first means the lookup below can only find an id that appeared earlier in this
        // same reply. In that case the existing object is refreshed from the later item.
        battleTeamList.Clear();
        for (int i = 0; i < jsonData.GetLength(); i++)
        {
            JsonValue json = jsonData.Get(i);
            // Null items and items without an Id are skipped.
            if (!json.IsNull())
            {
                if (!json.Get("Id").IsNull())
                {
                    int userId = json.Get("Id").GetInt();
                    TeamFriendInfo info = GetTeamFriendInfo(userId);
                    if (info == null)
                    {
                        info = CommomJsonToObj.GetTeamFriendInfo(json);
                        if (!battleTeamList.ContainsKey(userId))
                        {
                            battleTeamList.Add(userId, info);
                        }
                        else
                        {
                            battleTeamList[userId] = info;
                        }
                    }
                    else
                    {
                        info.ReSetInfo(json);
                        if (!battleTeamList.ContainsKey(info.userId))
                        {
                            battleTeamList.Add(info.userId, info);
                        }
                        else
                        {
                            battleTeamList[info.userId] = info;
                        }
                    }
                }
            }
        }
        // The refresh is broadcast even when the reply is empty.
        MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshTeamFriendInfo);
    }

    public void UpdateBattleFriendStatusByUserId(JsonValue jsonData)
    {
        if (!jsonData.IsNull())
        {
            int friendType = jsonData.Get("FriendType").GetInt();//FriendType	Int	0房间内1战斗队伍内
            int friend = jsonData.Get("FriendId").GetInt(); //FriendId	Int	变动人的UserId

            switch (friendType)
            {
                case 0:
                    // Ids not present in MgrTeam's list are ignored without a message.
                    if (BaseMgrSingleton<MgrTeam>.Instance != null && BaseMgrSingleton<MgrTeam>.Instance.list != null)
                    {
                        if (BaseMgrSingleton<MgrTeam>.Instance.list.ContainsKey(friend))
                        {
                            BaseMgrSingleton<MgrTeam>.Instance.list[friend].playerStatus = jsonData.Get("FriendState").GetInt();
                        }
                    }
                    break;
                case 1:
                    if (battleTeamList.ContainsKey(friend))
                    {
                        battleTeamList[friend].playerStatus = jsonData.Get("FriendState").GetInt();
                    }
                    break;
                default:
                    break;
            }
            // The refresh is broadcast for every FriendType, including unmatched ones.
            MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshTeamFriendInfo, null);
        }
    }

    /// <summary>
    /// Gives the same result as a single key lookup. On an empty dictionary the loop never runs, so
    /// it returns null.
    /// </summary>
    public TeamFriendInfo GetTeamFriendInfo(int _userId)
    {
        for (int i = 0; i < battleTeamList.Count; i++)
        {
            if (battleTeamList.ContainsKey(_userId))
            {
                return battleTeamList[_userId];
            }
        }
        return null;
    }
}

/*
 * Keeps a client-side cache of the logged-in player's relations and the follow and fan totals, and
 * exchanges them with the server through the MyRelations operation. Request methods send payloads
 * through BaseProtocolRequest. Server replies come in through the parsing methods, which update
 * _relationsList or the counts and then broadcast UIRefreshRelationsInfo. Three stored Action
 * fields carry callbacks from a request to the reply that answers it. Entries have a direction:
 * UserId A with OtherUserId B is A's relation toward B, and most queries compare one side with
 * MgrLogin's current user id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using IO.Operations;

public class MgrRelation : BaseMgrSingleton<MgrRelation>
{
    /// <summary>
    /// Holds entries in both directions: ones the current user created, where UserId is the user,
    /// and ones other players created toward the user, where OtherUserId is the user.
    /// </summary>
    public List<RelationInfo> _relationsList;
    /// <summary>
    /// Set by the callback overload of ReqRelationtypeById. OperationMgrRelation passes it on as
    /// the own-list callback when a change is confirmed. It is not cleared after use, only on
    /// logout.
    /// </summary>
    public Action _callWndMainBack;
    /// <summary>
    /// One-shot callback that GetRelationsList runs and clears after a full relation list arrives.
    /// </summary>
    public Action _callMyBack;
    /// <summary>
    /// One-shot callback that GetRelationsList runs and clears after a reply carrying FollowsCount
    /// arrives.
    /// </summary>
    public Action _callOtherBack;

    /// <summary>
    /// Written only by the counts branch of GetRelationsList, so it holds whatever the most recent
    /// counts reply contained.
    /// </summary>
    private int _followsCount;
    public int _fansCount;


    /// <summary>
    /// Must run before any other member because it creates _relationsList. The request it sends
    /// carries no callback.
    /// </summary>
    public void Init()
    {
        _relationsList = new List<RelationInfo>();
        RequestRelations();
    }

    public void InitLogout()
    {
        // Clears the list in place, so this throws if Init never ran.
        _relationsList.Clear();
        _callWndMainBack = null;
        _callMyBack = null;
        _callOtherBack = null;

        _followsCount = 0;
        _fansCount = 0;
    }

    public int GetFollowsCount()
    {
        return _followsCount;
    }

    public int GetFansCount()
    {
        return _fansCount;
    }

    //请求所有玩家关系
    public void RequestRelations(int _userId, Action _action)
    {
        // The callback slot is chosen by comparing with the logged-in id: the user's own id goes
        // to _callMyBack, any other id to _callOtherBack. A second call before the reply
        // overwrites the earlier callback in that slot.
        if (_userId == BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id)
            _callMyBack = _action;
        else
            _callOtherBack = _action;

        JsonValue jsonValue = new JsonValue();
        jsonValue.Add( "UserId", _userId );

        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyRelations, MySubOperationCode.GetList, jsonValue);
    }

    //操作玩家好友流程
    public void OperationMgrRelation(JsonValue _value)
    {
        // A first element with an Operation field is the result of a relation change. "Error"
        // shows ErrorMsg as a hint. Any other value refetches the own list and wires
        // _callWndMainBack to run when it arrives. A reply without that field just triggers a
        // plain refetch.
        if (_value.Get(0) != null && !_value.Get(0).Get("Operation").IsNull())
        {
            if (_value.Get(0).Get("Operation").GetString() == "Error")
            {
                CommonFunction.ShowHint(_value.Get(0).Get("ErrorMsg").GetString());
            }
            else
            {
                RequestRelations(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id, _callWndMainBack);
            }
        }
        else
        {
            RequestRelations();
        }
    }


    //请求所有玩家关系
    public void RequestRelations()
    {
        JsonValue jsonValue = new JsonValue();
        jsonValue.Add("UserId", BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id);

        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyRelations, MySubOperationCode.GetList, jsonValue);
    }
    //请求更新玩家的消息已读流程
    public void RequestRelationsUpdate()
    {
        // Sends UpdateItem with an empty payload, so no user id travels with it.
        // GetRelationListByType calls this whenever it finds an unread fan.
        JsonValue jsonValue = new JsonValue();

        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyRelations, MySubOperationCode.UpdateItem, jsonValue);

    }
    //请求对方消息已读流程
    public void RequestRelationsReadByOtherUserId(int _otherUserId)
    {
        JsonValue jsonValue = new JsonValue();

        jsonValue.Add("OtherUserId", _otherUserId);
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyRelations, MySubOperationCode.DeleteItem, jsonValue);

    }
    //关注对方流程
    public void ReqRelationtypeById(int _otherUserId, RelationType _type)
    {
        JsonValue jsonValue = new JsonValue();
        jsonValue.Add("OtherUserId", _otherUserId);
        // The type travels as its byte value, so only enum values from 0 to 255 survive the cast
        // unchanged.
        jsonValue.Add("RelationType", (byte)_type);

        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyRelations, MySubOperationCode.AddItem, jsonValue);

    }
    //关注对方回调流程
    public void ReqRelationtypeById(int _otherUserId, RelationType _type, Action action)
    {
        // Stored before sending so that OperationMgrRelation can hand it on once the change is
        // confirmed. A later call replaces it.
        _callWndMainBack = action;

        JsonValue jsonValue = new JsonValue();
        jsonValue.Add("OtherUserId", _otherUserId);
        jsonValue.Add("RelationType", (byte)_type);

        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyRelations, MySubOperationCode.AddItem, jsonValue);
    }


    //解析玩家关系
    public void GetRelationsList(JsonValue _value)
    {
        // Two reply shapes share this handler. A first element with FollowsCount is a counts
        // reply. Anything else, including an empty array, is treated as a full relation list.
        if (_value.GetLength() > 0 && !_value.Get(0).Get("FollowsCount").IsNull())
        {
            _followsCount = _value.Get(0).Get("FollowsCount").GetInt();
            _fansCount = _value.Get(0).Get("FansCount").GetInt();

            if (_callOtherBack != null)
            {
                _callOtherBack();
                _callOtherBack = null;
            }

        }
        else
        {
            // The list is rebuilt from scratch, so relations missing from the reply disappear
            // locally.
            _relationsList.Clear();

            for (int i = 0; i < _value.GetLength(); i++)
            {
                JsonValue _jsonValue = _value.Get(i);
                if (!_jsonValue.IsNull())
                {
                    RelationInfo relationInfo = new RelationInfo( _jsonValue );

                    // Normal entries have their chat state reset through MgrChat before being
                    // cached. GetRelationListByType reports the user's own Normal entries as the
                    // blacklist.
                    if(relationInfo.RelationType == RelationType.Normal)
                    {
                        BaseMgrSingleton<MgrChat>.Instance.UpdateSetRelationClean(relationInfo.UserId , relationInfo.OtherUserId);
                    }
                    // Skips an entry that List.Contains reports as present, which depends on
                    // RelationInfo's equality.
                    if (!_relationsList.Contains(relationInfo))
                    {
                        _relationsList.Add(relationInfo);
                    }
                }
            }


            // Runs before the UI broadcast and is cleared, so it fires at most once per request.
            if (_callMyBack != null)
            {
                _callMyBack();
                _callMyBack = null;
            }

            MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshRelationsInfo);
        }


    }

    //解析玩家关系更新
    public void SetRelationsUpdate(JsonValue _value)
    {
        bool isHasNew = false;

        // Marks every unread incoming Follow as read on the cached objects themselves, which are
        // references. It refreshes the relation window only if at least one entry changed and the
        // window is open. No request is sent.
        for (int i = 0; i < _relationsList.Count; i++)
        {
            RelationInfo relationInfo = _relationsList[i];
            //我有没被标记已读的粉丝
            if (relationInfo.OtherUserId == BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id && relationInfo.RelationType == RelationType.Follow && relationInfo.IsRead == 0)
            {
                isHasNew = true;
                relationInfo.IsRead = 1;

            }
        }
        if (isHasNew && BaseWndSingleton<WndRelation, WndRelationMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndRelation, WndRelationMono>.Instance.UpdateHasNewFollower();
        }

    }
    /// <summary>
    /// 解析更新关系返回
    /// </summary>
    public void SetRelationsUpdate2(JsonValue _value)
    {
        // This reply uses lower camel case keys, unlike the other handlers.
        int _otherUserId = _value.Get("otherUserId").GetInt();
        int _relation = _value.Get("relation").GetInt();

        
        // Only the user's own entry toward that player is updated, with the number cast straight
        // to RelationType. RequestRelations runs afterwards in every case, so the cache is
        // refetched even when no entry was found.
        RelationInfo relationInfo = GetRelationByUserIdAndOtherId(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id, _otherUserId);

        if (relationInfo != null)
        {

            relationInfo.RelationType = (RelationType)_relation;

            if(relationInfo.RelationType == RelationType.Normal)
            {
                BaseMgrSingleton<MgrChat>.Instance.UpdateSetRelationClean(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id, _otherUserId);
            }
           
            MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshRelationsInfo);
        }
        RequestRelations();
    }

    /// <summary>
    /// 解析玩家关系对方已读消息
    /// </summary>
    public void SetRelationsReadUpdate(JsonValue _value)
    {
        // Does nothing when no relation with that player is cached.
        RelationInfo relationInfo = GetRelationByUserIdAndOtherId(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id , _value.GetInt());
        if (relationInfo == null)
            return;

        // Removing and re-adding moves the entry to the end. With [A, B, C] and B matched, the
        // list becomes [A, C, B].
        _relationsList.Remove(relationInfo);
        relationInfo.IsRead = 1;
        _relationsList.Add(relationInfo);

        MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshRelationsInfo);
    }
    /// <summary>
    /// 根据分类获取列表
    /// </summary>
    public List<RelationInfo> GetRelationListByType(RelationType _curType)
    {
        List<RelationInfo> _list = new List<RelationInfo>();

        // Only the Fans case sets this flag. If any fan entry is unread, RequestRelationsUpdate is
        // sent after the loop, so asking for Fans can cause a network request.
        bool hasNew = false;
        for (int i = 0; i < _relationsList.Count; i++)
        {
            RelationInfo relationInfo = _relationsList[i];
            // Follow selects the user's own Follow entries, and Fans selects Follow entries
            // pointing at the user. BlackList selects the user's own Normal entries. Any other
            // requested type yields an empty list.
            switch (_curType)
            {
                case RelationType.Follow:
                    if (relationInfo.UserId == BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id && relationInfo.RelationType == RelationType.Follow)
                    {
                        _list.Add(relationInfo);
                    }
                break;
                case RelationType.Fans:
                    if (relationInfo.OtherUserId == BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id && relationInfo.RelationType == RelationType.Follow)
                    {
                        if(relationInfo.IsRead == 0)
                        {
                            hasNew = true;
                        }
                        _list.Add(relationInfo);
                    }
                break;
                case RelationType.BlackList:
                    if (relationInfo.UserId == BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id && relationInfo.RelationType == RelationType.Normal)
                    {
                        _list.Add(relationInfo);
                    }
                break;
            }
        }

        if (hasNew)
        {
            RequestRelationsUpdate();
        }

        return _list;
    }

    /// <summary>
    /// 根据动态列表的用户id获取关系
    /// </summary>
    public RelationType GetRelationTypeByInfo(RelationInfo _info)
    {
        //如果Info的id是我自己
        if (_info.UserId == BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id)
        {
            // For an entry the user created, Follow becomes EachFollow when the reverse entry,
            // from the other player back to the user, is also Follow. Other types pass through
            // unchanged.
            if (_info.RelationType == RelationType.Follow)
            {
                RelationInfo relationInfo = GetRelationByUserIdAndOtherId(_info.OtherUserId, _info.UserId);

                if (relationInfo != null && relationInfo.RelationType == RelationType.Follow)
                    return RelationType.EachFollow;
                else
                    return RelationType.Follow;
            }
            else
            {
                return _info.RelationType;
            }
        }
        else
        {
            // For an entry another player created, only the reverse entry is checked. With UserId
            // 7 and the user's id 3, it looks up (3, 7). It returns EachFollow if the user follows
            // 7 and Fans otherwise, whatever the entry's own type.
            RelationInfo relationInfo = GetRelationByUserIdAndOtherId(_info.OtherUserId, _info.UserId);

            if (relationInfo != null && relationInfo.RelationType == RelationType.Follow)
                return RelationType.EachFollow;
            else
                return RelationType.Fans;
        }
    }

    /// <summary>
    /// Linear scan returning the first entry whose direction matches exactly. Swapping the ids
    /// finds the reverse relation. Null means nothing is cached.
    /// </summary>
    public RelationInfo GetRelationByUserIdAndOtherId(int _userId, int _otherUserId)
    {
        for (int i = 0; i < _relationsList.Count; i++)
        {
            RelationInfo relationInfo = _relationsList[i];
            if (relationInfo.UserId == _userId && relationInfo.OtherUserId == _otherUserId)
            {
                return relationInfo;
            }
        }
        return null;
    }


    public bool HasNewFollower()
    {
        for (int i = 0; i < _relationsList.Count; i++)
        {
            RelationInfo relationInfo = _relationsList[i];
            // Accepts an unread entry aimed at the user of any relation type, stopping at the
            // first one found.
            if (relationInfo.OtherUserId == BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id && relationInfo.IsRead == 0)
            {
                return true;
            }
        }
        return false;
    }

    public bool HasIsRelationType(int _otherUserId, RelationType _type)
    {
        // Looks only at the user's own entry toward the other player. No cached entry gives false.
        RelationInfo _relation = GetRelationByUserIdAndOtherId(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id, _otherUserId);

        if (_relation != null && _relation.RelationType == _type)
            return true;
        else
            return false;
    }
}

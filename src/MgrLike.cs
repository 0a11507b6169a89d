/*
 * Holds the like records fetched from the server and sends like requests. RequestLikeInfo stores
 * an optional callback and asks for the list. GetLikeList replaces the list and then runs that
 * callback. RefreshLikeList replaces the list after a like attempt, unless the reply says the
 * player was already liked. GetLikeList(int) filters the cached list by OtherUserId.
 */
using System;
using System.Collections.Generic;
using IO.Operations;
using UnityEngine;

public class MgrLike : BaseMgrSingleton<MgrLike>
{
    public List<LikeInfo> list;
    /// <summary>
    /// Kept after it runs, so a later GetLikeList invokes it again unless RequestLikeInfo replaces
    /// it or InitLogout clears it.
    /// </summary>
    public Action callback;

    public void Init()
    {
        list = new List<LikeInfo>();
    }

    public void InitLogout()
    {
        list.Clear();
        callback = null;
    }

    public void RequestLikeInfo(int _otherUserId, Action _callback = null)
    {
        callback = _callback;
        JsonValue json = new JsonValue();
        json.Add("OtherUserId", _otherUserId);
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyLikes, MySubOperationCode.GetList, json, true);
    }

    public void SendLikeInfo(int _otherUserId)
    {
        // Liking yourself is refused locally with a hint, and no request is sent.
        if (_otherUserId == BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id)
        {
            CommonFunction.ShowHint("CanNotLikeSelf");
            return;
        }
        JsonValue json = new JsonValue();
        json.Add("OtherUserId", _otherUserId);
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyLikes, MySubOperationCode.AddItem, json, true);
    }

    public void GetLikeList(JsonValue _value)
    {
        for (int i = 0; i < list.Count; ++i)
        {
            list[i] = null;
        }
        list.Clear();

        for (int i = 0; i < _value.GetLength(); ++i)
        {
            LikeInfo entry;
            JsonValue jurr = _value.Get(i);

            entry = new LikeInfo(jurr);
            list.Add(entry);
        }

        if (callback != null)
        {
            callback();
        }
    }

    public void RefreshLikeList(JsonValue _value)
    {
        // A first element whose ErroCode is 0 shows the already-liked hint and returns, leaving
        // the cached list unchanged.
        if (!_value.Get(0).Get("ErroCode").IsNull() && _value.Get(0).Get("ErroCode").GetInt() == 0)
        {
            CommonFunction.ShowHint(BaseRefDataSingleton<RefLanguageList>.Instance.GetLanguage("hadLikeThisPlayer"));
            return;
        }

        for (int i = 0; i < list.Count; ++i)
        {
            list[i] = null;
        }
        list.Clear();

        for (int i = 0; i < _value.GetLength(); ++i)
        {
            LikeInfo entry;
            JsonValue jurr = _value.Get(i);

            entry = new LikeInfo(jurr);
            list.Add(entry);
        }

        CommonFunction.ShowHint("LikeOtherSuccess");
    }

    /// <summary>
    /// Returns a new list, empty when nothing matches, so callers can change it without touching
    /// the cache.
    /// </summary>
    public List<LikeInfo> GetLikeList(int _UserID)
    {
        List<LikeInfo> _list = new List<LikeInfo>();

        for (int i = 0; i < list.Count; ++i)
        {
            LikeInfo temp = list[i];
            if (temp.OtherUserId == _UserID)
            {
                _list.Add(list[i]);
            }
        }

        return _list;
    }
}

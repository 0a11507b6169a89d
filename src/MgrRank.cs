/*
 * Caches rank tables and the player's season list. Each rank request first checks dicRankList and,
 * on a hit, redraws WndRank from the cache; only on a miss does it send a MyRanks request.
 * GetRankList stores a reply under the window type and the rank type read from the reply's first
 * element, then redraws. GetSeasonList rebuilds mySeasonList. Cached tables stay until InitLogout
 * clears them, so repeating a request never fetches again.
 */
using System.Collections.Generic;
using UnityEngine;
using IO.Operations;

/// <summary>
/// 排行管理器
/// </summary>
public class MgrRank : BaseMgrSingleton<MgrRank>
{
    /// <summary>
    /// Outer key is the rank window type, inner key the RankType from the reply, and the value
    /// holds the entries in reply order.
    /// </summary>
    public Dictionary<WndRankType, Dictionary<int, List<RankInfo>>> dicRankList;
    public List<SeasonInfo> mySeasonList;

    /// <summary>
    /// Replaces both collections and requests the season list.
    /// </summary>
    public void Init()
    {
        dicRankList = new Dictionary<WndRankType, Dictionary<int, List<RankInfo>>>();
        mySeasonList = new List<SeasonInfo>();
        ReqMySeasonList();
    }

    public void InitLogout()
    {
        dicRankList.Clear();
        mySeasonList.Clear();
    }

    public void ReqMySeasonList()
    {
        JsonValue jsv = new JsonValue();
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MySeason, MySubOperationCode.GetList, jsv);
    }

    /// <summary>
    /// 王座排名列表请求
    /// </summary>
    public void RequestRankList()
    {
        // The throne list counts as cached whenever any entry exists for WndRankType.Rank, and it
        // is redrawn with rank type 0.
        if (dicRankList.ContainsKey(WndRankType.Rank))
        {
            BaseWndSingleton<WndRank, WndRankMono>.Instance.OnRefreshRankInfo(WndRankType.Rank, 0);
            return;
        }
        JsonValue jsv = new JsonValue();
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyRanks, MySubOperationCode.GetRankList, jsv);
    }

    /// <summary>
    /// 战斗评分排名列表请求
    /// </summary>
    /// <param name="_rankType">_rankType 1:日 2:周 3:总</param>
    public void RequestPointRankList(int _rankType)
    {
        // Both the window type and this rank type must be cached: a cached daily list (1) does not
        // satisfy a weekly request (2).
        if (dicRankList.ContainsKey(WndRankType.Point) && dicRankList[WndRankType.Point].ContainsKey(_rankType))
        {
            BaseWndSingleton<WndRank, WndRankMono>.Instance.OnRefreshRankInfo(WndRankType.Point, _rankType);
            return;
        }
        JsonValue jsv = new JsonValue();
        jsv.Add("RankType", _rankType);
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyRanks, MySubOperationCode.GetPointRankList, jsv);
    }

    /// <summary>
    /// 连胜排名列表请求
    /// </summary>
    /// <param name="_rankType">_rankType 1:日 2:周 3:总</param>
    public void RequestWinRankList(int _rankType)
    {
        if (dicRankList.ContainsKey(WndRankType.Win) && dicRankList[WndRankType.Win].ContainsKey(_rankType))
        {
            BaseWndSingleton<WndRank, WndRankMono>.Instance.OnRefreshRankInfo(WndRankType.Win, _rankType);
            return;
        }
        JsonValue jsv = new JsonValue();
        jsv.Add("RankType", _rankType);
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyRanks, MySubOperationCode.GetWinRankList, jsv);
    }

    /// <summary>
    /// 粉丝排名列表请求
    /// </summary>
    /// <param name="_rankType">_rankType 1:日 2:周 3:总</param>
    public void RequestFollowerRankList(int _rankType)
    {
        if (dicRankList.ContainsKey(WndRankType.Follower) && dicRankList[WndRankType.Follower].ContainsKey(_rankType))
        {
            BaseWndSingleton<WndRank, WndRankMono>.Instance.OnRefreshRankInfo(WndRankType.Follower, _rankType);
            return;
        }
        JsonValue jsv = new JsonValue();
        jsv.Add("RankType", _rankType);
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyRanks, MySubOperationCode.GetFollowerRankList, jsv);
    }

    /// <summary>
    /// 收到赞排名列表请求
    /// </summary>
    /// <param name="_rankType">_rankType 1:日 2:周 3:总</param>
    public void RequestLikeRankList(int _rankType)
    {
        if (dicRankList.ContainsKey(WndRankType.Like) && dicRankList[WndRankType.Like].ContainsKey(_rankType))
        {
            BaseWndSingleton<WndRank, WndRankMono>.Instance.OnRefreshRankInfo(WndRankType.Like, _rankType);
            return;
        }
        JsonValue jsv = new JsonValue();
        jsv.Add("RankType", _rankType);
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyRanks, MySubOperationCode.GetLikeRankList, jsv);
    }

    /// <summary>
    /// 赛季列表
    /// </summary>
    /// <param name="jsonData"></param>
    public void GetSeasonList(JsonValue jsonData)
    {
        // Each reply replaces the whole season list, and null entries are skipped.
        mySeasonList.Clear();
        for (int i = 0; i < jsonData.GetLength(); i++)
        {
            JsonValue jsv = jsonData.Get(i);
            if (!jsv.IsNull())
            {
                int _userId = jsv.Get("UserId").GetInt();
                int _seasonId = jsv.Get("SeasonId").GetInt();
                string _seasonRewardList = jsv.Get("SeasonRewardList").GetString();
                int _seasonRank = jsv.Get("SeasonRank").GetInt();

                SeasonInfo seasonInfo = new SeasonInfo(_userId, _seasonId, _seasonRewardList, _seasonRank);
                if (!mySeasonList.Contains(seasonInfo))
                {
                    mySeasonList.Add(seasonInfo);
                }
            }
        }
    }

    /// <summary>
    /// 获取排行列表数据
    /// </summary>
    public void GetRankList(JsonValue _value, WndRankType _type)
    {
        // Element 0 is a header that holds RankType, and entries start at index 1, so a reply of
        // length 1 caches an empty list.
        int _rankType = _value.Get(0).Get("RankType").GetInt();

        if (!dicRankList.ContainsKey(_type))
        {
            Dictionary<int, List<RankInfo>> dic = new Dictionary<int, List<RankInfo>>();
            dicRankList.Add(_type, dic);

        }
        // A rank type already cached keeps its old list and the new reply is discarded, but the
        // window is still redrawn.
        if (!dicRankList[_type].ContainsKey(_rankType))
        {
            List<RankInfo> rankList = new List<RankInfo>();
            for (int i = 1; i < _value.GetLength(); i++)
            {
                JsonValue jsv = _value.Get(i);
                rankList.Add(new RankInfo(jsv));
            }
            dicRankList[_type].Add(_rankType, rankList);
        }

        BaseWndSingleton<WndRank, WndRankMono>.Instance.OnRefreshRankInfo(_type, _rankType);
    }
}

/// <summary>
/// Holds one season row; SeasonRewardList is kept as the raw string from the reply.
/// </summary>
public class SeasonInfo
{
    public int userId;
    public int seasonId;
    public string seasonRewardList;
    public int seasonRank;

    public SeasonInfo(int _userId, int _seasonId, string _seasonRewardList, int _seasonRank)
    {
        this.userId = _userId;
        this.seasonId = _seasonId;
        this.seasonRewardList = _seasonRewardList;
        this.seasonRank = _seasonRank;
    }
}

/// <summary>
/// One row of any rank table; the constructor reads every day, week and total column for scores,
/// firsts, followers and likes, whichever table the row came from.
/// </summary>
public class RankInfo
{
    public int playerRanking;
    public string roleIcon;
    public string roleName;

    public int MaxDayScores;
    public int MaxWeekScores;
    public int MaxScores;
    public int MaxDayFirsts;
    public int MaxWeekFirsts;
    public int MaxFirsts;
    public int MaxDayFollower;
    public int MaxWeekFollower;
    public int MaxFollower;
    public int MaxDayLike;
    public int MaxWeekLike;
    public int MaxLike;

    public RankInfo(JsonValue value)
    {
        playerRanking = value.Get("PlayerRanking").GetInt();
        roleIcon = value.Get("RoleIcon").GetString();
        roleName = value.Get("RoleName").GetString();
        MaxDayScores = value.Get("MaxDayScores").GetInt();
        MaxWeekScores = value.Get("MaxWeekScores").GetInt();
        MaxScores = value.Get("MaxScores").GetInt();
        MaxDayFirsts = value.Get("MaxDayFirsts").GetInt();
        MaxWeekFirsts = value.Get("MaxWeekFirsts").GetInt();
        MaxFirsts = value.Get("MaxFirsts").GetInt();
        MaxDayFollower = value.Get("MaxDayFollower").GetInt();
        MaxWeekFollower = value.Get("MaxWeekFollower").GetInt();
        MaxFollower = value.Get("MaxFollower").GetInt();
        MaxDayLike = value.Get("MaxDayLike").GetInt();
        MaxWeekLike = value.Get("MaxWeekLike").GetInt();
        MaxLike = value.Get("MaxLike").GetInt();
    }
}

/*
 * Holds the season table and finds a season by id or by the day a given date falls on. Rows come
 * only from the JSON array passed to Add, since AddKey and AddValue here do nothing. Both lookups
 * scan refList in order and return the first match, or null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class RefSeasonList : BaseRefDataSingleton<RefSeasonList>
{
    public List<RefSeason> refList = new List<RefSeason>();

    public void InitLogout()
    {
        refList.Clear();
    }

    protected override bool _isNew
    {
        get { return true; }
    }

    protected override string AssetPath
    {
        get { return "refSeason"; }
    }

    // 弃置函数
    protected override void AddKey(int _id)
    {
    }

    protected override void Add(string dt)
    {
        RefSeason[] nowRef = JsonConvert.DeserializeObject<RefSeason[]>(dt);
        refList.AddRange(nowRef);
    }

    protected override void AddValue(string _name, JsonValue _value)
    {
    }

    /// <summary>
    /// 通过SeasonId取得当前赛季
    /// </summary>
    /// <param name="_seasonId"></param>
    /// <returns></returns>
    public RefSeason GetRefSeasonBySeasonId(int _seasonId)
    {
        // Linear scan on SeasonId; duplicate ids resolve to the earliest row.
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].SeasonId == _seasonId)
            {
                return refList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 根据服务器日期获取正在进行的赛季第几赛季
    /// </summary>
    /// <param name="_date"></param>
    /// <returns></returns>
    public RefSeason GetThisSeasonByServerTime(DateTime _date)
    {
        // Dates become yyyyMMdd integers, whose numeric order matches calendar order. Times of day
        // are therefore ignored, and both the start day and the end day count as inside the
        // season.
        int intDate = int.Parse(_date.ToString("yyyyMMdd"));
        for (int i= 0; i< refList.Count; i++)
        {
            RefSeason _refSeason = refList[i];
            if (_refSeason == null)
                continue;

            // StartTime and EndTime are strings parsed by Convert.ToDateTime with the current
            // culture. EndTime is parsed only once the start day has been reached, and overlapping
            // seasons resolve to the earliest listed.
            int _startTime = int.Parse(Convert.ToDateTime(_refSeason.StartTime).ToString("yyyyMMdd"));
            if (_startTime <= intDate)
            {
                int _endTime = int.Parse(Convert.ToDateTime(_refSeason.EndTime).ToString("yyyyMMdd"));
                if (intDate <= _endTime)
                    return _refSeason;
            }
        }

        return null;
    }
}

[Serializable]
public class RefSeason
{
    public int SeasonId;
    public string StartTime;
    public string EndTime;
    public string SeasonName;
}

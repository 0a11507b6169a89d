/*
 * Loads the rank table into refList and answers lookups over it. Rows arrive in one of two ways.
 * Either AddKey opens a row and each following AddValue fills one of its columns through the
 * shared tempRef, or Add deserializes a whole JSON array and appends it. The lookups scan refList
 * in stored order and return the first match, so duplicate keys resolve to the earliest row.
 * InitLogout empties the list and forgets the row in progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;


public class RefRankList : BaseRefDataSingleton<RefRankList>
{
    /// <summary>
    /// Row currently being filled; every AddValue writes here, so an AddKey must come first or
    /// AddValue dereferences null.
    /// </summary>
    private RefRank tempRef;

    public List<RefRank> refList = new List<RefRank>();

    /// <summary>
    /// After this, lookups return null and GetLvlRankList returns an empty list until rows are
    /// loaded again.
    /// </summary>
    public void InitLogout()
    {
        refList.Clear();
        tempRef = null;
    }

    protected override string AssetPath
    {
        get { return "refRanksList"; }
    }

    protected override void AddKey(int _id)
    {
        // The row joins refList before any column is set; AddValue then completes it in place
        // through the same reference.
        tempRef = new RefRank();
        refList.Add(tempRef);
        tempRef.id = _id;
    }

    protected override void Add(string dt)
    {
        // Expects dt to hold a JSON array of rows; Json.NET matches property names to these fields
        // without regard to case, so a "RankName" property fills rankName.
        RefRank[] nowRef = JsonConvert.DeserializeObject<RefRank[]>(dt);
        refList.AddRange(nowRef);
    }

    protected override void AddValue(string _name, JsonValue _value)
    {
        // Column names must match exactly; any other name falls to default and leaves the field at
        // 0 or null.
        switch (_name)
        {
            case "Rank":
                tempRef.rank = _value.GetInt();
                break;
            case "LevelRank":
                tempRef.levelRank = _value.GetInt();
                break;
            case "SmallLvlRank":
                tempRef.smallLvlRank = _value.GetInt();
                break;
            case "FirstScore":
                tempRef.firstScore = _value.GetInt();
                break;
            case "SecondScore":
                tempRef.secondScore = _value.GetInt();
                break;
            case "ThirdScore":
                tempRef.thirdScore = _value.GetInt();
                break;
            case "CurStarCount":
                tempRef.curStarCount = _value.GetInt();
                break;
            case "StarCount":
                tempRef.starCount = _value.GetInt();
                break;
            case "EnableProtectScore":
                tempRef.enableProtectScore = _value.GetInt();
                break;
            case "UpdateProtectScore":
                tempRef.updateProtectScore = _value.GetInt();
                break;
            case "AddStarRank":
                tempRef.addStarRank = _value.GetInt();
                break;
            case "DeletStarRank":
                tempRef.deletStarRank = _value.GetInt();
                break;
            case "RankName":
                tempRef.rankName = _value.GetString();
                break;
            case "LvlRankName":
                tempRef.lvlRankName = _value.GetString();
                break;
            case "RankIconName":
                tempRef.rankIconName = _value.GetString();
                break;
            case "BigRankIcon":
                tempRef.bigRankIcon = _value.GetString();
                break;
            case "RankDiscribe":
                tempRef.rankDiscribe = _value.GetString();
                break;
            case "RankRewards":
                tempRef.rankRewards = _value.GetString();
                break;
            case "RankDes":
                tempRef.rankDes = _value.GetString();
                break;
            default:
                break;
        }
    }

    protected override void LoadSuccess()
    {
    }

    /// <summary>
    /// 通过当前排位等级取得排位数据
    /// </summary>
    /// <param name="_curRank"></param>
    public RefRank GetCurRank(int _curRank)
    {
        // Linear scan on rank: the first row with that rank, or null when none has it.
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].rank == _curRank)
            {
                return refList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 通过小段位获取排位表数据
    /// </summary>
    /// <param name="_curLvlRank"></param>
    /// <returns></returns>
    public RefRank GetCurLevelRank(int _curLvlRank)
    {
        // Same scan keyed on smallLvlRank rather than rank.
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].smallLvlRank == _curLvlRank)
            {
                return refList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 获取所有等级
    /// </summary>
    /// <returns></returns>
    public List<RefRank> GetLvlRankList()
    {
        // Keeps the first row seen for each distinct levelRank, in list order; the dictionary only
        // records which levels are taken. For levelRank values 1, 1, 2, 3, 3 the result holds rows
        // 0, 2 and 3.
        List<RefRank> _rankList = new List<RefRank>();
        Dictionary<int, RefRank> _rankDic = new Dictionary<int, RefRank>();
        for (int i = 0; i < refList.Count; i++)
        {
            RefRank _ref = refList[i];
            // Null entries, such as null elements in a deserialized JSON array, are skipped.
            if (_ref == null)
                continue;

            if (!_rankDic.ContainsKey(_ref.levelRank))
            {
                _rankList.Add(_ref);
                _rankDic.Add(_ref.levelRank, _ref);
            }
        }

        return _rankList;
    }
}

[Serializable]
public class RefRank
{
    public int id;
    public int rank; //段位等级
    public int levelRank; //等级
    public int smallLvlRank; //小段位等级
    public int firstScore; //首次排位分数
    public int secondScore; //第二场排位分数
    public int thirdScore; //第三场排位分数
    public int curStarCount; //当前奖杯数量
    public int starCount; //升级需要的奖杯数
    public int enableProtectScore; //最低保护分数
    public int updateProtectScore; //晋级保护分数
    public int addStarRank; //晋升加分保底
    public int deletStarRank; //晋升扣分保底
    public string rankName; //当前等级名字
    public string lvlRankName; //当前等级名字
    public string rankIconName; //图标名字
    public string bigRankIcon;
    public string rankDiscribe; //等级说明
    public string rankRewards; //奖励
    public string rankDes; //段位描述
}

/*
 * Shows a player's match history panel, with summary totals worked out from a list of fight
 * records and one row per record below them. SetInfoAndShow is the entry point. It resets and
 * recomputes the totals, writes them to the history texts, and then passes the list to
 * SetMatchInfo. SetMatchInfo reuses the row views kept in subRankPointList and creates new ones
 * from a prefab only when the list grows past them. Toggles in the panel play a click sound when
 * switched on.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class SubWndPlayerHistory : BaseSubWndItem<SubPlayerHistoryMono>
{
    /// <summary>
    /// 总场数
    /// </summary>
    int allCount = 0;

    /// <summary>
    /// 总时间
    /// </summary>
    int allTime = 0;

    /// <summary>
    /// 总击杀数
    /// </summary>
    int allKill = 0;

    /// <summary>
    /// 总死亡数
    /// </summary>
    int allDeath = 0;

    /// <summary>
    /// 历史最高得分
    /// </summary>
    int historyMaxScore = 0;

    /// <summary>
    /// 获得第一次数
    /// </summary>
    int topCount = 0;

    /// <summary>
    /// Row views created so far. They are kept across calls so rows are reused rather than
    /// instantiated again, and rows beyond the current list are hidden, not removed.
    /// </summary>
    private List<SubRankPointWnd> subRankPointList;
    #region Init
    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
        subRankPointList = new List<SubRankPointWnd>();
        foreach (Toggle tog in mono.Tog_List)
        {
            tog.onValueChanged.AddListener((isOn) => OnValueChanged(isOn, tog.gameObject));
        }

    }
    #endregion

    /// <summary>
    /// 显示面板
    /// </summary>
    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// 隐藏面板
    /// </summary>
    public override void Hide()
    {
        base.Hide();
    }
    #region Public Method

    public void SetInfoAndShow(List<FightRecordInfo> list)
    {
        Show();

        //历史
        allTime = 0;
        allKill = 0;
        allDeath = 0;
        historyMaxScore = 0;
        topCount = 0;
        allCount = list.Count;
        for (int i = 0; i < list.Count; i++)
        {
            // Total time grows by a fixed 5 per record, so 3 records show 15.
            allTime += 5;
            allKill += list[i].KillCount;
            allDeath += list[i].DeathCount;
            // Keeps the highest FightScore. With an empty list, or with all scores at or below
            // zero, it stays 0.
            historyMaxScore = list[i].FightScore > historyMaxScore ? list[i].FightScore : historyMaxScore;
            if (list[i].FightRanking == 1)
            {
                topCount++;
            }
        }
        SetHistoryInfo();
        SetMatchInfo(list);
    }

    #endregion

    private void SetHistoryInfo()
    {
        CommonFunction.SetText(mono.historyMono.Txt_AllCount, allCount.ToString());
        CommonFunction.SetText(mono.historyMono.Txt_AllTime, allTime.ToString());
        CommonFunction.SetText(mono.historyMono.Txt_AllKill, allKill.ToString());
        CommonFunction.SetText(mono.historyMono.Txt_AllDeath, allDeath.ToString());
        CommonFunction.SetText(mono.historyMono.Txt_HistoryMaxScore, historyMaxScore.ToString());
        CommonFunction.SetText(mono.historyMono.Txt_TopCount, topCount.ToString());
    }

    private void SetMatchInfo(List<FightRecordInfo> list)
    {
        int count = list.Count;
        int temp = subRankPointList.Count;
        for (int i = 0; i < count; i++)
        {
            // True once i passes the last stored row. With 2 stored rows and 4 records, indices 2
            // and 3 create new rows while 0 and 1 reuse the existing ones.
            if (i > temp - 1)
            {
                GameObject pay = CommonFunction.GetItemWnd(mono.matchMono.Grid_Parents.gameObject, mono.matchMono.obj_Prefabs.gameObject);

                SubRankPointWnd subWnd = new SubRankPointWnd();
                subWnd.Init(pay);
                subWnd.SetData(list[i]);
                subWnd.Show();
                subRankPointList.Add(subWnd);
            }
            else
            {
                subRankPointList[i].Show();
                subRankPointList[i].SetData(list[i]);

            }
        }
        // Hides leftover rows when the list shrinks. With 5 stored rows and 3 records, rows 3 and
        // 4 are hidden.
        for (int j = count; j < temp; j++)
        {
            subRankPointList[j].Hide();
        }
    }

    private void SetHistoryInfo(List<FightRecordInfo> list)
    {

    }

    private void OnValueChanged(bool _isOn, GameObject _obj)
    {
        // Sound plays only when a toggle switches on, not when it switches off.
        if (_isOn) MgrMusic.Instance.SoundPlayShot(3, 1f);
    }

}

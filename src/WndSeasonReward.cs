/*
 * Window that lists season rank rewards along with the current season's name and its remaining
 * days. OnInit creates the item pool once and binds the back button. Each OnOpen rebuilds the list
 * from the rank table, reusing pooled items and hiding any extras.
 */
using IO.Operations;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[Serializable]
public class WndSeasonReward : BaseWndSingleton<WndSeasonReward, WndSeasonRewardMono>
{
    /// <summary>
    /// Kept across openings because it is created only in OnInit, so OnInit must run before OnOpen.
    /// </summary>
    private List<SeasonRewardItem> _itemList;
    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);
        _itemList = new List<SeasonRewardItem>();
        CommonFunction.SetButtonClick(mono.Btn_Back, BtnBack);
    }
    public void BtnBack(GameObject go)
    {
        OnClose();
    }
    public override void OnMidOpen()
    {
        base.OnMidOpen();
    }
    public override void OnOpen()
    {
        base.OnOpen();
        CreateRewardItems();
    }
    public override void OnClose()
    {
        base.OnClose();
    }

    void CreateRewardItems()
    {
        List<RefRank> _rankList = BaseRefDataSingleton<RefRankList>.Instance.GetLvlRankList();
        // Server time is converted to a DateTime to pick the season. If no season matches, the
        // name and remaining-day texts keep their old values.
        DateTime time = Convert.ToDateTime(CommonFunction.GetDateTime(BaseMgrSingleton<MgrLogin>.Instance.serverTime, true));
        var refSeaon = BaseRefDataSingleton<RefSeasonList>.Instance.GetThisSeasonByServerTime(time);
        if (refSeaon != null)
        {
            CommonFunction.SetText(mono.SeasonName, refSeaon.SeasonName);
            int remainDay = CommonFunction.DateDiff(time, Convert.ToDateTime(refSeaon.EndTime));
            CommonFunction.SetText(mono.RemainDayTxt, remainDay.ToString());
        }

        int _hadCount = _itemList.Count;
        int _needCount = _rankList.Count;
        // Example: with 5 pooled items and 3 ranks, items 0–2 are re-inited and items 3 and 4 are
        // hidden by the loop below. With 3 pooled and 5 ranks, items 3 and 4 are created and
        // added. The second argument to Init is the 1-based position.
        for (int i = 0; i < _needCount; i++)
        {
            RefRank rankDt = _rankList[i];
            if (i > _hadCount - 1)
            {
                GameObject _itemGo = CommonFunction.GetItemWnd(mono.Grid.gameObject, mono.ItemPrefab.gameObject);
                _itemGo.gameObject.SetActive(true);
                var _item = _itemGo.GetComponent<SeasonRewardItem>();
                
                
                _item.Init(rankDt, i + 1);

                _itemList.Add(_item);
            }
            else
            {
                _itemList[i].gameObject.SetActive(true);
                _itemList[i].Init(rankDt, i + 1);
            }
        }

        for (int i = _needCount; i < _hadCount; i++)
        {
            _itemList[i].Hide();
        }
    }
}

/*
 * Fills one rank row of a reward list. It marks the row when it matches the logged-in player's
 * current rank, shows the rank name and icon, and lays out one WndEventRewardItem per
 * ';'-separated reward entry. The item controls live in a private list that Init reuses on every
 * call. New ones are created only when a rank has more rewards than the list already holds, and
 * surplus ones are hidden rather than removed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 排位赛奖励 控制   与活动/事件 奖励控件公用
/// </summary>
public class SeasonRewardItem : MonoBehaviour
{
    public Image SelectBg;                        //当前选择

    public Text RankName;                         //排位名称

    public Image RankIcon;                        //排位Icon

    public GridLayoutGroup Grid;                  //挂载节点

    public WndEventRewardItem ItemPrefab;         //预置

    private List<WndEventRewardItem> _itemList = new List<WndEventRewardItem>();   //物品列表

    public GameObject objToggleDouble;


    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="rank"></param>
    /// <param name="_index"></param>
    public void Init(RefRank rank,int _index)
    {
        // Looks up the rank record for the player's current ranking; if none is found, SelectBg is
        // left as it was.
        RefRank refRank = BaseRefDataSingleton<RefRankList>.Instance.GetCurRank(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.PlayerRanking);
        if (refRank != null)
        {
            if (refRank.levelRank == rank.levelRank)
            {
                //当前
                CommonFunction.SetObjActive(SelectBg.gameObject, true);
            }
            else
            {
                CommonFunction.SetObjActive(SelectBg.gameObject, false);
            }
        }
        RankName.text = rank.lvlRankName;
        RankIcon.sprite = CommonFunction.loadSprite(rank.rankIconName);
        // Each piece is passed whole to WndEventRewardItem.InitData, so "a;b;c" produces three
        // reward items.
        string[] rewardStrArr = rank.rankRewards.Split(new char[] { ';' });
        // Pool size before this call: indexes below it are reused, and indexes at or above it get
        // a new instance.
        int totalCount = _itemList.Count;
        // Even row indexes (0, 2, 4…) show objToggleDouble and odd ones hide it.
        if (_index % 2 == 0)
        {
            CommonFunction.SetObjActive(objToggleDouble, true);
        }
        else
        {
            CommonFunction.SetObjActive(objToggleDouble, false);
        }
        int targetCount = rewardStrArr.Length;
        for (int i = 0; i < targetCount; i++)
        {
            string reward = rewardStrArr[i];
            // With 2 pooled items and 4 rewards, i = 0 and 1 reuse existing items, while i = 2 and
            // 3 create and append new ones, so the list grows to 4.
            if (i > totalCount - 1)
            {
                GameObject itemObj = CommonFunction.GetItemWnd(Grid.gameObject, ItemPrefab.gameObject);
                itemObj.gameObject.SetActive(true);
                WndEventRewardItem mono = itemObj.GetComponent<WndEventRewardItem>();
                mono.InitData(reward);
                _itemList.Add(mono);
            }
            else
            {
                _itemList[i].gameObject.SetActive(true);
                _itemList[i].InitData(reward);
            }
        }
        // With 5 pooled items and 3 rewards, items 3 and 4 are hidden but stay in the list for a
        // later call.
        for (int j = targetCount; j < totalCount; j++)
        {
            _itemList[j].Hide();
        }
    }

    /// <summary>
    /// 隐藏 从对象池拿出
    /// </summary>
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}

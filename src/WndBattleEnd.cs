/*
 * Drives the post-battle rank window. Opening it shows the player's current rank tier,
 * protect-score progress and stars from RefRankList. SetAfterBattleInfo stores every player's
 * battle data, works out the player's placement and schedules the battle-result request. Closing
 * the window opens WndBattleResult with the stored list. RefreshCurRankInfo either sets the
 * progress bar directly or hands a target to update(), which eases the bar toward it frame by
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 战斗结束界面
/// </summary>
public class WndBattleEnd : BaseWndSingleton<WndBattleEnd, WndBattleEndMono>
{
    private RefRank curRankInfo;
    List<PlayerPrivateData> allPlayerDataList = new List<PlayerPrivateData>();

    /// <summary>
    /// Target progress ratio: ProtectScore divided by the rank's updateProtectScore.
    /// </summary>
    float slider;
    float curValue;
    /// <summary>
    /// True only while update() is easing the bar toward slider.
    /// </summary>
    bool isStartLerp = false;

    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);
        CommonFunction.SetButtonClick(mono.Btn_Close, delegate (GameObject obj)
        {
            OnClose();
        });
    }

    public override void OnOpen()
    {
        base.OnOpen();
        SetCurRank();
    }

    public override void OnClose()
    {
        base.OnClose();
        BaseWndSingleton<WndBattleResult, WndBattleResultMono>.Instance.OnOpen();
        BaseWndSingleton<WndBattleResult, WndBattleResultMono>.Instance.SetDataInit(allPlayerDataList);
        // Stops any running ease so a later refresh starts from rest.
        isStartLerp = false;
    }

    public void SetCurRank()
    {
        RefreshCurRankInfo(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.PlayerRanking);

    }

    public void SetAfterBattleInfo(List<PlayerPrivateData> _allPlayerDataList)
    {
        allPlayerDataList = _allPlayerDataList;

        #region 战斗力结算
        // Only teams 1, 2 and 3 are seeded, so a player with any other TeamID throws
        // KeyNotFoundException at the sum below.
        Dictionary<int, int> teamDic = new Dictionary<int, int>();/// 队伍id teamPoint
        teamDic.Add(1, 0);
        teamDic.Add(2, 0);
        teamDic.Add(3, 0);
        int maxPoint = 0;
        PlayerPrivateData myPlayerInfo = null;
        int _battleRank = 1;

        for (int i = 0; i < allPlayerDataList.Count; i++)
        {
            PlayerPrivateData data = allPlayerDataList[i];
            // maxPoint starts at 0, so it ends as the highest individual score, or 0 if no score
            // is positive.
            if (maxPoint < data.PlayerScore)
            {
                maxPoint = data.PlayerScore;
            }
            if (data.PlayerID == BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id)
            {
                myPlayerInfo = data;
            }
            teamDic[data.TeamID] += data.PlayerScore;

        }

        List<KeyValuePair<int, int>> sortList = new List<KeyValuePair<int, int>>(teamDic);
        // Sorts teams by total score, highest first; List.Sort is unstable, so tied teams may come
        // out in either order.
        sortList.Sort(
       delegate (KeyValuePair<int, int> s1, KeyValuePair<int, int> s2)
       {
           return -s1.Value.CompareTo(s2.Value);
       }
       );

        // Placement is one plus the number of teams ahead of the player's team: totals 1:50, 2:80,
        // 3:20 with the player on team 1 give rank 2. The list must contain the logged-in player,
        // or myPlayerInfo is null here.
        foreach (KeyValuePair<int, int> kvs in sortList)
        {
            if (kvs.Key == myPlayerInfo.TeamID)
            {
                break;
            }
            _battleRank += 1;
        }
        // A player whose score equals or beats every other individual score is placed first,
        // whatever the team order.
        if (maxPoint <= myPlayerInfo.PlayerScore)
        {
            _battleRank = 1;
        }
        #endregion

        // The battle type is checked when the delegate runs, not now, and the closure captures the
        // rank computed above.
        BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginCommonTimeDelegate(()=> {
            if (1 == BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType())
            {
                BaseMgrSingleton<MgrBattleResult>.Instance.RequestBattlerResult(_battleRank);
            }
        
        }, 1);
    }

    public void SetAddProtectScore(int addScore)
    {
        // The text is always prefixed with "+", so a negative value shows as "+-5".
        CommonFunction.SetText(mono.Txt_AddProtectPoint, "+"+addScore);
    }

    public void RefreshCurRankInfo(int _curRank, bool init = true)
    {
        curRankInfo = BaseRefDataSingleton<RefRankList>.Instance.GetCurRank(_curRank);
        if (curRankInfo == null)
        {
            DebugGame.LogError("RefRankList表格没有这个排行数据   " + _curRank);
            return;
        }
        CommonFunction.SetIcon(mono.Img_RankIcon, curRankInfo.bigRankIcon);
        CommonFunction.SetText(mono.Txt_Rank, curRankInfo.rankName);
        CommonFunction.SetText(mono.Txt_MaxProtectPoint, curRankInfo.updateProtectScore.ToString());
        CommonFunction.SetText(mono.Txt_CurProtectPoint, BaseMgrSingleton<MgrLogin>.Instance.UserInfo.ProtectScore.ToString());
        // Float division: an updateProtectScore of 0 yields Infinity, or NaN when the score is
        // also 0.
        slider = (float)BaseMgrSingleton<MgrLogin>.Instance.UserInfo.ProtectScore / (float)curRankInfo.updateProtectScore;
        if (init)
        {
            mono.objSlider.value = slider;
        }
        else
        {
            // Starts the ease from the bar's current value rather than jumping straight to the new
            // ratio.
            OnSliderChange(mono.objSlider.value);
        }

        for (int i = 0; i < mono.Obj_StarList.Count; i++)
        {
            // Exactly one star layout is shown, at index starCount - 3, so star counts 3 to 6
            // select layouts 0 to 3.
            CommonFunction.SetObjActive(mono.Obj_StarList[i], curRankInfo.starCount - 3 == i);
        }
        // A starCount outside 3 to 6 leaves every per-star list unchanged.
        switch (curRankInfo.starCount)
        {
            case 3:
                for (int i = 0; i < mono.Obj_ThreeStarList.Count; i++)
                {
                    // Lights the first curStarCount icons: curStarCount 2 activates indices 0 and
                    // 1.
                    CommonFunction.SetObjActive(mono.Obj_ThreeStarList[i], curRankInfo.curStarCount - 1 >= i);
                }
                break;
            case 4:
                for (int i = 0; i < mono.Obj_FourStarList.Count; i++)
                {
                    CommonFunction.SetObjActive(mono.Obj_FourStarList[i], curRankInfo.curStarCount - 1 >= i);
                }
                break;
            case 5:
                for (int i = 0; i < mono.Obj_FiveStarList.Count; i++)
                {
                    CommonFunction.SetObjActive(mono.Obj_FiveStarList[i], curRankInfo.curStarCount - 1 >= i);
                }
                break;
            case 6:
                for (int i = 0; i < mono.Obj_SixStarList.Count; i++)
                {
                    CommonFunction.SetObjActive(mono.Obj_SixStarList[i], curRankInfo.curStarCount - 1 >= i);
                }
                break;
        }
    }

    private void OnSliderChange(float value)
    {
        curValue = value;
        isStartLerp = true;
    }

    public void update()
    {
        if (isStartLerp)
        {
            // Each call moves a fraction deltaTime*3 of the remaining gap. Easing from 0.2 toward
            // 0.8 with deltaTime 0.016 gives t = 0.048, and the bar moves to about 0.229.
            curValue = Mathf.Lerp(curValue, slider, Time.deltaTime * 3f);
            mono.objSlider.value = curValue;
            // Stops once within 0.01, since Lerp alone only approaches the target.
            if (Mathf.Abs(mono.objSlider.value - slider) <= 0.01f)
            {
                isStartLerp = false;
            }
        }
    }
}

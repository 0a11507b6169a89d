/*
 * Shows one row of the leaderboard window and opens that player's profile when the row is clicked.
 * SetData chooses the medal, the background stripe and the visible score columns from the board
 * type and time period, and it stores the role name. The click handler requests user info by that
 * name and hands the result to WndPlayer. Clicks are ignored while WndRank's animator is still
 * mid-play. WndRank.OnRefreshRankInfo reuses rows, so SetData can run many times on one instance.
 */
using IO.Operations;
using UnityEngine;
using UnityEngine.UI;

public class SubWndRankItem : BaseSubWndItem<WndRankItemMono>
{
    private string userName;

    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);

        // Listeners are cleared before one is added, so calling Init again on the same object does
        // not stack click handlers.
        _baseWnd.GetComponent<Button>().onClick.RemoveAllListeners();
        _baseWnd.GetComponent<Button>().onClick.AddListener(() =>
        {
            var state = WndRank.Instance.Anim.GetCurrentAnimatorStateInfo(0);

            Debug.LogError( state.ToString());

            // A click is accepted only when the base layer's current state has run past one full
            // length (normalizedTime above 1) or is the state named "New State".
            if (state.normalizedTime > 1|| state.IsName("New State"))
            {
                MgrMusic.Instance.SoundPlayShot(3, 1f);
                RequestPlayerInfo(_baseWnd);
                
            }
        });
    }



    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    /// <summary>
    /// _index排名
    /// </summary>
    public void SetData(RankInfo _info, int _index, WndRankType _type, WndRankTimeType _timeType)
    {
        // Indexes 0, 1 and 2 each turn on their own medal object; any higher index matches no
        // case.
        switch (_index)
        {
            case 0:
                mono.Rank1.gameObject.SetActive(true);
                break;
            case 1:
                mono.Rank2.gameObject.SetActive(true);
                break;
            case 2:
                mono.Rank3.gameObject.SetActive(true);
                break;
        }

        // Even indexes (0, 2, 4, shown as 1, 3, 5) turn the background on, which gives alternating
        // rows.
        if (_index % 2 == 0)
        {
            mono.ToggleBg.gameObject.SetActive(true);
        }


        // The index is zero-based, so index 0 shows as 1.
        CommonFunction.SetText(mono.Txt_Number, (_index + 1).ToString());
        CommonFunction.SetText(mono.Txt_Name, _info.roleName);
        CommonFunction.SetIcon(mono.Img_Icon, _info.roleIcon);
        // Stored for RequestPlayerInfo, which looks the player up by this name rather than by an
        // id.
        userName = _info.roleName;
        // The rank icon is visible only on the Rank board.
        CommonFunction.SetObjActive(mono.Img_RankIcon.gameObject, _type == WndRankType.Rank);

        // The Rank board shows rank text and an icon. Every other board hides the rank text and
        // shows an increase column plus a total column.
        switch (_type)
        {
            case WndRankType.Rank:
                CommonFunction.SetObjActive(mono.Txt_Increase.gameObject, false);
                CommonFunction.SetObjActive(mono.Txt_All.gameObject, false);
                CommonFunction.SetObjActive(mono.Txt_Rank.gameObject, true);
                CommonFunction.SetText(mono.Txt_Rank, CommonFunction.GetRankShowDes(_info.playerRanking));
                CommonFunction.SetIcon(mono.Img_RankIcon, CommonFunction.GetRankIconName(_info.playerRanking));
                break;
            case WndRankType.Point:
                CommonFunction.SetObjActive(mono.Txt_Increase.gameObject, true);
                CommonFunction.SetObjActive(mono.Txt_All.gameObject, true);
                CommonFunction.SetObjActive(mono.Txt_Rank.gameObject, false);
                // Daily shows the day score and Weekly shows the week score, while the total
                // column always shows MaxScores.
                if (_timeType == WndRankTimeType.Daily)
                {
                    CommonFunction.SetText(mono.Txt_Increase, _info.MaxDayScores.ToString());
                }
                else if (_timeType == WndRankTimeType.Weekly)
                {
                    CommonFunction.SetText(mono.Txt_Increase, _info.MaxWeekScores.ToString());
                }
                CommonFunction.SetText(mono.Txt_All, _info.MaxScores.ToString());
                break;
            case WndRankType.Win:
                // Visibility comes from WndRank's third time toggle, read straight from the
                // window, and not from _timeType.
                CommonFunction.SetObjActive(mono.Txt_Increase.gameObject, !WndRank.Instance.mono.Tog_RankTimeTypeList[2].isOn);
                CommonFunction.SetObjActive(mono.Txt_All.gameObject, true);
                CommonFunction.SetObjActive(mono.Txt_Rank.gameObject, false);
                if (_timeType == WndRankTimeType.Daily)
                {
                    CommonFunction.SetText(mono.Txt_Increase, _info.MaxDayFirsts.ToString());
                }
                else if (_timeType == WndRankTimeType.Weekly)
                {
                    CommonFunction.SetText(mono.Txt_Increase, _info.MaxWeekFirsts.ToString());
                }
                CommonFunction.SetText(mono.Txt_All, _info.MaxFirsts.ToString());
                break;
            case WndRankType.Follower:
                CommonFunction.SetObjActive(mono.Txt_Increase.gameObject, !WndRank.Instance.mono.Tog_RankTimeTypeList[2].isOn);
                CommonFunction.SetObjActive(mono.Txt_All.gameObject, true);
                CommonFunction.SetObjActive(mono.Txt_Rank.gameObject, false);
                if (_timeType == WndRankTimeType.Daily)
                {
                    CommonFunction.SetText(mono.Txt_Increase, _info.MaxDayFollower.ToString());
                }
                else if (_timeType == WndRankTimeType.Weekly)
                {
                    CommonFunction.SetText(mono.Txt_Increase, _info.MaxWeekFollower.ToString());
                }
                CommonFunction.SetText(mono.Txt_All, _info.MaxFollower.ToString());
                break;
            case WndRankType.Like:
                CommonFunction.SetObjActive(mono.Txt_Increase.gameObject, !WndRank.Instance.mono.Tog_RankTimeTypeList[2].isOn);
                CommonFunction.SetObjActive(mono.Txt_All.gameObject, true);
                CommonFunction.SetObjActive(mono.Txt_Rank.gameObject, false);
                // Unlike the other boards, any time type other than Daily shows the weekly like
                // count here.
                if (_timeType == WndRankTimeType.Daily)
                {
                    CommonFunction.SetText(mono.Txt_Increase, _info.MaxDayLike.ToString());
                }
                else
                {
                    CommonFunction.SetText(mono.Txt_Increase, _info.MaxWeekLike.ToString());
                }
                CommonFunction.SetText(mono.Txt_All, _info.MaxLike.ToString());
                break;
        }
    }

    private void RequestPlayerInfo(GameObject _obj)
    {
        // On reply WndPlayer.RefreshInfo stores the searched user and reopens that window on its
        // main panel.
        MgrUser.Instance.RequestUserInfo(userName, 1, () =>
        {
            WndPlayer.Instance.RefreshInfo(MgrUser.Instance.curSearchUserInfo);
        });
    }
}

/*
 * Drives one row of a friend list used to invite friends into a team. It shows the friend's name,
 * icon, rank name and online status, and shows the invite button only for online friends. Clicking
 * invite sends a team invite request and registers a repeating MgrTimeDelegate callback. That
 * callback counts a cooldown down once per tick, showing an invited marker instead of the button
 * until the count reaches zero. SetData can be called again on the same row: a refresh of the same
 * friend keeps a running countdown, while a different friend or a non-online status stops it.
 */
using UnityEngine;

public class SubWndTeamFriendItem : BaseSubWndItem<WndTeamFriendItemMono>
{

    int _userId;
    TeamFriendInfo _itemInfo;
    /// <summary>
    /// Remaining cooldown ticks after an invite; zero means no countdown is running and the invite
    /// button may be shown and used.
    /// </summary>
    int curDelayInviteTime = 0;
    /// <summary>
    /// Handle returned by OnReginCommonTimeDelegate, kept so the countdown can be unregistered from
    /// SetData or from its own last tick.
    /// </summary>
    int timeTimeDelegate;
    int delayInviteTime = 5;

    public int GetUserId
    {
        get
        {
            return _userId;
        }
    }

    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);

        CommonFunction.SetButtonClick(mono.inviteBtn, OnClickInvite);
    }

    public void SetData(TeamFriendInfo _info)
    {
        // Computed before _userId is overwritten, so the comparison is against the previous
        // friend: a row showing user 42 that receives 42 again is not new, and one that receives
        // 43 is.
        bool bIsNewFriend = _userId != _info.userId;
        _itemInfo = _info;
        _userId = _info.userId;
        // The cooldown is cleared only for a new friend, so the same friend keeps its running
        // countdown across refreshes.
        if (bIsNewFriend && curDelayInviteTime != 0)
        {
            curDelayInviteTime = 0;
        }
        CommonFunction.SetText(mono.friendName, _info.roleName);
        CommonFunction.SetIcon(mono.friendIcon, _info.roleIcon);

        RefRank curRankRef = BaseRefDataSingleton<RefRankList>.Instance.GetCurRank(_info.playerRanking);
        if (curRankRef != null)
        {
            CommonFunction.SetText(mono.friendLevel, curRankRef.rankName);
        }
        else
        {
            CommonFunction.SetText(mono.friendLevel, string.Empty);
        }

        string strShowPlayerStatus = string.Empty;

        // A status value outside these four cases leaves the status text empty.
        switch ((IO.Operations.PlayerStatus)_info.playerStatus)
        {
            case IO.Operations.PlayerStatus.OffLine:
                strShowPlayerStatus = "离线";
                break;
            case IO.Operations.PlayerStatus.OnLine:
                strShowPlayerStatus = "在线";
                break;
            case IO.Operations.PlayerStatus.OnBattle:
                strShowPlayerStatus = "战斗中";
                break;
            case IO.Operations.PlayerStatus.OnTeam:
                strShowPlayerStatus = "组队中";
                break;
        }


        CommonFunction.SetText(mono.friendStatus, strShowPlayerStatus);

        IO.Operations.PlayerStatus curPlayStatus = (IO.Operations.PlayerStatus)_info.playerStatus;
        switch (curPlayStatus)
        {
            case IO.Operations.PlayerStatus.OffLine:
            case IO.Operations.PlayerStatus.OnBattle:
            case IO.Operations.PlayerStatus.OnTeam:
                CommonFunction.SetObjActive(mono.inviteBtn, false);
                CommonFunction.SetObjActive(mono.Obj_Invited, false);
                BaseMgrSingleton<MgrTimeDelegate>.Instance.OnUnReginTimeDelegate(timeTimeDelegate);
                curDelayInviteTime = 0;
                break;
            case IO.Operations.PlayerStatus.OnLine:
                // On a reused row, a new friend drops any timer left running by the previous
                // friend, so that friend's countdown cannot keep changing this row.
                if (bIsNewFriend)
                {
                    BaseMgrSingleton<MgrTimeDelegate>.Instance.OnUnReginTimeDelegate(timeTimeDelegate);
                    CommonFunction.SetObjActive(mono.inviteBtn, true);
                    CommonFunction.SetObjActive(mono.Obj_Invited, false);
                }
                else
                {
                    CommonFunction.SetObjActive(mono.inviteBtn, curDelayInviteTime == 0);
                    CommonFunction.SetObjActive(mono.Obj_Invited, curDelayInviteTime != 0);
                }
                break;
        }
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void Discard()
    {
        base.Discard();
    }

    private void OnClickInvite(GameObject obj)
    {
        // Blocks repeat invites while a countdown runs. The counter is set only after the timer is
        // registered, and the first tick then shows one less than the starting value.
        if (curDelayInviteTime <= 0)
        {
            CommonFunction.SetObjActive(mono.inviteBtn, false);
            CommonFunction.SetObjActive(mono.Obj_Invited, true);
            BaseMgrSingleton<MgrTeam>.Instance.ReqTeamInvitePlayer(_itemInfo.userId.ToString(), (int)IO.Operations.InviteType.Friend);
            CommonFunction.SetText(mono.Txt_Invited, delayInviteTime.ToString());
            TxtInviteUpdate();
            curDelayInviteTime = delayInviteTime;
        }
    }

    private void TxtInviteUpdate()
    {
        timeTimeDelegate = BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginCommonTimeDelegate(UIRefreshTeamInviteText, 1, true);
    }

    private void UIRefreshTeamInviteText()
    {
        // With a cooldown of 5 the marker reads 5 at the click, then 4, 3, 2 and 1 on the
        // following ticks. On the fifth tick the button returns and the callback unregisters
        // itself.
        curDelayInviteTime--;
        if (curDelayInviteTime <= 0)
        {
            CommonFunction.SetObjActive(mono.inviteBtn, true);
            CommonFunction.SetObjActive(mono.Obj_Invited, false);
            BaseMgrSingleton<MgrTimeDelegate>.Instance.OnUnReginTimeDelegate(timeTimeDelegate);
        }
        else
        {
            CommonFunction.SetObjActive(mono.Obj_Invited, true);
            CommonFunction.SetText(mono.Txt_Invited, curDelayInviteTime.ToString());
        }
    }
}

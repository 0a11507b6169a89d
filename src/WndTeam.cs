/*
 * Team room window with a friend or recent-teammate list for invites, member slots with ready and
 * fight buttons, room chat, and gold and experience buff indicators. OnOpen calls SetInfo to close
 * any invite popup and request both player lists. It then subscribes to broadcasts that rebuild
 * the friend list (RefreshInfo) and the member slots (SetTeamItemList), and OnClose unsubscribes.
 * Friend, member and chat rows are each kept in pools reused across refreshes. The invite button
 * has a cooldown counted down by a timer in curDelayInviteTime.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using IO.Operations;

public class WndTeam : BaseWndSingleton<WndTeam, WndTeamMono>
{
    /// <summary>
    /// Invite cooldown length in timer ticks; OnInviteClick copies it into curDelayInviteTime.
    /// </summary>
    private int delayInviteTime = 10;
    /// <summary>
    /// Remaining cooldown; only 0 lets an invite be sent.
    /// </summary>
    private int curDelayInviteTime = 0;
    List<SubWndTeamItem> teamItemList;
    List<SubWndTeamFriendItem> teamFriendItemList;

    private teamToggleType _currTeamToggleType;

    List<SubWndChatItem> MyChatList;//玩家聊天内容

    public WndTeam() : base()
    {

    }

    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);
        MyChatList = new List<SubWndChatItem>();
        teamItemList = new List<SubWndTeamItem>();
        teamFriendItemList = new List<SubWndTeamFriendItem>();
        CommonFunction.SetButtonClick(this.mono.backBtn, OnBackClick);
        CommonFunction.SetButtonClick(this.mono.sendBtn, OnChatSendClick);
        CommonFunction.SetButtonClick(this.mono.fightBtn, OnFightClick);
        CommonFunction.SetButtonClick(this.mono.Btn_Invite, OnInviteClick);
        CommonFunction.SetButtonClick(this.mono.btnReady, OnClickReadyObj);
        CommonFunction.SetButtonClick(this.mono.btnCancelReady, OnClickCancelReadyObj);
        // The friend tab is the default source for SetTeamFriendList.
        _currTeamToggleType = teamToggleType.FRIEND;
        CommonFunction.SetObjActive(mono.Btn_InviteDisable, false);
        foreach (teamToggleInfo _toggle in this.mono.toggleList)
        {
            if (_toggle == null || _toggle.teamObj == null)
                continue;
            // Each foreach iteration has its own _toggle, so every tab button switches to its own
            // teamType and then rebuilds the friend list.
            CommonFunction.SetButtonClick(_toggle.teamObj, _go =>
            {
                _currTeamToggleType = _toggle.teamType;
                this.RefreshInfo();
            });
        }

        // Holding down on a buff icon shows its detail panel, and releasing hides it again.
        EventTriggerListener.Get(this.mono.GoldBuffObj).onDown = OnGoldBuffPressDown;
        EventTriggerListener.Get(this.mono.ExpBuffObj).onDown = OnExpBuffPressDown;
        EventTriggerListener.Get(this.mono.GoldBuffObj).onUp = OnGoldBuffPressUp;
        EventTriggerListener.Get(this.mono.ExpBuffObj).onUp = OnExpBuffPressUp;
    }

    public override void OnOpen()
    {
        base.OnOpen();
        this.SetInfo();       

        MgrBroadCast.ReginBroadCast(BroadCastType.UIRefreshTeamFriendInfo, RefreshInfo);
        MgrBroadCast.ReginBroadCast(BroadCastType.UIRefreshTeamItemInfo, RefreshTeamListInfo);
     
    }

    public override void OnClose()
    {
        base.OnClose();
        MgrBroadCast.UnReginBroadCast(BroadCastType.UIRefreshTeamFriendInfo);
        MgrBroadCast.UnReginBroadCast(BroadCastType.UIRefreshTeamItemInfo);
    }
    public void SetInfo()
    {
        //关闭邀请界面
        if (BaseWndSingleton<WndInvite, WndInviteMono>.Instance.isOpen)
            BaseWndSingleton<WndInvite, WndInviteMono>.Instance.OnClose();
        // Marks the team manager as unable to connect, then requests the friend and recent battle
        // teammate lists.
        BaseMgrSingleton<MgrTeam>.Instance.SetIsCanConnect(false);

        BaseMgrSingleton<MgrTeam>.Instance.ReqTeamGetFriends();
        BaseMgrSingleton<MgrBattleTeam>.Instance.ReqGetBattleTeamFriends();

        CommonFunction.SetObjActive(mono.Btn_Invite, false);
        CommonFunction.SetObjActive(mono.Btn_InviteDisable, false);

        // Remaining buff times come from MgrLogin and are written by SetBuffTimeTxt into each buff
        // object and its text.
        int goldremainTime = BaseMgrSingleton<MgrLogin>.Instance.GetRemainGoldBuffTime();
        int expremainTime = BaseMgrSingleton<MgrLogin>.Instance.GetRemainExpBuffTime();
        CommonFunction.SetBuffTimeTxt(this.mono.GoldBuffObj, this.mono.RemainGoldTxt, goldremainTime);
        CommonFunction.SetBuffTimeTxt(this.mono.ExpBuffObj, this.mono.RemainExpTxt, expremainTime);
    }
    private void OnBackClick(GameObject obj)
    {
        // Leaving is blocked once the battle has started; otherwise a leave-room request is sent
        // and the window closes.
        if (BaseMgrSingleton<MgrTeam>.Instance.GetIsBattleStart())
            return;

        BaseMgrSingleton<MgrTeam>.Instance.ReqTeamRemoveRoom();
        this.OnClose();
    }

    private void OnChatSendClick(GameObject obj)
    {
        string text = mono.chatInput.text;
        if (string.IsNullOrEmpty(text))
        {
            Debug.LogError("发送内容不允许为空！！！");
            return;
        }
        // The input box is cleared before sending, and the text goes through WordsFilter with '*'
        // before being sent to the room.
        mono.chatInput.text = string.Empty;
        //数据
        text = WordsFilter.instance.Filter(text, '*');
        BaseMgrSingleton<MgrChat>.Instance.SendChatInfo(text, IO.Operations.SendType.Room);
    }

    private void OnFightClick(GameObject obj)
    {
        // Fighting requires a rank entry for the player's ranking and at least one team member;
        // otherwise the click does nothing.
        RefRank mRefRank = BaseRefDataSingleton<RefRankList>.Instance.GetCurRank(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.PlayerRanking);
        if (mRefRank == null)
            return;
        if (BaseMgrSingleton<MgrTeam>.Instance.teamList.Count == 0)
            return;

        // Every member must be ready. If any is not, a hint is shown, a reminder request goes to
        // not-ready players, and no room is requested.
        bool _isAllReady = true;
        foreach (TeamItemInfo _item in BaseMgrSingleton<MgrTeam>.Instance.teamList)
        {
            if (!_item.IsReady)
            {
                _isAllReady = false;
                break;
            }
        }
        if (!_isAllReady)
        {
            CommonFunction.ShowHint("CanNotAllReady");
            BaseMgrSingleton<MgrTeam>.Instance.ReqTeamSendReadyToNoReadyUser();
            return;
        }

        // The battle type is stored as Rank before the room is requested with the same type.
        BaseMgrSingleton<MgrTeam>.Instance.SetCurrBattleType((int)BattleType.Rank);
        BaseMgrSingleton<MgrGameRoom>.Instance.ReqTeamAddToRoom((sbyte)BattleType.Rank);       
    }

    private void OnGoldBuffPressDown(GameObject go)
    {
        this.mono.Panel_Gold.SetActive(true);
    }

    private void OnExpBuffPressDown(GameObject go)
    {
        this.mono.Panel_Exp.SetActive(true);
    }
    private void OnGoldBuffPressUp(GameObject go)
    {
        this.mono.Panel_Gold.SetActive(false);
    }

    private void OnExpBuffPressUp(GameObject go)
    {
        this.mono.Panel_Exp.SetActive(false);
    }

    private void OnInviteClick(GameObject obj)
    {
        // Clicks during the cooldown are ignored. Starting from 10, the text shows 10, then each
        // tick shows 9 down to 1.
        if (curDelayInviteTime == 0)
        {
            CommonFunction.SetObjActive(mono.Btn_Invite, false);
            CommonFunction.SetObjActive(mono.Btn_InviteDisable, false);
            BaseMgrSingleton<MgrTeam>.Instance.ReqTeamInvitePlayer(2);
            CommonFunction.SetText(mono.Txt_Invite, delayInviteTime.ToString());
            this.TxtInviteUpdate();
            curDelayInviteTime = delayInviteTime;
        }
    }

    private void OnCancelClick(GameObject obj)
    {

    }

    private void TxtInviteUpdate()
    {
        // Registers UIRefreshTeamInviteText with a 1f interval; the same timer type is
        // unregistered when the countdown ends.
        BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate(TimeDelegateType.UIRefreshTeamInviteText, UIRefreshTeamInviteText, 1f, true);
    }
    private void UIRefreshTeamInviteText()
    {
        // On the tick that reaches 0 the timer is removed, leaving the counter exactly at 0, the
        // value OnInviteClick requires.
        curDelayInviteTime--;
        if (curDelayInviteTime <= 0)
        {
            BaseMgrSingleton<MgrTimeDelegate>.Instance.OnUnReginTimeDelegate((int)TimeDelegateType.UIRefreshTeamInviteText);
            CommonFunction.SetObjActive(mono.Btn_Invite, false);
            CommonFunction.SetObjActive(mono.Btn_InviteDisable, false);
        }
        else
        {
            CommonFunction.SetText(mono.Txt_Invite, curDelayInviteTime.ToString());
        }
    }

    public void OnCreateRoom()
    {
    }

    /// <summary>
    /// When _time equals 3, every slot's bgObj is hidden; other values change nothing.
    /// </summary>
    public void OnUpdateWaitTime(int _time)
    {
        if (_time == 3)
        {
            foreach (WndTeamItemMono _btn in mono.teamList)
            {
                CommonFunction.SetObjActive(_btn.bgObj, false);
            }
        }
    }

    void RefreshInfo(params object[] _obj)
    {
        // The friend list is rebuilt only while LaunchManager.nowLevel is 1.
        if (LaunchManager.nowLevel != 1)
            return;

        SetTeamFriendList();
    }

    //被动执行刷新聊天内容
    public void OnRefreshChatList(ChatInfo info)
    {
        // Messages arriving while the window is hidden are dropped.
        if (this.IsShow == false)
            return;

        SubWndChatItem _wndItem = null;
        GameObject obj = null;

        // At most 10 chat rows exist. Below that, a new row is created. After that, the oldest row
        // (index 0) moves to the end of both the grid and MyChatList and is refilled, keeping the
        // order oldest to newest.
        if (MyChatList.Count < 10)
        {
            _wndItem = new SubWndChatItem();
            obj = CommonFunction.GetItemWnd(mono.chatGrid.gameObject, mono.chatPrefab.gameObject);
            _wndItem.Init(obj);
            _wndItem.SetData(info);
            _wndItem.Show();
            MyChatList.Add(_wndItem);
        }
        else//只有10个 循环刷出
        {
            _wndItem = MyChatList[0];
            // The oldest row is moved to the end of the grid and refilled.
            obj = CommonFunction.ResetItemWnd(mono.chatGrid.gameObject, _wndItem.baseWnd);
            MyChatList.Remove(_wndItem);
            MyChatList.Add(_wndItem);
            _wndItem.SetData(info);
            _wndItem.Show();
        }
        // Schedules ChatGridPosUpdate under UIChatGridPosUpdate with 0.2 as its time argument;
        // that handler sets the chat scrollbar value to 0.
        BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate(TimeDelegateType.UIChatGridPosUpdate, ChatGridPosUpdate, 0.2f);
    }

    public void OnUpdateTeamReadyHide()
    {
        foreach(var item in teamItemList)
        {
            item.SetInfoReadyVisible();
        }
    }

    public void ChatGridPosUpdate()
    {
        this.mono.Obj_ChatScrollbar.value = 0;
    }
    void SetTeamFriendList()
    {
        // Guild battles skip the friend list rebuild.
        if(BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType() == (int)BattleType.Guild)
        {
            return;
        }

        // Tabs other than FRIEND and LATELY keep this empty dictionary, which hides every friend
        // row below.
        Dictionary<int, TeamFriendInfo> _friendList = new Dictionary<int, TeamFriendInfo>();
        switch(_currTeamToggleType)
        {
            case teamToggleType.FRIEND:
                _friendList = BaseMgrSingleton<MgrTeam>.Instance.list;
                break;
            case teamToggleType.LATELY:
                _friendList = BaseMgrSingleton<MgrBattleTeam>.Instance.battleTeamList;
                break;
        }

        List<TeamFriendInfo> _list = new List<TeamFriendInfo>();
        foreach (KeyValuePair<int, TeamFriendInfo> pair in _friendList)
        {
            _list.Add(pair.Value);
        }
        // Sort key: playerStatus 1 (online) maps to 99 and other statuses keep their value, then
        // the list sorts descending. Statuses 1, 3 and 0 give keys 99, 3 and 0, so the online
        // player comes first. The comparer stores each key in the info's player___ field.
        _list.Sort((TeamFriendInfo a, TeamFriendInfo b) =>
        {
            if (a.playerStatus == 1)//在线
                a.player___ = 99;
            else
                a.player___ = a.playerStatus;

            if (b.playerStatus == 1)//在线
                b.player___ = 99;
            else
                b.player___ = b.playerStatus;
            return b.player___.CompareTo(a.player___);
        });

        int _Count = _list.Count;
        int _itemCount = teamFriendItemList.Count;
        for (int i = 0; i < _Count; i++)
        {
            TeamFriendInfo _teamInfo = _list[i];
            // New rows are created under friendGrid when the list outgrows teamFriendItemList, and
            // existing ones are shown and refilled; surplus rows are hidden after the loop.
            if (i > _itemCount - 1)
            {
                GameObject _obj = CommonFunction.GetItemWnd(mono.friendGrid.gameObject, mono.friendPrefab.gameObject);
                _obj.SetActive(true);
                SubWndTeamFriendItem _teamItem = new SubWndTeamFriendItem();
                _teamItem.Init(_obj);
                _teamItem.SetData(_teamInfo);
                teamFriendItemList.Add(_teamItem);
            }
            else
            {
                teamFriendItemList[i].Show();
                teamFriendItemList[i].SetData(_teamInfo);
            }
        }

        for (int i = _Count; i < _itemCount; i++)
        {
            teamFriendItemList[i].Hide();
        }
    }

    //实时刷新数据
    void RefreshTeamListInfo(params object[] _obj)
    {
        SetTeamItemList();
    }

    public void SetTeamItemList()
    {
        // Does nothing when the team list is null or empty. Otherwise all action buttons and slot
        // objects are hidden first, and the loop re-shows only the slots of current members.
        if (BaseMgrSingleton<MgrTeam>.Instance.teamList != null && BaseMgrSingleton<MgrTeam>.Instance.teamList.Count > 0)
        {
            CommonFunction.SetObjActive(mono.fightBtn, false);
            CommonFunction.SetObjActive(mono.btnReady, false);
            CommonFunction.SetObjActive(mono.btnCancelReady, false);
            foreach (WndTeamItemMono _itemMono in mono.teamList)
            {
                CommonFunction.SetObjActive(_itemMono.gameObject, false);
            }

            int _Count = BaseMgrSingleton<MgrTeam>.Instance.teamList.Count;
            int _itemCount = teamItemList.Count;
            for (int i = 0; i < _Count; i++)
            {
                if (i > _itemCount - 1)
                {
                    SubWndTeamItem _teamItem = new SubWndTeamItem();
                    // Slot i of mono.teamList is wrapped for member i, so mono.teamList needs at
                    // least as many slots as the team has members.
                    _teamItem.Init(mono.teamList[i].gameObject);
                    _teamItem.SetData(BaseMgrSingleton<MgrTeam>.Instance.teamList[i]);
                    teamItemList.Add(_teamItem);
                }
                else
                {
                    teamItemList[i].SetData(BaseMgrSingleton<MgrTeam>.Instance.teamList[i]);
                }
                // Show runs after SetData for every current member, whether the row is new or
                // reused.
                teamItemList[i].Show();
            }

            for (int i = _Count; i < _itemCount; i++)
            {
                teamItemList[i].Hide();
            }
        }
    }
    public void ShowModel(bool _isShow)
    {
        for (int i = 0; i < teamItemList.Count; i++)
        {
            teamItemList[i].ShowModel(_isShow);
        }
    }

    /// <summary>
    /// The room master sees only the fight button. Others see cancel-ready when ready and ready
    /// when not; (false, true) shows btnCancelReady.
    /// </summary>
    public void ShowBtnList(bool _isRoomMaster, bool _isReady)
    {
        CommonFunction.SetObjActive(mono.fightBtn, false);
        CommonFunction.SetObjActive(mono.btnReady, false);
        CommonFunction.SetObjActive(mono.btnCancelReady, false);
        if (_isRoomMaster)
        {
            CommonFunction.SetObjActive(mono.fightBtn, true);
        }
        else
        {
            if(_isReady)
            {
                CommonFunction.SetObjActive(mono.btnCancelReady, true);
            }
            else
            {
                CommonFunction.SetObjActive(mono.btnReady, true);
            }
        }
    }
    public void SetPlayerSkillInfo()
    {
        for (int i = 0; i < teamItemList.Count; i++)
        {
            // Only the row of the logged-in user gets its skill info refreshed.
            if (teamItemList[i].GetUserId == BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id)
            {
                teamItemList[i].SetSkillInfo();
            }
        }
    }

    //发送准备
    private void OnClickReadyObj(GameObject obj)
    {
        // Sends true here; the cancel handler below sends false.
        BaseMgrSingleton<MgrTeam>.Instance.ReqSendReadyInfoToUser(true);
    }
    //取消准备
    private void OnClickCancelReadyObj(GameObject obj)
    {
        BaseMgrSingleton<MgrTeam>.Instance.ReqSendReadyInfoToUser(false);
    }
}

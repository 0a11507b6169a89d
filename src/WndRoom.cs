/*
 * Runs the custom room window: OnInit binds the buttons, team toggles and buff press handlers
 * once, and OnOpen closes the invite window, asks the team managers for friend data, subscribes to
 * two refresh broadcasts and shows the remaining buff times. OnClose drops those subscriptions, so
 * refreshes reach the window only while it is open. The friend list is rebuilt from one of two
 * manager dictionaries chosen by the current toggle, reusing pooled rows. Chat keeps at most ten
 * rows and recycles the oldest. ShowBtnList sets which action buttons show, and OnFightClick
 * starts a room battle only when every team member is ready.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using IO.Operations;

public class WndRoom : BaseWndSingleton<WndRoom, WndRoomMono>
{
    /// <summary>
    /// Wrappers that match mono.itemList slot for slot by index; SetTeamItemList adds to this list
    /// and nothing removes from it.
    /// </summary>
    List<SubWndRoomItem> itemList;
    /// <summary>
    /// Chat rows ordered oldest first, capped at 10 by OnRefreshChatList.
    /// </summary>
    List<SubWndChatItem> MyChatList;//玩家聊天内容
    /// <summary>
    /// Pooled friend rows; rows beyond the current data are hidden, never removed.
    /// </summary>
    List<SubWndTeamFriendItem> teamFriendItemList;

    /// <summary>
    /// Chooses which manager dictionary SetTeamFriendList reads; set to FRIEND in OnInit and
    /// changed by toggle clicks.
    /// </summary>
    private teamToggleType _currTeamToggleType;

    public WndRoom()
        : base()
    {

    }

    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);
        // The three lists exist only after OnInit, so the chat, friend and room refresh methods
        // rely on it having run first.
        MyChatList = new List<SubWndChatItem>();
        teamFriendItemList = new List<SubWndTeamFriendItem>();
        itemList = new List<SubWndRoomItem>();
        CommonFunction.SetButtonClick(this.mono.backBtn, OnBackClick);
        CommonFunction.SetButtonClick(this.mono.sendBtn, OnChatSendClick);
        CommonFunction.SetButtonClick(this.mono.fightBtn, OnFightClick);
        CommonFunction.SetButtonClick(this.mono.btnAddRobot_1, OnAddRobot);
        CommonFunction.SetButtonClick(this.mono.btnAddRobot_2, OnAddRobot);
        CommonFunction.SetButtonClick(this.mono.btnAddRobot_3, OnAddRobot);
        CommonFunction.SetButtonClick(this.mono.btnReady, OnClickReadyObj);
        CommonFunction.SetButtonClick(this.mono.btnCancelReady, OnClickCancelReadyObj);
        _currTeamToggleType = teamToggleType.FRIEND;
        foreach (teamToggleInfo _toggle in this.mono.toggleList)
        {
            if (_toggle == null || _toggle.teamObj == null)
                continue;
            // Each toggle click stores its own teamType and rebuilds the friend list through
            // RefreshInfo, so the level check there applies to toggles too.
            CommonFunction.SetButtonClick(_toggle.teamObj, _go => 
            {
                _currTeamToggleType = _toggle.teamType;
                this.RefreshInfo();
            });
        }

        // Press-and-hold display: onDown shows the buff detail panel and the matching onUp hides
        // it again.
        EventTriggerListener.Get(this.mono.GoldBuffObj).onDown = OnGoldBuffPressDown;
        EventTriggerListener.Get(this.mono.ExpBuffObj).onDown = OnExpBuffPressDown;
        EventTriggerListener.Get(this.mono.GoldBuffObj).onUp = OnGoldBuffPressUp;
        EventTriggerListener.Get(this.mono.ExpBuffObj).onUp = OnExpBuffPressUp;
    }

    public override void OnOpen()
    {
        base.OnOpen();
        //关闭邀请界面
        if (BaseWndSingleton<WndInvite, WndInviteMono>.Instance.isOpen)
            BaseWndSingleton<WndInvite, WndInviteMono>.Instance.OnClose();
        BaseMgrSingleton<MgrTeam>.Instance.SetIsCanConnect(false);

        // These go to the same two managers whose dictionaries SetTeamFriendList reads for the
        // FRIEND and LATELY toggles.
        BaseMgrSingleton<MgrTeam>.Instance.ReqTeamGetFriends();
        BaseMgrSingleton<MgrBattleTeam>.Instance.ReqGetBattleTeamFriends();

        // Registered on every open and unregistered by type in OnClose, so the handlers run only
        // while the window is open.
        MgrBroadCast.ReginBroadCast(BroadCastType.UIRefreshTeamFriendInfo, RefreshInfo);
        MgrBroadCast.ReginBroadCast(BroadCastType.UIRefreshTeamItemInfo, RefreshTeamListInfo);

        int goldremainTime = BaseMgrSingleton<MgrLogin>.Instance.GetRemainGoldBuffTime();
        int expremainTime = BaseMgrSingleton<MgrLogin>.Instance.GetRemainExpBuffTime();
        // Each remaining buff time is passed along with its buff object and text field for
        // display.
        CommonFunction.SetBuffTimeTxt(this.mono.GoldBuffObj, this.mono.RemainGoldTxt, goldremainTime);
        CommonFunction.SetBuffTimeTxt(this.mono.ExpBuffObj, this.mono.RemainExpTxt, expremainTime);
    }

    public override void OnClose()
    {
        base.OnClose();
        MgrBroadCast.UnReginBroadCast(BroadCastType.UIRefreshTeamFriendInfo);
        MgrBroadCast.UnReginBroadCast(BroadCastType.UIRefreshTeamItemInfo);
    }

    /// <summary>
    /// The robot slot comes from the clicked object's name, so the buttons must keep the names
    /// btnAddRobot_1 to btnAddRobot_3; any other name sends nothing.
    /// </summary>
    private void OnAddRobot(GameObject obj)
    {
        switch (obj.name)
        {
            case "btnAddRobot_1":
                BaseMgrSingleton<MgrRobot>.Instance.ReqAddRobotToTeam(1);
                break;
            case "btnAddRobot_2":
                BaseMgrSingleton<MgrRobot>.Instance.ReqAddRobotToTeam(2);
                break;
            case "btnAddRobot_3":
                BaseMgrSingleton<MgrRobot>.Instance.ReqAddRobotToTeam(3);
                break;
        }
    }

    private void OnBackClick(GameObject obj)
    {
        // The leave request is sent and the window closes at once, without waiting for a reply.
        BaseMgrSingleton<MgrTeam>.Instance.ReqTeamRemoveRoom();
        this.OnClose();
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

    private void OnChatSendClick(GameObject obj)
    {
        string text = mono.chatInput.text;
        // Empty input logs an error and keeps the window as is; otherwise the field is cleared
        // before filtering and sending, so the typed text is gone even if the send fails.
        if (string.IsNullOrEmpty(text))
        {
            Debug.LogError("发送内容不允许为空！！！");
            return;
        }
        mono.chatInput.text = string.Empty;
        //数据
        text = WordsFilter.instance.Filter(text, '*');
        BaseMgrSingleton<MgrChat>.Instance.SendChatInfo(text, IO.Operations.SendType.Room);
    }

    private void OnFightClick(GameObject obj)
    {
        // The player's ranking must map to a rank entry, and the team must be non-empty; either
        // failure returns silently.
        RefRank mRefRank = BaseRefDataSingleton<RefRankList>.Instance.GetCurRank(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.PlayerRanking);
        if (mRefRank == null)
            return;
        if (BaseMgrSingleton<MgrTeam>.Instance.teamList.Count == 0)
            return;

        // Stops at the first member who is not ready; in that case a hint is shown and the team
        // manager is asked to prompt the members who are not ready, and no battle request is made.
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

        // The battle type is stored before the room request, and WndWait compares against this
        // stored type when it opens.
        BaseMgrSingleton<MgrTeam>.Instance.SetCurrBattleType((int)BattleType.CustomRoom);
        BaseMgrSingleton<MgrGameRoom>.Instance.ReqTeamAddToRoom((sbyte)BattleType.CustomRoom);        
    }
    void RefreshInfo(params object[] _obj)
    {
        // Refreshes are ignored unless LaunchManager.nowLevel equals 1.
        if (LaunchManager.nowLevel != 1)
            return;

        SetTeamFriendList();
    }

    //被动执行刷新聊天内容
    public void OnRefreshChatList(ChatInfo info)
    {
        // A message arriving while the window is hidden is dropped, not queued.
        if (this.IsShow == false)
            return;

        SubWndChatItem _wndItem = null;
        GameObject obj = null;

        // Below 10 rows a new row is created; at 10 the oldest row (index 0) is reused. For
        // example, the 11th message refills the first row, which is moved to the end of the grid
        // and the list so both stay oldest-first.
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
        // The scrollbar reset is scheduled 0.2 seconds later through the time delegate manager
        // rather than done immediately.
        BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate(TimeDelegateType.UIChatGridPosUpdate, ChatGridPosUpdate, 0.2f);
    }

    public void ChatGridPosUpdate()
    {
        this.mono.Obj_ChatScrollbar.value = 0;
    }
    void SetTeamFriendList()
    {
        // For both toggle types this empty dictionary is replaced by the manager's own; any other
        // type leaves it empty, so every row gets hidden.
        Dictionary<int, TeamFriendInfo> _friendList = new Dictionary<int, TeamFriendInfo>();
        switch (_currTeamToggleType)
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
        // The comparer writes a sort key into each entry's player___ field: status 1 maps to 99,
        // other statuses to themselves, and comparing b to a sorts descending. For example,
        // statuses 0, 1, 3 get keys 0, 99, 3 and sort as 1, 3, 0. The key is stored on the shared
        // info objects themselves.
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
        // The row count is taken before the loop, so rows added inside it don't shift the check.
        // With 5 entries and 3 rows, rows 0 to 2 are refilled and two are created; with 2 entries
        // and 3 rows, row 2 is hidden by the second loop.
        int _itemCount = teamFriendItemList.Count;
        for (int i = 0; i < _Count; i++)
        {
            TeamFriendInfo _teamInfo = _list[i];
            if (i > _itemCount - 1)
            {
                GameObject _obj = CommonFunction.GetItemWnd(mono.friendGrid.gameObject, mono.friendPrefab.gameObject);
                // New rows are activated here, while reused rows need Show because an earlier
                // refresh may have hidden them.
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

    /// <summary>
    /// Wraps each existing slot object from mono.itemList instead of instantiating one, creating a
    /// wrapper for slots that lack one and refreshing the data of the rest.
    /// </summary>
    public void SetTeamItemList()
    {
        for (int i = 0; i < mono.itemList.Count; i++)
        {
            RoomItemInfo _item = mono.itemList[i];
            int _count = itemList.Count;
            if (i > _count - 1)
            {
                SubWndRoomItem _roomItem = new SubWndRoomItem();
                _roomItem.Init(_item.itemMono.gameObject);
                _roomItem.SetData(_item);
                itemList.Add(_roomItem);
            }
            else
            {
                itemList[i].SetData(_item);
            }
        }
    }

    //发送准备
    private void OnClickReadyObj(GameObject obj)
    {
        BaseMgrSingleton<MgrTeam>.Instance.ReqSendReadyInfoToUser(true);
    }
    //取消准备
    private void OnClickCancelReadyObj(GameObject obj)
    {
        BaseMgrSingleton<MgrTeam>.Instance.ReqSendReadyInfoToUser(false);
    }

    public void ShowBtnList(bool _isRoomMaster, bool _isReady)
    {
        // All six buttons are hidden first; the room master then gets fight and the three robot
        // buttons, and everyone else gets exactly one of ready or cancel ready, chosen by
        // _isReady.
        CommonFunction.SetObjActive(mono.fightBtn, false);
        CommonFunction.SetObjActive(mono.btnCancelReady, false);
        CommonFunction.SetObjActive(mono.btnReady, false);
        CommonFunction.SetObjActive(mono.btnAddRobot_1, false);
        CommonFunction.SetObjActive(mono.btnAddRobot_2, false);
        CommonFunction.SetObjActive(mono.btnAddRobot_3, false);
        if (_isRoomMaster)
        {
            CommonFunction.SetObjActive(mono.fightBtn, true);
            CommonFunction.SetObjActive(mono.btnAddRobot_1, true);
            CommonFunction.SetObjActive(mono.btnAddRobot_2, true);
            CommonFunction.SetObjActive(mono.btnAddRobot_3, true);
        }
        else
        {
            if (_isReady)
            {
                CommonFunction.SetObjActive(mono.btnCancelReady, true);
            }
            else
            {
                CommonFunction.SetObjActive(mono.btnReady, true);
            }
        }
    }
}

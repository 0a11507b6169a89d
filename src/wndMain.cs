/*
 * Drives the main menu. It wires each button to open another window or start a battle, and it
 * shows red-dot markers and the latest chat line from data held by the managers. Most
 * window-opening buttons go through MgrTimeDelegate under the UISetAnim type with a 0.2 second
 * delay, often followed by PlayAnim. Battle buttons pass through onCheckReConnect, which either
 * offers to rejoin an unfinished battle through WndReConnect or asks MgrTeam to join a room.
 * OnReConnectOp carries out the rejoin or the fresh start. The window is kept off the UI stack.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WndMain : BaseWndSingleton<WndMain, WndMainMono>
{
    public WndShare wndShare;


    #region OnInit  
    public override void OnInit(GameObject _wnd)
    {
        // Set before calling base.OnInit, so the main window stays off the UI stack.
        isAddUiStack = false;
        base.OnInit(_wnd);

        CommonFunction.SetButtonClick(mono.Btn_Chat, OnChatClick);
        CommonFunction.SetButtonClick(mono.Btn_Mail, OnMailClick);
        CommonFunction.SetButtonClick(mono.Btn_Relation, OnRelationClick);
        CommonFunction.SetButtonClick(mono.Btn_Setting, OnSettingClick);
        CommonFunction.SetButtonClick(mono.Btn_Share, OnShareClick);

        CommonFunction.SetButtonClick(mono.Btn_BattleSignle, OnBattleRank);
        CommonFunction.SetButtonClick(mono.Btn_BattleTeam, OnBattleCustomRoom);
        CommonFunction.SetButtonClick(mono.Btn_battleRobot, OnBattleRobot);
        CommonFunction.SetButtonClick(mono.Btn_Quest, OnQuestClick);
        CommonFunction.SetButtonClick(mono.Btn_Event, OnEventClick);
        CommonFunction.SetButtonClick(mono.Btn_Season, OnSeasonRewardClick);
        CommonFunction.SetButtonClick(mono.Btn_Rank, OnRankClick);
        CommonFunction.SetButtonClick(mono.Btn_Summon, OnSummonClick);
        CommonFunction.SetButtonClick(mono.Btn_Shop, OnShopClick);

        // The chat name stays hidden until SetLastChatLable shows the first message.
        CommonFunction.SetObjActive(mono.Txt_ChatName.gameObject, false);
    }
    #endregion

    #region Overridable Event Functions
    public override void OnOpen()
    {
        base.OnOpen();
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    #endregion

    public void OnSetBattleLock()
    {

        // Acts only in the scene at build index 1; in any other scene the lock markers are left
        // unchanged.
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            // A role level at or above battleLockLevel hides the lock and shows the unlocked
            // effect. A missing UserInfo counts as locked.
            if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo != null && BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleLevel >= MyIOPhotonListener.instance.battleLockLevel) //用于排位、自建房开放等级
            {
                CommonFunction.SetObjActive(mono.objBattleLock, false);
                CommonFunction.SetObjActive(mono.objBattleSFXLock, true);
            }
            else
            {
                CommonFunction.SetObjActive(mono.objBattleLock, true);
                CommonFunction.SetObjActive(mono.objBattleSFXLock, false);
            }
        }

    }

    #region Public Method 

    public void OnSetInfo()
    {
        SetRedTogRelation(BaseMgrSingleton<MgrRelation>.Instance.HasNewFollower());
    }

    public void OnSetRedTogQuest()
    {
        SetRedTogQuest(BaseMgrSingleton<MgrTasks>.Instance.IsHadNewReward());
    }

    #endregion

    #region Button Response

    /// <summary>
    /// 点击聊天
    /// </summary>
    /// <param name="obj"></param>
    void OnChatClick(GameObject obj)
    {
        BaseWndSingleton<WndChat, WndChatMono>.Instance.OnOpen();
    }

    /// <summary>
    /// 点击邮件
    /// </summary>
    /// <param name="obj"></param>
    void OnMailClick(GameObject obj)
    {
        BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate(TimeDelegateType.UISetAnim, () =>
        {
            BaseWndSingleton<WndMail, WndMailMono>.Instance.OnOpen();
            BaseWndSingleton<WndMail, WndMailMono>.Instance.PlayAnim();
        }, 0.2f);
    }

    /// <summary>
    /// 点击关注
    /// </summary>
    /// <param name="obj"></param>
    void OnRelationClick(GameObject obj)
    {
        BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate(TimeDelegateType.UISetAnim, () =>
        {
            BaseWndSingleton<WndRelation, WndRelationMono>.Instance.OnOpen();
            BaseWndSingleton<WndRelation, WndRelationMono>.Instance.PlayAnim();
        }, 0.2f);
    }

    /// <summary>
    /// 点击设置
    /// </summary>
    /// <param name="obj"></param>
    void OnSettingClick(GameObject obj)
    {
        BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate(TimeDelegateType.UISetAnim, () =>
        {
            BaseWndSingleton<WndSetting, WndSettingMono>.Instance.OnOpen();
            BaseWndSingleton<WndSetting, WndSettingMono>.Instance.PlayAnim();
        }, 0.2f);
    }

    /// <summary>
    /// 点击分享
    /// </summary>
    /// <param name="go"></param>
    void OnShareClick(GameObject go)
    {
        // Unlike most other delayed opens, no PlayAnim is called after opening.
        BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate(TimeDelegateType.UISetAnim, () =>
        {
            BaseWndSingleton<WndShare, WndShareMono>.Instance.OnOpen();
        }, 0.2f);
    }

    /// <summary>
    /// 点击社区
    /// </summary>
    /// <param name="obj"></param>
    void OnCommunityClick(GameObject obj)
    {
        Debug.LogError("打开游戏社区！！！" + BaseMgrSingleton<MgrLogin>.Instance.getMIsLoggedIn().ToString());
        if (BaseMgrSingleton<MgrLogin>.Instance.getMIsLoggedIn())
            BaseWndSingleton<WndCommunity, WndCommunityMono>.Instance.OnOpen();
    }


    /// <summary>
    /// 点击匹配
    /// </summary>
    /// <param name="obj"></param>
    void OnBattleRank(GameObject obj)
    {
        // The BattleType is passed as an int, and onCheckReConnect stores it in MgrTeam as the
        // current battle type before any room request.
        onCheckReConnect((int)BattleType.Rank);
    }
    /// <summary>
    /// 点击自建房
    /// </summary>
    /// <param name="obj"></param>
    void OnBattleCustomRoom(GameObject obj)
    {
        onCheckReConnect((int)BattleType.CustomRoom);
    }
    /// <summary>
    /// 点击单机战斗
    /// </summary>
    /// <param name="obj"></param>
    void OnBattleRobot(GameObject obj)
    {
        // With no UserInfo nothing happens. Below battleLockLevel, a hint shows the required level
        // instead of starting a battle.
        if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo != null)
            if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleLevel >= MyIOPhotonListener.instance.battleLockLevel)//用于单机等级开放
            {
                onCheckReConnect((int)BattleType.Warlock);
            }
            else
            {
                CommonFunction.ShowHit("TheLvlIsNoLock", MyIOPhotonListener.instance.battleLockLevel.ToString());
            }

    }

    /// <summary>
    /// 点击进入比赛
    /// </summary>
    /// <param name="_battleType"></param>
    void onCheckReConnect(int _battleType)
    {
        // Does nothing until both the Photon listener and the logged-in user info exist.
        if (MyIOPhotonListener.instance == null || BaseMgrSingleton<MgrLogin>.Instance.UserInfo == null)
            return;
        // Proceeds when the guide is off globally or the user's IsOpenGuid is not 1. The click
        // does nothing only when both report the guide as on.
        if (!MyIOPhotonListener.instance.IsOpenGuid || BaseMgrSingleton<MgrLogin>.Instance.UserInfo.IsOpenGuid != 1)
        {
            BaseMgrSingleton<MgrTeam>.Instance.SetCurrBattleType(_battleType);
            // Offers a reconnect only when the last battle was not Warlock, has a creation time
            // and a room name, and is still within time. For example, created at 1000 with
            // GameTimeSet 600 and IgnoreReconnectTime 60 gives 1540, so a server time of 1500
            // offers a reconnect and 1600 joins a new room.
            if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo.LastBattleRoomType != (int)BattleType.Warlock
            && BaseMgrSingleton<MgrLogin>.Instance.UserInfo.LastBattleCreatedDate > 0
            && !string.IsNullOrEmpty(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.LastBattleRoomName)
            && BaseMgrSingleton<MgrLogin>.Instance.UserInfo.LastBattleCreatedDate + LaunchManager.instance.GameTimeSet - LaunchManager.instance.IgnoreReconnectTime > BaseMgrSingleton<MgrLogin>.Instance.serverTime)
            {
                // Flags that a reconnect is allowed, then lets the player choose in the reconnect
                // window.
                BaseMgrSingleton<MgrTeam>.Instance.SetIsCanConnect(true);
                BaseWndSingleton<WndReConnect, WndReConnectMono>.Instance.OnOpen();
            }
            else
            {
                BaseMgrSingleton<MgrTeam>.Instance.ReqTeamAddRoom();
            }
        }
    }


    /// <summary>
    /// 重连操作
    /// </summary>
    /// <param name="_isReConnect">true为重连----false为新开</param>
    public void OnReConnectOp(bool _isReConnect)
    {

        if (_isReConnect)
        {
            // Rejoining restores the last room's battle type as the current type before joining.
            BaseMgrSingleton<MgrTeam>.Instance.SetCurrBattleType(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.LastBattleRoomType);
            // A PlayerPrefs value of 1 stored under the user's id selects ReJoinRoom, which
            // returns to the room as the same actor. Otherwise a plain JoinRoom is used and the
            // reconnect flag is cleared. A missing key reads as 0, so it takes the JoinRoom path.
            if (PlayerPrefs.GetInt(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id.ToString()) == 1)
            {
                PhotonNetwork.ReJoinRoom(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.LastBattleRoomName);
            }
            else
            {
                BaseMgrSingleton<MgrTeam>.Instance.SetIsCanConnect(false);
                PhotonNetwork.JoinRoom(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.LastBattleRoomName);
            }
            // The wait window opens with its cancel button hidden, so the player cannot back out
            // while the join is pending.
            BaseWndSingleton<WndWait, WndWaitMono>.Instance.OnOpen();
            LaunchManager.instance.SetWaitTime();
            BaseWndSingleton<WndWait, WndWaitMono>.Instance.SetBtnCancelVisible(false);
        }
        else
        {
            BaseMgrSingleton<MgrTeam>.Instance.SetIsCanConnect(false);
            // A fresh start requests a room only when InGuidLargeLevel is not 1 and the current
            // battle type is not 0.
            if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo.InGuidLargeLevel != 1
            && BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType() != 0)
            {
                BaseMgrSingleton<MgrTeam>.Instance.ReqTeamAddRoom();
            }
        }
    }


    /// <summary>
    /// 点击每日任务
    /// </summary>
    /// <param name="obj"></param>
    void OnQuestClick(GameObject obj)
    {
        BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate(TimeDelegateType.UISetAnim, () =>
        {
            // When IsCloseTask is set, the click shows a not-yet-open hint instead of opening the
            // quest window.
            if (BaseMgrSingleton<MgrFunctionClose>.Instance.IsCloseTask)
            {
                CommonFunction.ShowHint("该系统暂未开放，敬请期待");
            }
            else
            {
                BaseWndSingleton<WndDailyQuest, WndDailyQuestMono>.Instance.OnOpen();
            }
        }, 0.2f);
    }

    /// <summary>
    /// 点击每日签到
    /// </summary>
    /// <param name="obj"></param>
    void OnEventClick(GameObject obj)
    {
        BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate(TimeDelegateType.UISetAnim, () =>
        {
            BaseWndSingleton<WndEvent, WndEventMono>.Instance.OnOpen();
            BaseWndSingleton<WndEvent, WndEventMono>.Instance.PlayAnim();
        }, 0.2f);
    }

    /// <summary>
    /// 点击赛季奖励
    /// </summary>
    /// <param name="go"></param>
    void OnSeasonRewardClick(GameObject go)
    {
        // Opens at once, without the 0.2 second delay that most other buttons use.
        BaseWndSingleton<WndSeasonReward, WndSeasonRewardMono>.Instance.OnOpen();
    }

    /// <summary>
    /// 点击 举报
    /// </summary>
    /// <param name="obj"></param>
    void OnReportClick(GameObject obj)
    {
        BaseWndSingleton<WndReport, WndReportMono>.Instance.OnOpen();
    }

    /// <summary>
    /// 点击排行榜
    /// </summary>
    /// <param name="obj"></param>
    void OnRankClick(GameObject obj)
    {
        BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate(TimeDelegateType.UISetAnim, () =>
        {
            // When IsCloseRank is set, a hint replaces the rank window and its animation.
            if (BaseMgrSingleton<MgrFunctionClose>.Instance.IsCloseRank)
            {
                CommonFunction.ShowHint("该系统暂未开放，敬请期待");
            }
            else
            {
                BaseWndSingleton<WndRank, WndRankMono>.Instance.OnOpen();
                BaseWndSingleton<WndRank, WndRankMono>.Instance.PlayAnim();
            }
        }, 0.2f);

    }

    /// <summary>
    /// 点击招募
    /// </summary>
    /// <param name="obj"></param>
    void OnSummonClick(GameObject obj)
    {

    }

    /// <summary>
    /// 点击商城
    /// </summary>
    /// <param name="obj"></param>
    void OnShopClick(GameObject obj)
    {

    }
    #endregion


    #region Public Method

    /// <summary>
    /// 刷新主界面聊天
    /// </summary>
    /// <param name="_info"></param>
    public void SetLastChatLable(ChatInfo _info)
    {
        // Activates the name only if it is inactive, so the first message to arrive reveals the
        // chat line.
        if (!mono.Txt_ChatName.gameObject.activeSelf)
        {
            CommonFunction.SetObjActive(mono.Txt_ChatName.gameObject, true);
        }
        CommonFunction.SetText(mono.Txt_ChatName, _info.sendName);
        CommonFunction.SetText(mono.Txt_ChatContent, _info.sendMsg);
        // For invitations, the localized BattleInvite text overwrites the raw message content set
        // just above.
        if (_info.sendType == IO.Operations.SendType.Invite)
        {
            CommonFunction.SetText(mono.Txt_ChatContent, BaseRefDataSingleton<RefLanguageList>.Instance.GetLanguage("BattleInvite"));
        }
    }

    /// <summary>
    /// 设置是否显示关注红点
    /// </summary>
    /// <param name="isShow"></param>
    public void SetRedTogRelation(bool isShow)
    {
        CommonFunction.SetObjActive(mono.Obj_RedTogRelation, isShow);
    }

    /// <summary>
    /// 设置是否显示任务红点
    /// </summary>
    /// <param name="isShow"></param>
    public void SetRedTogQuest(bool isShow)
    {
        CommonFunction.SetObjActive(mono.Obj_RedTogQuest, isShow);
    }

    public void SetRedTogMail()
    {
        // Unlike the relation and quest setters, this one queries MgrMail itself rather than
        // taking a flag.
        CommonFunction.SetObjActive(mono.Obj_RedTogMail, BaseMgrSingleton<MgrMail>.Instance.isHadUnReadMail());
    }
    /// <summary>
    /// 设置签到红点
    /// </summary>
    public void SetRedTogEvent()
    {
        CommonFunction.SetObjActive(mono.Obj_RedTogEvent, BaseMgrSingleton<MgrEvent>.Instance.IsHadNewSign());
    }

    /// <summary>
    /// 刷新消息红点
    /// </summary>
    public void UpdatePrivateChatIsNew()
    {
        // Shows the chat red dot exactly when MgrChat reports unread private chat, and hides it
        // otherwise.
        if (BaseMgrSingleton<MgrChat>.Instance.PrivateChatHasNotRead())
        {
            CommonFunction.SetObjActive(mono.Obj_RedTogChat, true);
        }
        else
        {
            CommonFunction.SetObjActive(mono.Obj_RedTogChat, false);
        }
    }

    #endregion

}

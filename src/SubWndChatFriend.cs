/*
 * Runs the private-chat panel, which has a pooled list of friend rows and a pooled list of message
 * bubbles for the selected friend. Show clears the selection, subscribes RefreshInfo to the
 * UIRefreshPrivateChatInfo broadcast and builds the friend rows from MgrChat's friend list; Hide
 * drops that subscription. Clicking a friend row runs the row's stored action, which lands in
 * OnClickFriendItem; that records the selection and rebuilds the bubbles from MgrChat's message
 * list. SubWndChatFriendItem draws one friend, and SubWndChatItem draws one bubble for public or
 * private chat. Surplus rows and bubbles are hidden and kept for reuse on the next build.
 */
using IO.Operations;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 私聊界面
/// </summary>
public class SubWndChatFriend : BaseSubWndItem<WndChatFriendMono>
{
    /// <summary>
    ///建立列表
    /// </summary>
    public List<SubWndChatFriendItem> _friendList;
    /// <summary>
    /// 聊天项列表
    /// </summary>
    List<SubWndChatItem> MyChatList;
    /// <summary>
    /// 其他玩活动项都用这个列表，不区分是谁发的了
    /// </summary>
    List<SubWndChatItem> OtherChatList;
    /// <summary>
    /// 当前聊天好友项
    /// </summary>
    SubWndChatFriendItem _curChatFriendItem;
    /// <summary>
    /// 当前聊天好友信息
    /// </summary>
    public ChatFriendInfo _curChatFriendInfo;

    /// <summary>
    /// Creates the three empty pools. It must run before Show, because ShowData and
    /// ShowPrivateChatInfoList index into them. MyChatList holds right-side bubbles for the
    /// logged-in user's messages, and OtherChatList holds left-side bubbles for every other sender.
    /// </summary>
    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
        _friendList = new List<SubWndChatFriendItem>();
        MyChatList = new List<SubWndChatItem>();
        OtherChatList = new List<SubWndChatItem>();
    }
    public override void Hide()
    {
        base.Hide();
        // Unsubscribes so that broadcasts arriving while the panel is hidden no longer rebuild its
        // bubbles; Show subscribes again.
        MgrBroadCast.UnReginBroadCast(BroadCastType.UIRefreshPrivateChatInfo);
    }
    public override void Show()
    {
        base.Show();
        // Clearing the selection and the name text makes the ShowPrivateChatInfoList call below
        // take its no-friend branch and hide every bubble, so a reopened panel stays empty until a
        // friend is clicked.
        _curChatFriendInfo = null;
        _curChatFriendItem = null;
        
        CommonFunction.SetText(mono.curSelectUserName, string.Empty);

        MgrBroadCast.ReginBroadCast(BroadCastType.UIRefreshPrivateChatInfo, RefreshInfo);

        ShowData();
        ShowPrivateChatInfoList();
    }
    /// <summary>
    /// 替换数据之后  显示界面 初始化界面默认选中朋友界面，且显示第二项聊天界面
    /// </summary>
    public void ShowData()
    {
        CommonFunction.SetObjActive(mono.objNotFriends, false);
        List<ChatFriendInfo> list = MgrChat.Instance._privateFriendList;
        // Rows are matched to friends by index. With 5 friends and 3 pooled rows, rows 0–2 are
        // reused and rows 3 and 4 are created; a later call with 2 friends reuses rows 0–1 and
        // hides row 2 in the loop after this one.
        int total = list.Count;
        int showCount = _friendList.Count;

        int curShowCount = 0;

        // An empty friend list shows the placeholder object, which the first line of this method
        // otherwise keeps hidden.
        if (total == 0)
        {
            CommonFunction.SetObjActive(mono.objNotFriends, true);
        }

        for (int i = 0; i < total; i++)
        {
            ChatFriendInfo cfi = list[i];

            if (i > showCount - 1)
            {
                // GetItemWnd gives a new row object from the objItem template under objGrid. The
                // wrapper is initialised, shown and bound to this friend before it joins the pool.
                GameObject _obj = CommonFunction.GetItemWnd(mono.objGrid.gameObject, mono.objItem.gameObject);
                SubWndChatFriendItem tempItem = new SubWndChatFriendItem();
                tempItem.Init(_obj);
                tempItem.Show();
                System.Action<SubWndChatFriendItem, ChatFriendInfo> d = (_param1, _param2) => {
                    OnClickFriendItem(_param1, _param2);
                };
                tempItem.SetData(d, tempItem, cfi);
                _friendList.Add(tempItem);
            }
            else
            {
                _friendList[i].Show();
                // SetData only replaces the stored click action when it is given a non-null one. A
                // reused row that already has an action is passed null and keeps it, while a row
                // without one receives a new callback.
                if (_friendList[i]._curAction == null)
                {
                    System.Action<SubWndChatFriendItem, ChatFriendInfo> d = (_param1, _param2) => {
                        OnClickFriendItem(_param1, _param2);
                    };
                    _friendList[i].SetData(d, _friendList[i], cfi);
                }
                else
                {
                    _friendList[i].SetData(null, _friendList[i], cfi);
                }
            }
        }
        // Rows beyond the current friend count stay in the pool but are hidden.
        for (int i = total; i < showCount; i ++)
        {
            _friendList[i].Hide();
        }

        CommonFunction.SetText(mono.sumFriendCount, total.ToString());
        CommonFunction.SetText(mono.curFriendCount, curShowCount.ToString());
    }
    /// <summary>
    /// 点击好友项的时候展示聊天界面，且发送讯息的界面显示出来
    /// </summary>
    /// <param name="_item"></param>
    /// <param name="_chatFriendInfo"></param>
    void OnClickFriendItem(SubWndChatFriendItem _item, ChatFriendInfo _chatFriendInfo)
    {
        // Only one row shows the selection toggle: the previous row's toggle is switched off
        // before the clicked row's toggle is switched on.
        if (_curChatFriendItem != null)
        {
            _curChatFriendItem.SetTogVisible(false);
        }
        _item.SetTogVisible(true);
        // The send-message area belongs to the WndChat window and is only shown when that window
        // is open.
        if (BaseWndSingleton<WndChat, WndChatMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndChat, WndChatMono>.Instance.ShowSendChatObj(true);
        }
        _curChatFriendItem = _item;
        _curChatFriendInfo = _chatFriendInfo;
        CommonFunction.SetText(mono.curSelectUserName, _chatFriendInfo.roleName);
        // This must come after _curChatFriendInfo is set, because the bubble list filters on it.
        ShowPrivateChatInfoList();
    }
    /// <summary>
    /// 原声模拟点击 打开私聊界面
    /// </summary>
    /// <param name="_item"></param>
    public void OnSetFriendItem(SubWndChatFriendItem _item)
    {
        // Runs the row's click path without a button press. It does nothing if the row has no
        // stored action, and unlike a real press it plays no sound.
        _item.OnClick(null);
    }
    void RefreshInfo(params object[] _obj)
    {
        // Registered as the broadcast handler in Show. When a friend is selected, their messages
        // are marked read before the bubbles are rebuilt, since the panel is showing them.
        if (_curChatFriendInfo != null)
        {
            MgrChat.Instance.PrivateChatReadBySendUserId(_curChatFriendInfo.userId);
        }
        ShowPrivateChatInfoList();
    }
    /// <summary>
    /// 每次显示信息的时候都要显示聊天信息的
    /// </summary>
    void ShowPrivateChatInfoList()
    {
        if (_curChatFriendInfo != null)
        {
            // Collects every non-null message sent to or from the selected friend, in MgrChat's
            // list order. The Contains check stops an entry that appears twice in that list from
            // producing two bubbles.
            List<PrivateChatInfo> tempList = new List<PrivateChatInfo>();
            for (int i = 0; i < MgrChat.Instance._privateChatList.Count; i++)
            {
                PrivateChatInfo pci = MgrChat.Instance._privateChatList[i];
                if (pci == null)
                {
                    continue;
                }

                if (pci.toUserId == _curChatFriendInfo.userId || pci.sendUserId == _curChatFriendInfo.userId)
                {
                    if (!tempList.Contains(pci))
                    {
                        tempList.Add(pci);
                    }
                }
            }

            // The two bubble pools are filled independently, each with its own counter. For
            // messages [mine, friend's, mine], myCount ends at 2 and otherCount at 1, so
            // MyChatList[0..1] and OtherChatList[0] are used, and any later entries in either pool
            // are hidden afterwards.
            int otherCount = 0, myCount = 0;
            int otherTotal = OtherChatList.Count;
            int myTotal = MyChatList.Count;
            for (int i = 0; i < tempList.Count; i++)
            {
                PrivateChatInfo pci = tempList[i];
                // Messages whose sender is the logged-in user use the right-hand template;
                // messages from any other sender use the left-hand template.
                if (pci.sendUserId == MgrLogin.Instance.UserInfo.Id)
                {
                    if (myCount > myTotal - 1)
                    {
                        GameObject _obj = CommonFunction.GetItemWnd(mono.objChatParents.gameObject, mono.objRightPrefab.gameObject);
                        SubWndChatItem tempItem = new SubWndChatItem();
                        tempItem.Init(_obj);
                        tempItem.Show();
                        tempItem.SetPrivateChatInfo(pci);
                        MyChatList.Add(tempItem);
                    }
                    else
                    {
                        MyChatList[myCount].Show();
                        MyChatList[myCount].SetPrivateChatInfo(pci);
                    }
                    myCount++;
                }
                else
                {
                    if (otherCount > otherTotal - 1)
                    {
                        GameObject _obj = CommonFunction.GetItemWnd(mono.objChatParents.gameObject, mono.objLeftPrefab.gameObject);
                        SubWndChatItem tempItem = new SubWndChatItem();
                        tempItem.Init(_obj);
                        tempItem.Show();
                        tempItem.SetPrivateChatInfo(pci);
                        OtherChatList.Add(tempItem);
                    }
                    else
                    {
                        OtherChatList[otherCount].Show();
                        OtherChatList[otherCount].SetPrivateChatInfo(pci);
                    }
                    otherCount++;
                }
                // Schedules ChatGridPosUpdate 0.2 seconds later so that the scrollbar is set again
                // after a delay. This registration runs once for each message shown.
                MgrTimeDelegate.Instance.OnReginTimeDelegate(TimeDelegateType.UIChatGridPosUpdate, ChatGridPosUpdate, 0.2f, false);
            }

            for (int i = myCount; i < myTotal; i++)
            {
                MyChatList[i].Hide();
            }
            for (int i = otherCount; i < otherTotal; i++)
            {
                OtherChatList[i].Hide();
            }

            // Sets the scrollbar position at once; the delayed call repeats it.
            mono.objChatScrollbar.value = 0;
        }
        else
        {
            // With no friend selected, all pooled bubbles in both lists are hidden.
            int otherTotal = OtherChatList.Count;
            int myTotal = MyChatList.Count;
            for (int i = 0; i < myTotal; i++)
            {
                MyChatList[i].Hide();
            }
            for (int i = 0; i < otherTotal; i++)
            {
                OtherChatList[i].Hide();
            }
        }
    }
    /// <summary>
    /// 由于界面的显示和UIGRID SCROLLVIEW 的时间可能会超前，这里做个延时
    /// </summary>
    public void ChatGridPosUpdate()
    {
        mono.objChatScrollbar.value = 0;
    }
}

/// <summary>
/// 朋友界面的个人项
/// </summary>
public class SubWndChatFriendItem : BaseSubWndItem<WndChatFriendItemMono>
{
    public ChatFriendInfo _curChatFriendInfo;
    public SubWndChatFriendItem _curChatItem;
    public System.Action<SubWndChatFriendItem, ChatFriendInfo> _curAction;

    /// <summary>
    /// Removing existing listeners first stops repeated Init calls on the same object from stacking
    /// handlers. Each press plays a sound through MgrMusic and then runs OnClick.
    /// </summary>
    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
        _baseWnd.GetComponent<Button>().onClick.RemoveAllListeners();
        _baseWnd.GetComponent<Button>().onClick.AddListener(() => {
            MgrMusic.Instance.SoundPlayShot(3, 1f);
            OnClick(_baseWnd);
        });
    }
    public override void Hide()
    {
        base.Hide();
    }
    public override void Show()
    {
        base.Show();
    }
    /// <summary>
    /// 点击事件
    /// </summary>
    /// <param name="go"></param>
    public void OnClick(GameObject go)
    {
        // Only rows that have received a click action react. The action runs first, so
        // OnClickFriendItem sees the row before its messages are marked read; after that, the
        // row's unread marker is hidden.
        if (_curAction != null)
        {
            _curAction.Invoke(_curChatItem, _curChatFriendInfo);
            MgrChat.Instance.PrivateChatReadBySendUserId(_curChatFriendInfo.userId);
            CommonFunction.SetObjActive(mono.objNewMessage, false);
        }
    }
    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="action"></param>
    /// <param name="_item"></param>
    /// <param name="_chatFriendInfo"></param>
    public void SetData(System.Action<SubWndChatFriendItem, ChatFriendInfo> action, SubWndChatFriendItem _item, ChatFriendInfo _chatFriendInfo)
    {
        // The row argument is stored and later passed back to the action, so the handler knows
        // which row to mark as selected.
        _curChatFriendInfo = _chatFriendInfo;
        _curChatItem = _item;
        // A null action leaves the previous one in place; ShowData relies on this when refreshing
        // a reused row.
        if (action != null)
        {
            _curAction = action;
        }
        // The unread marker reflects MgrChat's state for this friend at the moment of the call.
        bool _b = MgrChat.Instance.PrivateChatHasNotReadByUserId(_chatFriendInfo.userId);
        if (_b)
        {
            CommonFunction.SetObjActive(mono.objNewMessage, true);
        }
        else
        {
            CommonFunction.SetObjActive(mono.objNewMessage, false);
        }

        CommonFunction.SetText(mono.txtUserName, _chatFriendInfo.roleName);
        CommonFunction.SetText(mono.txtUserLvl, _chatFriendInfo.userLvl.ToString());
        CommonFunction.SetIcon(mono.imgUserIcon, _chatFriendInfo.roleIcon);
        // Without rank data the rank icon is left as it was, which on a reused row can be the
        // previous friend's icon.
        if (_chatFriendInfo._refRank != null)
        {
            CommonFunction.SetIcon(mono.imgUserRankIcon, _chatFriendInfo._refRank.rankIconName);
        }

        // Each refresh hides the selection toggle. Rebuilding the list through ShowData therefore
        // clears the visible selection, even though the panel still holds the selected row.
        CommonFunction.SetObjActive(mono.togChoose, false);

        // Exactly one status indicator ends up visible: online, offline, or objPlay for any other
        // status value.
        CommonFunction.SetObjActive(mono.objPlay, false);
        CommonFunction.SetObjActive(mono.objOnLine, false);
        CommonFunction.SetObjActive(mono.objOffLine, false);
        switch (_chatFriendInfo.userStatus)
        {
            case PlayerStatus.OnLine:
                CommonFunction.SetObjActive(mono.objOnLine, true);
                break;
            case PlayerStatus.OffLine:
                CommonFunction.SetObjActive(mono.objOffLine, true);
                break;
            default:
                CommonFunction.SetObjActive(mono.objPlay, true);
                break;
        }
    }
    public void SetTogVisible(bool _bol)
    {
        CommonFunction.SetObjActive(mono.togChoose, _bol);
    }
}

/// <summary>
/// 聊天界面的聊天项
/// </summary>
public class SubWndChatItem : BaseSubWndItem<WndChatItemMono>
{
    string RoleName;
    ChatInfo info;

    /// <summary>
    /// Clicking the whole bubble goes to _onClick, which acts only if SetData has given the bubble
    /// a ChatInfo.
    /// </summary>
    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
        CommonFunction.SetButtonClick(mono.gameObject, _onClick);
    }
    /// <summary>
    /// Used for non-private chat entries. It stores the ChatInfo that both click handlers read;
    /// SetPrivateChatInfo does not, so bubbles filled only with private messages ignore clicks.
    /// </summary>
    public void SetData(ChatInfo _info)
    {
        info = _info;
        RoleName = _info.sendName;
        CommonFunction.SetText(mono.Tex_Name, _info.sendName);
        CommonFunction.SetText(mono.Tex_Content, _info.sendMsg);

        // Invite messages replace the sent text with the localised BattleInvite string.
        if (_info.sendType == SendType.Invite)
        {
            CommonFunction.SetText(mono.Tex_Content, BaseRefDataSingleton<RefLanguageList>.Instance.GetLanguage("BattleInvite"));
        }
        // The rank text and icon are optional on this template and are only set when present. The
        // icon is also wired to open the sender's profile.
        if (mono.Tex_Rank != null)
        {
            CommonFunction.SetText(mono.Tex_Rank, CommonFunction.GetRankShowDes(_info.sendLvl));
        }
        if (mono.Img_Icon != null)
        {
            CommonFunction.SetIcon(mono.Img_Icon, _info.userIcon);
            CommonFunction.SetButtonClick(mono.Img_Icon.gameObject, OnShowPlayerInfo);
        }

        CommonFunction.SetObjActive(mono.Obj_Man, false);
        CommonFunction.SetObjActive(mono.Obj_Women, false);
        CommonFunction.SetObjActive(mono.Obj_Secret, false);
        // Unknown and any value outside the enum both show Obj_Secret.
        switch (_info.userSex)
        {
            case UserSexType.Man:
                CommonFunction.SetObjActive(mono.Obj_Man, true);
                break;
            case UserSexType.Women:
                CommonFunction.SetObjActive(mono.Obj_Women, true);
                break;
            case UserSexType.Unknown:
                CommonFunction.SetObjActive(mono.Obj_Secret, true);
                break;
            default:
                CommonFunction.SetObjActive(mono.Obj_Secret, true);
                break;
        }
    }
    /// <summary>
    /// Fills a bubble from a private message. The rank label shows the name from _refRank, and the
    /// integer sex value is cast to UserSexType to choose among the same three indicators as
    /// SetData.
    /// </summary>
    public void SetPrivateChatInfo(PrivateChatInfo _info)
    {
        CommonFunction.SetText(mono.Tex_Name, _info.sendRoleName);
        CommonFunction.SetText(mono.Tex_Content, _info.sendContent);
        
        CommonFunction.SetIcon(mono.Img_Icon, _info.sendRoleIcon);
        CommonFunction.SetText(mono.Tex_Rank, _info._refRank.rankName);

        CommonFunction.SetObjActive(mono.Obj_Man, false);
        CommonFunction.SetObjActive(mono.Obj_Women, false);
        CommonFunction.SetObjActive(mono.Obj_Secret, false);
        switch ((UserSexType)_info.sendUserSex)
        {
            case UserSexType.Man:
                CommonFunction.SetObjActive(mono.Obj_Man, true);
                break;
            case UserSexType.Women:
                CommonFunction.SetObjActive(mono.Obj_Women, true);
                break;
            case UserSexType.Unknown:
                CommonFunction.SetObjActive(mono.Obj_Secret, true);
                break;
            default:
                CommonFunction.SetObjActive(mono.Obj_Secret, true);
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
    void OnShowPlayerInfo(GameObject obj)
    {
        // Looks up the sender by numeric id. Once the response arrives, it fills WndPlayer with
        // MgrUser's latest search result.
        MgrUser.Instance.RequestUserInfo(info.userId.ToString(), (int)UserSearchType.UserID, () => {
            WndPlayer.Instance.SetInfo(MgrUser.Instance.curSearchUserInfo);
        });
    }

    void _onClick(GameObject obj)
    {
        if(info != null)
        {
            // Answers an invite with InviteEnter, passing the inviting user, room and room type
            // carried by the stored ChatInfo.
            MgrTeam.Instance.ResTeamInviteTo((int)IO.Operations.InviteType.InviteEnter, info.InviteUserId, info.InviteRoomId, info.InviteRoomType);
        }
    }
}

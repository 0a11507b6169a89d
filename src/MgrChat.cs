/*
 * Holds the client's chat state: private-chat friends and messages, horn messages, and the last
 * world chat line. It routes server chat replies into the chat, main, team, room and shop windows.
 * Init and InitLogout recreate the lists, and Init also asks the server for the private-chat
 * friend list. Send methods build JSON requests on the MyChats or MyPrivateChat operation codes.
 * The handlers parse replies, update lists or read flags, and refresh the chat window in several
 * places only when it is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using IO.Operations;

public class MgrChat : BaseMgrSingleton<MgrChat>
{
    /// <summary>
    /// Set only for messages that are neither invites nor room messages, and only when the sender
    /// is not blacklisted. It feeds the main window's last-chat label.
    /// </summary>
    public ChatInfo lastChatInfo;
    public List<ChatFriendInfo> _privateFriendList;                    //私聊列表
    public List<PrivateChatInfo> _privateChatList;	                   //私聊内容


    /// <summary>
    /// Received horn messages are appended here unless there is no UserInfo or its IsOpenGuid is 1.
    /// </summary>
    public List<ChatHornInfo> _chatHornInfoList;          //路飞传收听


    public void Init()
    {
        lastChatInfo = null;
        this._privateFriendList = new List<ChatFriendInfo>();
        this._privateChatList = new List<PrivateChatInfo>();
        

        this._chatHornInfoList = new List<ChatHornInfo>();
        // Only Init requests the friend list; InitLogout just empties the state.
        ReqGetPrivateChatFriendList();

        
    }

    public void InitLogout()
    {
        lastChatInfo = null;
        this._privateFriendList = new List<ChatFriendInfo>();
        this._privateChatList = new List<PrivateChatInfo>();
        this._chatHornInfoList = new List<ChatHornInfo>();
    }


    #region 私聊

    /// <summary>
    ///获取私聊好友列表
    /// </summary>
    public void ReqGetPrivateChatFriendList()
    {
        JsonValue json = new JsonValue();
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyPrivateChat, IO.Operations.MySubOperationCode.GetList, json, true);
    }

    /// <summary>
    /// 设置私聊好友列表
    /// </summary>
    /// <param name="json"></param>
    public void SetPrivateChatFriendList(JsonValue json)
    {
        this._privateFriendList.Clear();
        for (int i = 0, len = json.GetLength(); i < len; i++)
        {
            JsonValue itemObj = json.Get(i);
            if (itemObj.IsNull())
            {
                continue;
            }

            ChatFriendInfo info = new ChatFriendInfo(itemObj);
            // Duplicates, as judged by the list's Contains, are added only once.
            if (!this._privateFriendList.Contains(info))
            {
                this._privateFriendList.Add(info);
            }
        }


        // Sorts by userStatus, highest first. For example, statuses 0, 2, 1 become 2, 1, 0.
        // List.Sort is not stable, so friends with equal status may change order.
        this._privateFriendList.Sort((ChatFriendInfo a, ChatFriendInfo b) =>
        {
            return b.userStatus.CompareTo(a.userStatus);
        });
        BaseWndSingleton<WndChat, WndChatMono>.Instance.OnShowPrivateFriendList();
    }
    /// <summary>
    /// Linear scan by userId, returning true on the first match.
    /// </summary>
    public bool PrivateFriendInfoHasByUserId(int _userId)
    {
        for (int i = 0; i < this._privateFriendList.Count; i++)
        {
            ChatFriendInfo info = this._privateFriendList[i];
            if (info.userId == _userId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 发送路飞传信息
    /// </summary>
    /// <param name="_content">聊天内容</param>
    public void SendHornInfo(string _content)
    {
        JsonValue json = new JsonValue();

        json.Add("sendMsg", _content);

        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyChats, IO.Operations.MySubOperationCode.UpdateItem, json, false);
    }

    public void GetHornInfoSuccess(JsonValue _json)
    {

        if (_json.GetLength() > 0)
        {
            // Only the first element's result is read, and 1 means success. An empty reply does
            // nothing.
            int result = _json.Get(0).Get("result").GetInt();

            if (result == 1)
            {
                // On success, one of item 108 is deducted locally if any are held. The chat window
                // then reloads and the shop's buff list refreshes, all inside that check.
                ItemInfo valDailItemInfo = BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId(108);
                if (valDailItemInfo != null && valDailItemInfo.count > 0)
                {
                    valDailItemInfo.count--;
					
					
					// The flag is cleared before OnLoadData so the reload sees it as closed.
					BaseWndSingleton<WndChat, WndChatMono>.Instance._horeIsOpen = false;
					BaseWndSingleton<WndChat, WndChatMono>.Instance.OnLoadData();

                    BaseWndSingleton<WndShop, WndShopMono>.Instance.mono.BuffShop.RefreshData();
                }
            }
            else
            {
                // Any result other than 1 shows the hint keyed "HaveNeedHorn".
                CommonFunction.ShowHint("HaveNeedHorn");
            }
        }
    }

    /// <summary>
    /// 收到路飞传信息
    /// </summary>
    /// <param name="_json">消息内容</param>
    public void ReceiveHornInfoSuccess(JsonValue _json)
    {
        ChatHornInfo info = new ChatHornInfo(_json);
        if (info != null)
        {
            if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo != null && BaseMgrSingleton<MgrLogin>.Instance.UserInfo.IsOpenGuid != 1)
                this._chatHornInfoList.Add(info);
        }


    }

    public void ReceiveNoticeInfoSuccess(JsonValue _json)
    {
        if (!_json.IsNull())
        {
            if (!string.IsNullOrEmpty(_json.Get("NoticeContent").GetString()))
            {
                // A notice is shown only while the active scene has build index 1. Otherwise it is
                // dropped.
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1)
                {
                    if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo != null && BaseMgrSingleton<MgrLogin>.Instance.UserInfo.IsOpenGuid != 1)
                    {
                        BaseWndSingleton<WndLoopText, WndLoopTextMono>.Instance.OnOpen();
                        BaseWndSingleton<WndLoopText, WndLoopTextMono>.Instance.OnData(_json.Get("NoticeContent").GetString());
                        // The loop-text window opens in either case. When the main window is
                        // inactive, it is hidden through CanvasGroup alpha 0 instead of being
                        // closed.
                        if (!MgrMain.instance.wndMono.wndMainMono.gameObject.activeSelf)
                        {
                            MgrMain.instance.wndMono.wndLoopTextMono.GetComponent<UnityEngine.CanvasGroup>().alpha = 0;
                        }
                        else
                        {
                            MgrMain.instance.wndMono.wndLoopTextMono.GetComponent<UnityEngine.CanvasGroup>().alpha = 1;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 发送聊天信息
    /// </summary>
    /// <param name="_content">聊天内容</param>
    public void SendChatInfo(string _content)
    {
        JsonValue json = new JsonValue();
        // This overload always sends sendType 0. The overload that takes a SendType sends the
        // given channel.
        json.Add("sendType", (byte)0);
        json.Add("sendMsg", _content);
        json.Add("toName", string.Empty);

        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyChats, IO.Operations.MySubOperationCode.AddItem, json, false);
    }

    /// <summary>
    /// 发送私聊信息
    /// </summary>
    /// <param name="_content">内容</param>
    /// <param name="_info">好友信息</param>
    public void SendPrivateChatInfo(string _content, ChatFriendInfo _info)
    {
        JsonValue json = new JsonValue();
        // Sender details are copied from the current login's UserInfo, so this requires a
        // logged-in user.
        json.Add("toUserId", _info.userId);
        json.Add("sendUserId", BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id);
        json.Add("sendUserName", BaseMgrSingleton<MgrLogin>.Instance.UserInfo.UserName);
        json.Add("sendRoleName", BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleName);
        json.Add("sendRoleIcon", BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleIcon);
        json.Add("sendUserRank", BaseMgrSingleton<MgrLogin>.Instance.UserInfo.PlayerRanking);
        json.Add("sendUserSex", (int)BaseMgrSingleton<MgrLogin>.Instance.UserInfo.userSex);
        json.Add("sendContent", _content);

        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyPrivateChat, IO.Operations.MySubOperationCode.AddItem, json, false);
    }

    /// <summary>
    /// Null entries are skipped. Returns true on the first unread message sent by that user.
    /// </summary>
    public bool PrivateChatHasNotReadByUserId(int _userId)
    {
        for (int i = 0; i < _privateChatList.Count; i++)
        {
            PrivateChatInfo info = this._privateChatList[i];
            if (info == null)
            {
                continue;
            }
            if (info.sendUserId == _userId && info.isRead == false)
            {
                return true;
            }
        }
        return false;
    }

    public bool PrivateChatHasNotRead()
    {
        for (int i = 0; i < _privateChatList.Count; i++)
        {
            PrivateChatInfo info = this._privateChatList[i];
            if (info == null)
            {
                continue;
            }
            if (info.isRead == false)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Marks both directions as read: messages sent by the user, and the current user's own
    /// messages addressed to that user. The chat window's new-message markers are refreshed only if
    /// it is open.
    /// </summary>
    public void PrivateChatReadBySendUserId(int _userId)
    {
        for (int i = 0; i < this._privateChatList.Count; i++)
        {
            PrivateChatInfo info = this._privateChatList[i];
            if (info == null)
            {
                continue;
            }
            if (info.sendUserId == _userId)
            {
                if (info.isRead == false)
                {
                    info.isRead = true;
                }
            }
            else
            {
                if (info.sendUserId == BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id)
                {
                    if (info.toUserId == _userId)
                    {
                        if (info.isRead == false)
                        {
                            info.isRead = true;
                        }
                    }
                }
            }
        }
        if (BaseWndSingleton<WndChat, WndChatMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndChat, WndChatMono>.Instance.UpdatePrivateChatIsNew();
        }
    }

    public void SetPrivateChatInfo(JsonValue json)
    {
        if (!json.IsNull())
        {
            PrivateChatInfo info = new PrivateChatInfo(json);
            // The message is added once, as judged by Contains. The broadcast goes out every time,
            // but the window update happens only when the chat window is open.
            if (!this._privateChatList.Contains(info))
            {

                this._privateChatList.Add(info);
            }
           
            MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshPrivateChatInfo);
            if (!BaseWndSingleton<WndChat, WndChatMono>.Instance.isOpen) return;
            BaseWndSingleton<WndChat, WndChatMono>.Instance.UpdatePrivateChatIsNew();
        }
    }

    #endregion

    #region 世界聊天

    /// <summary>
    /// 发送聊天信息
    /// </summary>
    /// <param name="_content">聊天内容</param>
    /// <param name="_sendType">聊天频道</param>
    public void SendChatInfo(string _content, SendType _sendType)
    {
        JsonValue json = new JsonValue();
        json.Add("sendType", (byte)_sendType);
        json.Add("sendMsg", _content);
        json.Add("toName", string.Empty);

        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyChats, IO.Operations.MySubOperationCode.AddItem, json, false);
    }

    /// <summary>
    /// 发送组队邀请信息
    /// </summary>
    /// <param name="_content">邀请内容</param>
    public void SendInviteInfo(string _content)
    {
        JsonValue json = new JsonValue();
        // Team invites always go out as sendType 3.
        json.Add("sendType", (byte)3);
        json.Add("sendMsg", _content);
        json.Add("toName", string.Empty);
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyChats, IO.Operations.MySubOperationCode.AddItem, json, false);
    }

    /// <summary>
    /// 接收聊天信息
    /// </summary>
    /// <param name="_value">内容</param>
    public void getChatSuccess(JsonValue _value)
    {
        // Chat pushes are ignored unless the active scene is named "Scene_Ui".
        if (!SceneManagerHelper.ActiveSceneName.Equals("Scene_Ui"))
        {
            return;
        }

        ChatInfo info = new ChatInfo(_value);
        // Invites go to the chat window and main label without the blacklist check and are not
        // kept in lastChatInfo. Room messages reach the team and room windows only when those are
        // shown. Every other type first passes the blacklist check.
        if (info.sendType.Equals(SendType.Invite))
        {
            BaseWndSingleton<WndChat, WndChatMono>.Instance.OnRefreshChatList(info);
            BaseWndSingleton<WndMain, WndMainMono>.Instance.SetLastChatLable(info);
        }
        else if (info.sendType.Equals(SendType.Room))
        {
            if (BaseWndSingleton<WndTeam, WndTeamMono>.Instance.IsShow)
            {
                BaseWndSingleton<WndTeam, WndTeamMono>.Instance.OnRefreshChatList(info);
            }
            if (BaseWndSingleton<WndRoom, WndRoomMono>.Instance.IsShow)
            {
                BaseWndSingleton<WndRoom, WndRoomMono>.Instance.OnRefreshChatList(info);
            }
        }
        else
        {
            if (BaseMgrSingleton<MgrRelation>.Instance.HasIsRelationType(info.userId, RelationType.BlackList))
            {
                return;
            }
            lastChatInfo = info;
            BaseWndSingleton<WndMain, WndMainMono>.Instance.SetLastChatLable(lastChatInfo);

            BaseWndSingleton<WndChat, WndChatMono>.Instance.OnRefreshChatList(info);
        }
    }

    /// <summary>
    /// 获取到组队邀请返回
    /// </summary>
    /// <param name="_value"></param>
    public void getInviteSuccess(JsonValue _value)
    {
        ChatInfo _chatInfo = new ChatInfo(_value);
    }
    /// <summary>
    ///由于私聊是通过服务器转发，所以强制将对方发来的信息设为已读
    /// </summary>
    /// <param name="_userId"></param>
    public void UpdateSetRelationClean(int _userId, int _otherUserId)
    {
        // Marks as read each message sent by _otherUserId to _userId. Then it refreshes the chat
        // window's markers if the window is open.
        for (int i = 0; i < _privateChatList.Count; i++)
        {
            PrivateChatInfo info = this._privateChatList[i];
            if (info.sendUserId == _otherUserId && info.toUserId == _userId)
            {
                info.isRead = true;
            }
        }
        if (BaseWndSingleton<WndChat, WndChatMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndChat, WndChatMono>.Instance.UpdatePrivateChatIsNew();
        }
    }

    #endregion
}

/*
 * Singleton chat window with world, team and friend tabs, a send box, a horn toggle and a horn
 * purchase flow. OnOpen resets the horn state, requests the private friend list, selects the first
 * tab and refreshes the horn count. OnChatClick filters the typed text and sends it as a horn
 * message, a world message or a private message through MgrChat. OnRefreshChatList puts incoming
 * messages into three lists capped at ten views, recycles the oldest view when a list is full, and
 * schedules a scrollbar reset. Item 108 is read as the horn count both for the display and for the
 * send check.
 */
using System.Collections.Generic;
using IO.Operations;
using UnityEngine;
using UnityEngine.UI;
using System;

public class WndChat : BaseWndSingleton<WndChat, WndChatMono>
{
    /// <summary>
    /// Views for messages whose sendName matches the player's role name, placed using the
    /// right-side prefab.
    /// </summary>
    private List<SubWndChatItem> MyChatList;
    /// <summary>
    /// Views for other players' non-invite messages, using the left-side prefab.
    /// </summary>
    private List<SubWndChatItem> OtherChatList;
    private List<SubWndChatItem> InviteChatList;
    /// <summary>
    /// The horn info currently on display, compared in OnLoadHornData to detect a change.
    /// </summary>
    ChatHornInfo _curChatHornInfo;

    public SubWndChatFriend chatFriendPanel;
    /// <summary>
    /// Decides where a non-horn message goes. It is World after init and on the world tab, and
    /// Person on the friend tab or after OnChatSetCurUserInfo. The team tab leaves it unchanged.
    /// </summary>
    private SendType _sendType;

    /// <summary>
    /// While true, OnChatClick sends as a horn message whatever tab is active. It is reset to false
    /// on open and on the friend tab.
    /// </summary>
    public bool _horeIsOpen;

    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);
        MyChatList = new List<SubWndChatItem>();
        OtherChatList = new List<SubWndChatItem>();
        InviteChatList = new List<SubWndChatItem>();

        CommonFunction.SetButtonClick(mono.Btn_Back, OnBackClick);
        CommonFunction.SetButtonClick(mono.Btn_Chat, OnChatClick);
        CommonFunction.SetButtonClick(mono.btnBuyHorn, OnBuyCardClick);
        CommonFunction.SetButtonClick(mono.btnBuyYes, OnBuyYesClick);
        CommonFunction.SetButtonClick(mono.btnBuyNo, OnBuyNoClick);
        CommonFunction.SetButtonClick(mono.objPanelNoHornClose, OnBuyNoClick);
        // Only one of the two horn buttons is visible at a time. Each click flips _horeIsOpen and
        // swaps which button shows.
        CommonFunction.SetButtonClick(mono.btnHornEnable, (obj)=> 
        {
            _horeIsOpen = false;
            CommonFunction.SetObjActive(mono.btnHornEnable, false);
            CommonFunction.SetObjActive(mono.btnHornDisable, true);
        });
        CommonFunction.SetButtonClick(mono.btnHornDisable, (obj) =>
        {
            _horeIsOpen = true;
            CommonFunction.SetObjActive(mono.btnHornEnable, true);
            CommonFunction.SetObjActive(mono.btnHornDisable, false);
        });
        foreach (Toggle tog in mono.Tog_List)
        {
            // The lambda captures the toggle of the current iteration, so each listener passes its
            // own tab's GameObject.
            tog.onValueChanged.AddListener((bool isOn) =>
            {
                OnValueChanged(isOn, tog.gameObject);
            });
        }
        _sendType = SendType.World;
        chatFriendPanel = new SubWndChatFriend();
        chatFriendPanel.Init(mono.chatFriendMono.gameObject);
    }

    void OnValueChanged(bool _isOn, GameObject _obj)
    {
        // When called directly, as from OnOpen, setting isOn to a new value also fires the
        // toggle's listener, which re-enters this method with the same tab, so the tab's switch
        // runs again.
        _obj.GetComponent<Toggle>().isOn = _isOn;
        if (_isOn)
        {
            // Tabs are told apart by GameObject name, so renaming a tab object silently stops its
            // branch from running. Turning a toggle off does nothing here.
            switch (_obj.name)
            {
                case "Tab_World":
                    _sendType = SendType.World;

                    ShowSendChatObj(true);
                    CommonFunction.SetObjActive(mono.objPanelWorld, true);
                    CommonFunction.SetObjActive(mono.chatFriendMono.gameObject, false);
                    CommonFunction.SetObjActive(mono.Obj_ChatScrollview, true);
                    CommonFunction.SetObjActive(mono.Obj_InviteScrollview, false);
                    CommonFunction.SetObjActive(mono.Obj_Input, true);
                    CommonFunction.SetObjActive(mono.objPanelHornInfo, true);
                    break;
                // The team tab shows the invite list and hides the input and horn info. The friend
                // panel and _sendType stay as the previous tab left them.
                case "Tab_Team":
                    CommonFunction.SetObjActive(mono.Obj_ChatScrollview, false);
                    CommonFunction.SetObjActive(mono.Obj_InviteScrollview, true);
                    CommonFunction.SetObjActive(mono.Obj_Input, false);
                    CommonFunction.SetObjActive(mono.objPanelHornInfo, false);
                    break;
                case "Tab_Friend":
                    _sendType = SendType.Person;
                    // The horn is switched off before OnLoadData, so the horn-disabled button is
                    // the one shown on the friend tab.
                    _horeIsOpen = false;
                    OnLoadData();
                    ShowSendChatObj(false);
                    CommonFunction.SetObjActive(mono.objPanelWorld, false);
                    CommonFunction.SetObjActive(mono.chatFriendMono.gameObject, true);
                    CommonFunction.SetObjActive(mono.objPanelHornInfo, false);
                    chatFriendPanel.Show();
                    break;
            }
        }

    }

    public override void OnOpen()
    {
        base.OnOpen();
        CommonFunction.SetObjActive(mono.objPanelNoHorn, false);
        // The horn is cleared before OnLoadData at the end, so the window always opens with the
        // horn off.
        _horeIsOpen = false;
        BaseMgrSingleton<MgrChat>.Instance.ReqGetPrivateChatFriendList();
        OnValueChanged(true, mono.Tog_List[0].gameObject);
        UpdatePrivateChatIsNew();
        OnLoadData();
    }


    public void OnLoadData()
    {
        int itemCount = 0;
        // A missing horn item counts as 0.
        ItemInfo itemInfo= BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId(108);
        if (itemInfo != null)
        {
            itemCount = itemInfo.count;
        }

        CommonFunction.SetText(mono.txtHornCount, itemCount.ToString());
        // The buy button is shown only when no horns are left.
        if (itemCount <= 0)
        {
            CommonFunction.SetObjActive(mono.btnBuyHorn, true);
        }
        else
        {
            CommonFunction.SetObjActive(mono.btnBuyHorn, false);
        }
        // Both horn buttons are hidden first, so exactly one ends up visible, matching
        // _horeIsOpen.
        CommonFunction.SetObjActive(mono.btnHornEnable, false);
        CommonFunction.SetObjActive(mono.btnHornDisable, false);
        if (_horeIsOpen)
        {
            CommonFunction.SetObjActive(mono.btnHornEnable, true);
        }
        else
        {
            CommonFunction.SetObjActive(mono.btnHornDisable, true);
        }
    }

    /// <summary>
    /// A null info hides the horn panel. A different info hides it and then shows it again with the
    /// new data. The same info while the panel is visible does nothing, and the same info while
    /// hidden shows it again.
    /// </summary>
    public void OnLoadHornData(ChatHornInfo _info)
    {
        if (_info != null)
        {
            if (_info!=_curChatHornInfo)
            {
                CommonFunction.SetObjActive(mono.objPanelHornShow, false);
            }
            if (!mono.objPanelHornShow.gameObject.activeSelf)
            {
                _curChatHornInfo = _info;
                CommonFunction.SetObjActive(mono.objPanelHornShow, true);
                mono.hornShowInfoItemmono.LoadHornData(_info);
            }
        }
        else
        {
            if (mono.objPanelHornShow.gameObject.activeSelf)
            {
                CommonFunction.SetObjActive(mono.objPanelHornShow, false);
            }
        }
    }

    //设置选中的用户
    public void OnChatSetCurUserInfo(int userId)
    {
        _sendType = SendType.Person;
        UpdatePrivateChatIsNew();
        // _sendType is set to Person before the tab at index 1 is selected. The tab's own branch,
        // chosen by its name, can then change the panels.
        OnValueChanged(true, mono.Tog_List[1].gameObject);

        // After a 0.2 delay, looks up the friend with this userId and selects them. If no friend
        // matches, or the list is empty, nothing is selected.
        BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate(TimeDelegateType.ChatPrivateFriendInfoSetRefresh, delegate
        {
            if (chatFriendPanel._friendList.Count>0)
            {
                for (int i = 0; i < chatFriendPanel._friendList.Count; i++)
                {
                    var _tempItem = chatFriendPanel._friendList[i];
                    if (_tempItem._curChatFriendInfo.userId==userId)
                    {
                        chatFriendPanel.OnSetFriendItem(_tempItem);
                        break;
                    }
                }
            }

        }, 0.2f, false);
    }

    //点击显示私聊列表
    public void OnShowPrivateFriendList()
    {
        chatFriendPanel.ShowData();
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    /// <summary>
    /// 返回
    /// </summary>
    /// <param name="go"></param>
    private void OnBackClick(GameObject go)
    {
        OnClose();
    }

    private void OnChatClick(GameObject go)
    {
        // Users with status 2 get a hint and nothing is sent.
        if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo.UserStatus==2)
        {
            CommonFunction.ShowHint("TheUserHasNotSendChat");
            return;
        }
        if (!mono.Input_Chat.text.Equals(string.Empty))
        {
            // The filtered text, with matches replaced by '*', is written back to the input. It is
            // both what gets sent and what stays in the box if sending stops early.
            mono.Input_Chat.text = WordsFilter.instance.Filter(mono.Input_Chat.text,'*');
            //喇叭
            if (_horeIsOpen)
            {
                int itemCount = 0;
                ItemInfo itemInfo = BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId(108);
                if (itemInfo != null)
                {
                    itemCount = itemInfo.count;
                }
                // With no horns left, the hint and the buy panel are shown and nothing is sent.
                // The typed message is kept.
                if (itemCount <= 0)
                {
                    CommonFunction.ShowHint("HaveNeedHorn");
                    CommonFunction.SetObjActive(mono.objPanelNoHorn, true); 
                    return;
                }
                BaseMgrSingleton<MgrChat>.Instance.SendHornInfo(mono.Input_Chat.text);
                mono.Input_Chat.text = string.Empty;
                return;
            }
            // With Person and no selected friend, a hint is shown, but the input is still cleared
            // below.
            switch (_sendType)
            {
                //发送世界聊天
                case SendType.World:
                    BaseMgrSingleton<MgrChat>.Instance.SendChatInfo(mono.Input_Chat.text);
                    break;
                //发送个人聊天
                case SendType.Person:
                    //发送消息
                    if (chatFriendPanel._curChatFriendInfo!=null)
                    {
                        BaseMgrSingleton<MgrChat>.Instance.SendPrivateChatInfo(mono.Input_Chat.text, chatFriendPanel._curChatFriendInfo);
                    }
                    else//拿取不到数据
                    {
                        CommonFunction.ShowHint(BaseRefDataSingleton<RefLanguageList>.Instance.GetLanguage("ChatContentCannotChangeUserInfo"));
                    }
                    break;
            }
            mono.Input_Chat.text = string.Empty;
        }
        else
        {
            CommonFunction.ShowHint(BaseRefDataSingleton<RefLanguageList>.Instance.GetLanguage("ChatContentCannotNull"));
            return;
        }
    }

    //聊天刷新列表
    public void OnRefreshChatList(ChatInfo info)
    {
        // Invites go to their own list. Other messages are split into own and others by comparing
        // sendName with the player's role name.
        if (info.sendType == SendType.Invite)
        {
            // Each list holds at most 10 views. Example: with 10 present, the view at index 0 is
            // reset under the parent, moved to the end of the list and refilled, so the count
            // stays 10 and the oldest message is replaced.
            if (InviteChatList.Count < 10)
            {
                SubWndChatItem _chatTempItem = new SubWndChatItem();
                GameObject _go = CommonFunction.GetItemWnd(mono.Obj_InviteParents.gameObject, mono.Obj_LeftPrefab.gameObject);
                _chatTempItem.Init(_go);
                _chatTempItem.SetData(info);
                _chatTempItem.Show();
                InviteChatList.Add(_chatTempItem);
            }
            else
            {
                SubWndChatItem _first = InviteChatList[0];
                GameObject _go = CommonFunction.ResetItemWnd(mono.Obj_InviteParents.gameObject, _first.baseWnd);
                InviteChatList.Remove(_first);
                InviteChatList.Add(_first);
                _first.SetData(info);
                _first.Show();
            }

            // Registers a delayed scrollbar reset 0.2 after the new item is placed.
            BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate(TimeDelegateType.UIChatGridPosUpdate, InviteGridPosUpdate, 0.2f, false);
        }
        else
        {
            if (info.sendName.Equals(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleName))
            {
                if (MyChatList.Count < 10)
                {
                    SubWndChatItem _chatTempItem = new SubWndChatItem();
                    GameObject _go = CommonFunction.GetItemWnd(mono.Obj_ChatParents.gameObject, mono.Obj_RightPrefab.gameObject);
                    _chatTempItem.Init(_go);
                    _chatTempItem.SetData(info);
                    _chatTempItem.Show();
                    MyChatList.Add(_chatTempItem);
                }
                else
                {
                    SubWndChatItem _first = MyChatList[0];
                    GameObject _go = CommonFunction.ResetItemWnd(mono.Obj_ChatParents.gameObject, _first.baseWnd);
                    MyChatList.Remove(_first);
                    MyChatList.Add(_first);
                    _first.SetData(info);
                    _first.Show();
                }
            }
            else
            {
                if (OtherChatList.Count < 10)
                {
                    SubWndChatItem _chatTempItem = new SubWndChatItem();
                    GameObject _go = CommonFunction.GetItemWnd(mono.Obj_ChatParents.gameObject, mono.Obj_LeftPrefab.gameObject);
                    _chatTempItem.Init(_go);
                    _chatTempItem.SetData(info);
                    _chatTempItem.Show();
                    OtherChatList.Add(_chatTempItem);    
                }
                else
                {
                    SubWndChatItem _first = OtherChatList[0];
                    GameObject _go = CommonFunction.ResetItemWnd(mono.Obj_ChatParents.gameObject, _first.baseWnd);
                    OtherChatList.Remove(_first);
                    OtherChatList.Add(_first);
                    _first.SetData(info);
                    _first.Show();
                }
            }

            BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate(TimeDelegateType.UIChatGridPosUpdate, ChatGridPosUpdate, 0.2f, false);
        }

    }

    //聊天
    public void ChatGridPosUpdate()
    {
        // Sets the chat scrollbar to 0.
        mono.Obj_ChatScrollbar.value = 0;
    }

    public void InviteGridPosUpdate()
    {
        mono.Obj_InviteScrollbar.value = 0;
    }

    //更新私聊的是否有新消息
    public void UpdatePrivateChatIsNew()
    {
        // Shows the new-message badge for private chat when MgrChat reports unread private
        // messages.
        if (BaseMgrSingleton<MgrChat>.Instance.PrivateChatHasNotRead())
        {
            CommonFunction.SetObjActive(mono.objPrivateChatNew, true);
        }
        else
        {
            CommonFunction.SetObjActive(mono.objPrivateChatNew, false);
        }
    }

    //显示发送聊天框
    public void ShowSendChatObj(bool _bol)
    {
        CommonFunction.SetObjActive(mono.Obj_Input, _bol);
    }

    #region 喇叭购买

    private void OnBuyCardClick(GameObject obj)
    {
        // Opens the panel that asks whether to buy horns. The same panel also opens when a horn
        // send finds no horns left.
        CommonFunction.SetObjActive(mono.objPanelNoHorn, true);
    }
    private void OnBuyYesClick(GameObject obj)
    {
        // Switches to the shop window. After a 500 timer delay, it finds the shop entry for item
        // 108 and triggers its goto action with OnReturnHere as the callback. If there is no such
        // entry, nothing further happens.
        BaseWndSingleton<WndCommon, WndCommonMono>.Instance.OnGoShopClick();
        BaseWndSingleton<WndShop, WndShopMono>.Instance.OpenToOther();
        TimerSystem.Inst.AddTimer(500, new Callback(() =>
        {
            BuffShopItem _item = BaseWndSingleton<WndShop, WndShopMono>.Instance.mono.BuffShop.GetBuffShopItemByItemId(108);
            if (_item != null)
            {
                _item.OnClickGoto(OnReturnHere);
            }
        }));
    }

    private void OnReturnHere()
    {
        // Returns to the main view, closes the reward window if it is open, and reopens chat if it
        // is closed, which runs OnOpen again and refreshes the horn count.
        BaseWndSingleton<WndCommon, WndCommonMono>.Instance.OnGoMainClick();
        if (BaseWndSingleton<WndReward, WndRewardMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndReward, WndRewardMono>.Instance.OnClose();
        }
        if (!BaseWndSingleton<WndChat, WndChatMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndChat, WndChatMono>.Instance.OnOpen();
        }
    }

    private void OnBuyNoClick(GameObject obj)
    {
        CommonFunction.SetObjActive(mono.objPanelNoHorn, false);
    }

    #endregion
}

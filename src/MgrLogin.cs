/*
 * Runs the account session. Init sends a login request that uses the device id as both user name
 * and password, with auto-registration on, and LoginSuccess turns the reply into the shared
 * UserInfo. A first login, or a login as a different user, then initializes the feature managers,
 * fetches server time, connects, and picks which main windows to show. A repeat login as the same
 * user only rebuilds UserInfo, refetches time and reconnects. Other handlers overwrite parts of
 * UserInfo from server replies and broadcast UI refreshes, and Logout calls InitLogout across the
 * managers.
 */
using UnityEngine;
using System.Text;
using DG.Tweening;
using System;
using IO.Operations;

public class MgrLogin : BaseMgrSingleton<MgrLogin>
{
    public static LoginPlatform loginPlatform;

    /// <summary>
    /// 玩家信息
    /// </summary>
    private UserInfo userInfo;

    private bool _m_isLoggedIn = false;

    /// <summary>
    /// Re-evaluated on each read, so a WeChatID stored later in PlayerPrefs takes effect on the
    /// next call.
    /// </summary>
    public string DeviceUniqueId
    {
        get
        {
            // On the WeChat platform the stored WeChatID replaces the device id. "NONE" is the
            // default that means nothing is stored; in that case an error is logged and the device
            // id is still used.
            string uniqueId = SystemInfo.deviceUniqueIdentifier;
            if(loginPlatform == LoginPlatform.WeChat)
            {
                string WeChatID = PlayerPrefs.GetString("WeChatID", "NONE");
                if(WeChatID != "NONE")
                {
                    uniqueId = WeChatID;
                }
                else
                {
                    Debug.LogError("选择微信平台却未获取openid，请检查！");
                }
            }

            return uniqueId;
        }
    }

    /// <summary>
    /// Only setMIsLoggedIn changes this flag; InitLogout leaves it as it is.
    /// </summary>
    public bool getMIsLoggedIn()
    {
        return this._m_isLoggedIn;
    }

    public void setMIsLoggedIn(bool _flag)
    {
        _m_isLoggedIn = _flag;
    }

    /// <summary>
    /// Server clock that the buff timers subtract from; InitLogout resets it to 0.
    /// </summary>
    public int serverTime;

    /// <summary>
    /// Null before the first LoginSuccess and after InitLogout, so members that dereference it need
    /// an active session.
    /// </summary>
    public UserInfo UserInfo
    {
        get
        {
            return this.userInfo;
        }
    }

    public void Init()
    {
        // The same DeviceUniqueId value fills UserName and PassWord. Role name and token are
        // empty, and sex defaults to Man.
        JsonValue json = new JsonValue();
        json.Add("UserName", DeviceUniqueId);
        json.Add("PassWord", DeviceUniqueId);
        json.Add("RoleName", string.Empty);
        json.Add("UserSex", (int)UserSexType.Man);
        json.Add("UserToken", string.Empty);
        json.Add("OperType", 2);
        json.Add("AutoReg", 1);
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyUsers, MySubOperationCode.GetList, json, true);
    }

    public void InitLogout()
    {
        serverTime = 0;
        userInfo = null;
    }

    public void UpdateUserInfo(JsonValue _value)
    {
        // Forwards the caller's JSON unchanged.
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyUsers, MySubOperationCode.UpdateRoleNameInfo, _value, true);
    }

    public void RegistSuccess(JsonValue _value)
    {
        DebugGame.Log("首次注册：" + DeviceUniqueId, DebugColor.Custom_PurplePlus);
        // The register event is reported only when the Android2Unity flag is set and the game runs
        // on Android.
        if (Android2Unity.instance.OpenReYunGame && Android2Unity.InAndroid)
        {
            ReYunGame.Instance.Game_Register(DeviceUniqueId, ReYunGame.Gender.reyun_o, "12", "yourserverId", "youraccounttype", "name");
        }
    }
    public void LoginSuccess(JsonValue _value)
    {
        // A later reply for the same UserName takes this short path. When userInfo is null or the
        // name differs, the full setup below runs.
        if (userInfo != null && userInfo.UserName.Equals(_value.Get(0).Get("UserName").GetString()))
        {
            // Manager Init calls are skipped here, so the bag and other lists loaded at the first
            // login stay as they are.
            userInfo = new UserInfo(_value);

            // In the scene with build index 1, the sub-transition overlay is hidden by zeroing its
            // alpha and deactivating it.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1)
            {
                MgrMain.instance.wndMono.subTransObj.alpha = 0;
                MgrMain.instance.wndMono.subTransObj.gameObject.SetActive(false);
            }
            BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyCommons, MySubOperationCode.GetServerTime, new JsonValue(), true);
            LaunchManager.instance.Connect();


            // UserStatus 0 opens the condition window with data 1. Otherwise the window opens with
            // data 2 only when the account's ApplicationNo differs from the listener's. The same
            // check ends the full path.
            if (userInfo.UserStatus == 0)
            {
                BaseWndSingleton<WndCondition, WndConditionMono>.Instance.OnOpen();
                BaseWndSingleton<WndCondition, WndConditionMono>.Instance.OnSetData(1);
            }
            else
            {
                if (userInfo.ApplicationNo != MyIOPhotonListener.instance.myApplicationNo)
                {
                    BaseWndSingleton<WndCondition, WndConditionMono>.Instance.OnOpen();
                    BaseWndSingleton<WndCondition, WndConditionMono>.Instance.OnSetData(2);
                }
            }

            return;
        }

       

        // Assigned first because the rest of this method reads it, and handlers such as
        // MgrItem.GetItemList read UserInfo.Id.
        userInfo = new UserInfo(_value);

        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyCommons, MySubOperationCode.GetServerTime, new JsonValue(), true);

        if (Android2Unity.instance.OpenReYunGame && Android2Unity.InAndroid)
        {
            ReYunGame.Instance.Game_Login(userInfo.UserName, ReYunGame.Gender.reyun_o, "12", "yourserverid", 12, userInfo.RoleName);
        }

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1)
        {
            MgrMain.instance.wndMono.subTransObj.alpha = 0;
            MgrMain.instance.wndMono.subTransObj.gameObject.SetActive(false);
        }

        // Manager Init runs only on this path; MgrItem.Init, for instance, creates a fresh bag
        // list and sends its request.
        MgrCommonValue.Instance.Init();

        MgrChat.Instance.Init();

        MgrMail.Instance.Init();

        MgrItem.Instance.Init();

        MgrRelation.Instance.Init();

        MgrHero.Instance.Init();

        MgrTeam.Instance.Init();

        MgrGameRoom.Instance.Init();

        MgrFightRecord.Instance.Init();

        MgrSkill.Instance.Init();

        MgrLike.Instance.Init();

        MgrUser.Instance.Init();

        MgrRank.Instance.Init();

        MgrGuid.Instance.Init();

        MgrBattleTeam.Instance.Init();

        MgrRobot.Instance.Init();

        MgrTasks.Instance.Init();

        MgrCurrency.Instance.Init();

        MgrRandomHeroAndSkill.Instance.Init();

        MgrShop.Instance.Init();

        MgrWalletBuy.Instance.Init();

        MgrExpression.Instance.Init();

        MgrRewardLvl.Instance.Init();

        MgrMyShake.Instance.Init();

        LaunchManager.instance.Connect();

        // The guide start needs the listener's IsOpenGuid to be true and the account's to equal 1.
        // Then the wait window opens and the main and common canvases are made transparent.
        // Otherwise they are made visible, and the notice window opens unless the listener reports
        // offline mode.
        if (MyIOPhotonListener.instance.IsOpenGuid
            && BaseMgrSingleton<MgrLogin>.Instance.UserInfo.IsOpenGuid == 1)
        {
            BaseWndSingleton<WndWait, WndWaitMono>.Instance.OnOpen();
            BaseWndSingleton<WndMain, WndMainMono>.Instance.mono.GetComponent<CanvasGroup>().alpha = 0;
            BaseWndSingleton<WndCommon, WndCommonMono>.Instance.mono.GetComponent<CanvasGroup>().alpha = 0;
        }
        else 
        {
            BaseWndSingleton<WndWait, WndWaitMono>.Instance.OnClose();
            BaseWndSingleton<WndMain, WndMainMono>.Instance.mono.GetComponent<CanvasGroup>().alpha = 1;
            BaseWndSingleton<WndCommon, WndCommonMono>.Instance.mono.GetComponent<CanvasGroup>().alpha = 1;
            if (!MyIOPhotonListener.instance.isNetOffLine)
            {
                BaseWndSingleton<WndNotice, WndNoticeMono>.Instance.OnOpen();
            }
        }

        // The combat config is fetched with an empty callback.
        MgrHeroCombatConfig.Instance.GetCombatComfig(delegate () { });



        // Broadcasts go out after setup, so listeners read the new UserInfo.
        MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshPlayerInfo, null);
        MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshTransMaskAlpha, null);


        if (userInfo.UserStatus == 0)
        {
            BaseWndSingleton<WndCondition, WndConditionMono>.Instance.OnOpen();
            BaseWndSingleton<WndCondition, WndConditionMono>.Instance.OnSetData(1);
        }
        else
        {
            if (userInfo.ApplicationNo != MyIOPhotonListener.instance.myApplicationNo)
            {
                BaseWndSingleton<WndCondition, WndConditionMono>.Instance.OnOpen();
                BaseWndSingleton<WndCondition, WndConditionMono>.Instance.OnSetData(2);
            }
        }
    }

    public void UpdateSuccess(JsonValue _value)
    {
        Debug.Log("Registration succeeded.");
    }

    public void RequestFreshCurrency()
    {
        JsonValue json = new JsonValue();
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyUsers, MySubOperationCode.GetCurUserCurrency, json, true);
    }

    public void RefreshCurrency(JsonValue _value)
    {
        JsonValue jurr = _value.Get(0);
        // Values are overwritten with the server totals rather than added to. The player info,
        // summon and shop currency views are then told to refresh.
        userInfo.Crystals = jurr.Get("Crystals").GetInt();
        userInfo.GoldCoin = jurr.Get("GoldCoin").GetInt();

        MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshPlayerInfo, null);
        MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshSummomCurrency, null);
        MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshShopCurrency, null);
    }

    public void RefreshRankingInfo(JsonValue _value)
    {
        JsonValue jurr = _value.Get(0);
        // Overwrites rank and protect score from the first element and passes the new rank to the
        // battle end window.
        userInfo.PlayerRanking = jurr.Get("PlayerRanking").GetInt();
        userInfo.ProtectScore = jurr.Get("ProtectScore").GetInt();
        MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshPlayerInfo, null);
        BaseWndSingleton<WndBattleEnd, WndBattleEndMono>.Instance.RefreshCurRankInfo(this.userInfo.PlayerRanking, false);
    }

    public int GetRemainGoldBuffTime()
    {
        // GoldBuffTime minus serverTime, rounded up and clamped at 0; e.g. 1000 and 940 give 60,
        // while 1000 and 1200 give 0.
        return Mathf.Max(0, Mathf.CeilToInt(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.GoldBuffTime - BaseMgrSingleton<MgrLogin>.Instance.serverTime));
    }

    public int GetRemainExpBuffTime()
    {
        // Same formula applied to ExpBuffTime.
        return Mathf.Max(0, Mathf.CeilToInt(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.ExpBuffTime - BaseMgrSingleton<MgrLogin>.Instance.serverTime));
    }

    public void UpdateHeadIcon(string _iconName)
    {
        // No request is sent when the icon is unchanged. _iconName must not be null because Equals
        // is called on it.
        if (_iconName.Equals(userInfo.RoleIcon))
            return;

        JsonValue json = new JsonValue();
        json.Add("RoleIcon", _iconName);
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyUsers, MySubOperationCode.UpdateRoleIcon, json, true);
    }

    public void RefreshRoleIcon(JsonValue _value)
    {
        JsonValue jurr = _value.Get(0);
        // Reads RoleIcon from the first element, then refreshes the player window's icon as well.
        userInfo.RoleIcon = jurr.Get("RoleIcon").GetString();
        MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshPlayerInfo, null);

        BaseWndSingleton<WndPlayer, WndPlayerMono>.Instance.wndMain.IconRefresh();
    }

    public void UpdateRoleNameInfo(JsonValue _value)
    {
        JsonValue jurr = _value.Get(0);
        // ErrorCode 0 marks a rejected change. The HaveNeedChangeNameCard case shows the no-card
        // panel only if the info window is open, any other message appears as a hint, and UserInfo
        // is left unchanged.
        if (jurr.Get("ErrorCode").GetInt() == 0)
        {
            if (jurr.Get("ErrorMsg").GetString() == "HaveNeedChangeNameCard")
            {
                if (BaseWndSingleton<WndInfo, WndInfoMono>.Instance.isOpen)
                {
                    BaseWndSingleton<WndInfo, WndInfoMono>.Instance.OnObjPanelNoCardShow(true);
                }
            }
            else
            {
                CommonFunction.ShowHint(jurr.Get("ErrorMsg").GetString());
            }
            return;
        }
        if(BaseWndSingleton<WndInfo, WndInfoMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndInfo, WndInfoMono>.Instance.OnClose();
        }

        userInfo.RoleName = jurr.Get("RoleName").GetString();
        userInfo.RoleSign = jurr.Get("RoleSign").GetString();
        userInfo.userSex = (UserSexType)jurr.Get("UserSex").GetInt();

        // The hint shows only when the reply's ItemCount differs from the bag count; e.g. 2 in the
        // bag and 1 in the reply shows it and stores 1. Without a bag entry for this id, the count
        // is not stored.
        ItemInfo carditem = MgrItem.Instance.GetItemInfo(107);//改名卡id;
        if (carditem != null)
        {
            if (carditem.count != jurr.Get("ItemCount").GetInt())
            {
                CommonFunction.ShowHint("UpdateRoleNameSuccess");
            }
            carditem.count = jurr.Get("ItemCount").GetInt();
        }
        // Name, sign and sex go out with the name broadcast before the general player info
        // refresh.
        MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshPlayerNameInfo, userInfo.RoleName, userInfo.RoleSign, userInfo.userSex);
        MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshPlayerInfo);

    }

    #region Logout
    /// <summary>
    /// Clears session state manager by manager. This class's own InitLogout nulls UserInfo and
    /// zeroes serverTime, and MgrItem.InitLogout needs the bag list that MgrItem.Init created.
    /// </summary>
    public void Logout()
    {
        MgrChat.Instance.InitLogout();
        MgrCommonValue.Instance.InitLogout();
        MgrCurrency.Instance.InitLogout();
        MgrExpression.Instance.InitLogout();
        MgrFightRecord.Instance.InitLogout();
        MgrGameRoom.Instance.InitLogout();
        MgrHeroCombatConfig.Instance.InitLogout();
        MgrHero.Instance.InitLogout();
        MgrItem.Instance.InitLogout();
        MgrLike.Instance.InitLogout();
        InitLogout();
        MgrMail.Instance.InitLogout();
        MgrMain.instance.InitLogout();
        MgrModel.Instance.InitLogout();
        MgrMusic.Instance.InitLogout();
        MgrRandomHeroAndSkill.Instance.InitLogout();
        MgrRank.Instance.InitLogout();
        MgrRefData.Instance.InitLogout();
        MgrRelation.Instance.InitLogout();
        MgrRewardLvl.Instance.InitLogout();
        MgrShop.Instance.InitLogout();
        MgrSkill.Instance.InitLogout();
        MgrSprite.Instance.InitLogout();
        MgrTasks.Instance.InitLogout();
        MgrTeam.Instance.InitLogout();
        MgrTimeDelegate.Instance.InitLogout();
        MgrUser.Instance.InitLogout();
    }
    #endregion
}

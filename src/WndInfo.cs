/*
 * Edits the player's profile: nickname, signature and sex. OnOpen clears both input fields, sets
 * the three sex toggles from MgrLogin's UserInfo and shows how many of item 107 the player holds,
 * offering the buy button only when that count is zero. OnSave checks the name, builds a JsonValue
 * with RoleName, RoleSign and UserSex, and passes it to MgrLogin.UpdateUserInfo. When item 107 is
 * missing, a panel leads to the shop, and OnReturnHere is the callback that brings the player back
 * to this window.
 */
using UnityEngine;

using IO.Operations;

public class WndInfo : BaseWndSingleton<WndInfo, WndInfoMono>
{
    public WndInfo()
    {
    }

    #region Base Method

    /// <summary>
    /// 窗口初始化
    /// </summary>
    /// <param name="_wnd"></param>
    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);

        CommonFunction.SetButtonClick(
            mono.Btn_Back,
            (GameObject obj) => { OnClose(); }
            );

        CommonFunction.SetButtonClick(
            mono.Btn_Save,
            OnSave
            );

        CommonFunction.SetButtonClick(
            mono.btnBuyCard,
            OnBuyCardClick
            );

        CommonFunction.SetButtonClick(
            mono.btnBuyYes,
            OnBuyYesClick
            );

        CommonFunction.SetButtonClick(
            mono.btnBuyNo,
            OnBuyNoClick
            );
        // Closing the no-card panel from its own close object does the same as choosing No.
        CommonFunction.SetButtonClick(
            mono.objPanelNoCardClose,
            OnBuyNoClick
            );

        CommonFunction.SetButtonClick(
            mono.objBgClose,
            (GameObject obj) => { OnClose(); }
            );

        // Only Tog_Man gets a listener here, so sound 3 plays when that toggle changes, on or off.
        mono.Tog_Man.onValueChanged.AddListener((bool isOn) => { OnTog_Changed(isOn); });
    }

    public void OnObjPanelNoCardShow(bool _flag)
    {
        CommonFunction.SetObjActive(
            mono.objPanelNoCard,
            _flag
            );
    }

    /// <summary>
    /// 窗口打开执行方法
    /// </summary>
    public override void OnOpen()
    {
        base.OnOpen();

        CommonFunction.SetObjActive(
            mono.objPanelNoCard,
            false
            );

        mono.Ipt_Name.text = string.Empty;
        mono.Ipt_Sign.text = string.Empty;

        // One toggle is set on when userSex is one of the three listed values. Any other value
        // leaves all three off, and OnSave reads that state as Unknown.
        mono.Tog_Man.isOn = BaseMgrSingleton<MgrLogin>.Instance.UserInfo.userSex == UserSexType.Man;
        mono.Tog_Women.isOn = BaseMgrSingleton<MgrLogin>.Instance.UserInfo.userSex == UserSexType.Women;
        mono.Tog_BaoMi.isOn = BaseMgrSingleton<MgrLogin>.Instance.UserInfo.userSex == UserSexType.Unknown;

        int _count = 0;
        // OnSave reads the same item-107 count again, so the check at saving uses the count at
        // that moment rather than the one shown at open.
        ItemInfo _info = BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId(107);
        if (_info != null)
        {
            _count = _info.count;
        }
        mono.txtChangeNameCardCount.text = _count.ToString();
        if (_count > 0)
        {
            CommonFunction.SetObjActive(
                mono.btnBuyCard,
                false
                );
        }
        else
        {
            CommonFunction.SetObjActive(
                mono.btnBuyCard,
                true
                );
        }
    }

    /// <summary>
    /// 窗口关闭执行方法
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
    }

    #endregion Base Method

    #region Init Method

    #endregion Init Method

    #region Action Method

    /// <summary>
    /// 性别选项回调
    /// </summary>
    /// <param name="_isOn">选项是否选中</param>
    private void OnTog_Changed(bool _isOn)
    {
        MgrMusic.Instance.SoundPlayShot(3, 1.0f);
    }

    /// <summary>
    /// 保存按钮回调
    /// </summary>
    /// <param name="obj">按钮GameObject</param>
    private void OnSave(GameObject obj)
    {
        #region 获取性别

        UserSexType _sex = UserSexType.Unknown;

        if (mono.Tog_Man.isOn)
        {
            _sex = UserSexType.Man;
        }
        else if (mono.Tog_Women.isOn)
        {
            _sex = UserSexType.Women;
        }
        else
        {
            _sex = UserSexType.Unknown;
        }

        #endregion 获取性别

        #region 获取昵称和签名

        string _name = mono.Ipt_Name.text;

        string _sign = mono.Ipt_Sign.text;

        #endregion 获取昵称和签名

        #region check null black and conflict

        // A non-empty name needs at least one item 107. With a count of 0, or no ItemInfo at all,
        // the no-card panel opens and nothing is sent. An empty name skips this check and is still
        // sent as an empty RoleName.
        if(!string.IsNullOrEmpty(_name))
        {
            int _count = 0;
            ItemInfo _info = BaseMgrSingleton<MgrItem>.Instance.GetItemInfoByItemId(107);
            if (_info != null)
            {
                _count = _info.count;
            }
            if (_count <= 0)
            {
                BaseWndSingleton<WndInfo, WndInfoMono>.Instance.OnObjPanelNoCardShow(true);
                return;
            }
        }

        //check sign
        System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("^([\",.?^*!$@#%+=`:;&\\\\/|？！“”‘’，。）（]?)$");
        // The regex matches a one-character string from its set of ASCII and full-width
        // punctuation, such as '#', a backslash or '，'. Testing each character alone means any one
        // such character rejects the name, so "Ab#c" fails on '#'.
        foreach (var ch in _name)
        {
            if (re.IsMatch(ch.ToString()))
            {
                BaseWndSingleton<WndHint, WndHintMono>.Instance.OpenAndShow("昵称不能带有特殊字符！");
                return;
            }
        }

        //check badword
        if (WordsFilter.instance.IsBadwordHere(_name))
        {
            // GetBadwordHere supplies the text appended to the hint, and nothing is sent.
            string hereName = WordsFilter.instance.GetBadwordHere(_name);
            BaseWndSingleton<WndHint, WndHintMono>.Instance.OpenAndShow("昵称含有非法字符:" + hereName);
            return;
        }
        #endregion

        JsonValue _jsonValue = new JsonValue();
        _jsonValue.Add("RoleName", _name);

        // An empty signature keeps the stored RoleSign. Otherwise the signature is filtered with
        // '*' as the mask, and the result is written back to the input field so it matches what is
        // sent.
        if (_sign.Equals(string.Empty))
        {
            _sign = BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleSign;
        }
        else
        {
            _sign = WordsFilter.instance.Filter(_sign, '*');

            mono.Ipt_Sign.text = _sign;
        }
        _jsonValue.Add("RoleSign", _sign);

        _jsonValue.Add("UserSex", (int)_sex);

        // Nothing here closes the window or changes the item count after saving.
        BaseMgrSingleton<MgrLogin>.Instance.UpdateUserInfo(_jsonValue);
    }

    /// <summary>
    /// Handed to the shop item's OnClickGoto as its callback. It returns to the main view and
    /// closes WndReward if it is open. It then opens WndPlayer and refreshes it from UserInfo if
    /// that window is closed, and reopens this window if it is closed. The isOpen checks keep
    /// already shown windows from being reopened.
    /// </summary>
    private void OnReturnHere()
    {
        BaseWndSingleton<WndCommon, WndCommonMono>.Instance.OnGoMainClick();

        if(BaseWndSingleton<WndReward, WndRewardMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndReward, WndRewardMono>.Instance.OnClose();
        }

        if (!BaseWndSingleton<WndPlayer, WndPlayerMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndPlayer, WndPlayerMono>.Instance.OnOpen();
            BaseWndSingleton<WndPlayer, WndPlayerMono>.Instance.RefreshInfo(BaseMgrSingleton<MgrLogin>.Instance.UserInfo);
        }

        if(!BaseWndSingleton<WndInfo, WndInfoMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndInfo, WndInfoMono>.Instance.OnOpen();
        }
    }

    private void OnBuyCardClick(GameObject obj)
    {
        CommonFunction.SetObjActive(
            mono.objPanelNoCard,
            true
            );
    }

    private void OnBuyYesClick(GameObject obj)
    {
        BaseWndSingleton<WndCommon, WndCommonMono>.Instance.OnGoShopClick();
        BaseWndSingleton<WndShop, WndShopMono>.Instance.OpenToOther();
        // The shop item for id 107 is looked up only when the 500 timer fires, not right after
        // OpenToOther. If no BuffShopItem is found then, nothing further happens.
        TimerSystem.Inst.AddTimer(500, delegate
        {
            BuffShopItem item = BaseWndSingleton<WndShop, WndShopMono>.Instance.mono.BuffShop.GetBuffShopItemByItemId(107);
            if (item != null)
            {
                item.OnClickGoto(OnReturnHere);
            }
        });
    }

    private void OnBuyNoClick(GameObject obj)
    {
        CommonFunction.SetObjActive(
            mono.objPanelNoCard,
            false
            );
    }

    #endregion Action Method
}

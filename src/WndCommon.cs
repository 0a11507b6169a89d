/*
 * Runs the shared top bar of the main menu. A group of tab toggles switches between six content
 * windows by closing the other five and opening the chosen one, with curWndTypeName recording the
 * active tab. Player data broadcasts fill in currency, name, level, experience progress, rank and
 * icon. A second broadcast fades out a mask on the main window step by step through the timer
 * manager. Other screens call the public methods to jump to the main or shop tab, update currency,
 * or show red-dot markers on buttons.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 公共界面
/// </summary>
public class WndCommon : BaseWndSingleton<WndCommon, WndCommonMono>
{
    /// <summary>
    /// Name of the toggle object whose window is showing. OnValueChanged compares against it to
    /// ignore a repeat selection of the same tab.
    /// </summary>
    private string curWndTypeName = "Tab_Main";
    /// <summary>
    /// False until the first mask-alpha broadcast arrives. That first broadcast is only recorded
    /// and starts no fade.
    /// </summary>
    private bool isInit;
    /// <summary>
    /// Current mask alpha during the fade. RefreshPlayerInfo sets it back to 1.
    /// </summary>
    private float transValue = 1;
    public override void OnInit(GameObject _wnd)
    {
        // Set before base.OnInit runs, so the value is already in place during base
        // initialization.
        isAddUiStack = false;
        base.OnInit(_wnd);
        foreach (var tog in mono.toggleList)
        {
            // Each listener captures its own toggle from the foreach loop, so the handler receives
            // the game object of the toggle that changed.
            tog.onValueChanged.AddListener(delegate (bool isOn)
            {
                OnValueChanged(isOn, tog.gameObject);
            });
        }
        CommonFunction.SetButtonClick(mono.Btn_Player, delegate(GameObject obj) {
            BaseWndSingleton<WndPlayer, WndPlayerMono>.Instance.SetInfo(BaseMgrSingleton<MgrLogin>.Instance.UserInfo);
        });
        CommonFunction.SetButtonClick(mono.Btn_Diamond, OnDiamondClick);
        CommonFunction.SetButtonClick(mono.Btn_Gold, OnGoldClick);
        CommonFunction.SetButtonClick(mono.btnNotice, OnNoticeClick);

        // Player data refreshes and mask fades arrive as broadcasts, not as direct calls.
        MgrBroadCast.ReginBroadCast(BroadCastType.UIRefreshPlayerInfo, RefreshPlayerInfo);
        MgrBroadCast.ReginBroadCast(BroadCastType.UIRefreshTransMaskAlpha, RefreshUpdateTrans);
    }
    private void OnValueChanged(bool _isOn, GameObject _obj)
    {
        // Only the toggle that turns on does anything. The one turning off in the same switch is
        // ignored.
        if (_isOn)
        {
            MgrMusic.Instance.SoundPlayShot(3);
            // The click sound plays first, so selecting the tab that is already active still plays
            // it but opens nothing.
            if (_obj.name.Equals(curWndTypeName))
            {
                return;
            }
            // Each case closes the five other windows and then opens its own. A toggle name not
            // listed here opens nothing, but it still becomes curWndTypeName.
            switch (_obj.name)
            {
                case "Tab_Main":
                    BaseWndSingleton<WndHero, WndHeroMono>.Instance.OnClose();
                    BaseWndSingleton<WndSkill,WndSkillMono>.Instance.OnClose();
                    BaseWndSingleton<WndExpression,WndExpressionMono>.Instance.OnClose();
                    BaseWndSingleton<WndShop, WndShopMono>.Instance.OnClose();
                    BaseWndSingleton<WndSummon,WndSummonMono>.Instance.OnClose();
                    BaseWndSingleton<WndMain, WndMainMono>.Instance.OnOpen();
                    break;
                case "Tab_Hero":
                    BaseWndSingleton<WndMain, WndMainMono>.Instance.OnClose();
                    BaseWndSingleton<WndSkill, WndSkillMono>.Instance.OnClose();
                    BaseWndSingleton<WndExpression, WndExpressionMono>.Instance.OnClose();
                    BaseWndSingleton<WndShop, WndShopMono>.Instance.OnClose();
                    BaseWndSingleton<WndSummon, WndSummonMono>.Instance.OnClose();
                    BaseWndSingleton<WndHero, WndHeroMono>.Instance.OnOpen();
                    break;
                case "Tab_Skill": //技能界面
                    BaseWndSingleton<WndMain, WndMainMono>.Instance.OnClose();
                    BaseWndSingleton<WndHero, WndHeroMono>.Instance.OnClose();
                    BaseWndSingleton<WndExpression, WndExpressionMono>.Instance.OnClose();
                    BaseWndSingleton<WndShop, WndShopMono>.Instance.OnClose();
                    BaseWndSingleton<WndSummon, WndSummonMono>.Instance.OnClose();
                    BaseWndSingleton<WndSkill, WndSkillMono>.Instance.OnOpen();
                    break;
                case "Tab_Summon":    //召唤界面
                    BaseWndSingleton<WndMain, WndMainMono>.Instance.OnClose();
                    BaseWndSingleton<WndHero, WndHeroMono>.Instance.OnClose();
                    BaseWndSingleton<WndSkill, WndSkillMono>.Instance.OnClose();
                    BaseWndSingleton<WndExpression, WndExpressionMono>.Instance.OnClose();
                    BaseWndSingleton<WndShop, WndShopMono>.Instance.OnClose();
                    BaseWndSingleton<WndSummon, WndSummonMono>.Instance.OnOpen();
                    break;
                case "Tab_face": //表情界面
                    BaseWndSingleton<WndMain, WndMainMono>.Instance.OnClose();
                    BaseWndSingleton<WndHero, WndHeroMono>.Instance.OnClose();
                    BaseWndSingleton<WndSkill, WndSkillMono>.Instance.OnClose();
                    BaseWndSingleton<WndShop, WndShopMono>.Instance.OnClose();
                    BaseWndSingleton<WndSummon, WndSummonMono>.Instance.OnClose();
                    BaseWndSingleton<WndExpression, WndExpressionMono>.Instance.OnOpen();
                    break;
                case "Tab_Shop":    //商店界面
                    BaseWndSingleton<WndMain, WndMainMono>.Instance.OnClose();
                    BaseWndSingleton<WndHero, WndHeroMono>.Instance.OnClose();
                    BaseWndSingleton<WndSkill, WndSkillMono>.Instance.OnClose();
                    BaseWndSingleton<WndSummon, WndSummonMono>.Instance.OnClose();
                    BaseWndSingleton<WndExpression, WndExpressionMono>.Instance.OnClose();
                    BaseWndSingleton<WndShop, WndShopMono>.Instance.OnOpen();
                    break;
            }
            curWndTypeName = _obj.name;
        }
    }
    //显示主要界面
    public void OnGoMainClick()
    {
        foreach (Toggle tog in mono.toggleList)
        {
            if (tog.name == "Tab_Main")
            {
                tog.isOn = true;
                // Called directly as well as through isOn, so the switch happens even when the
                // toggle was already on and no change event fires. A second arrival for the same
                // tab stops at the name check.
                OnValueChanged(true, tog.gameObject);
                break;
            }
        }
    }

    //显示商店界面
    public void OnGoShopClick()
    {
        // Closes the info, player and chat windows if they are open, so they do not stay over the
        // shop.
        if (BaseWndSingleton<WndInfo, WndInfoMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndInfo, WndInfoMono>.Instance.OnClose();
        }
        if (BaseWndSingleton<WndPlayer, WndPlayerMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndPlayer, WndPlayerMono>.Instance.OnClose();
        }
        if (BaseWndSingleton<WndChat, WndChatMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndChat, WndChatMono>.Instance.OnClose();
        }
        foreach (Toggle tog in mono.toggleList)
        {
            if (tog.name == "Tab_Shop")
            {
                tog.isOn = true;
                OnValueChanged(true, tog.gameObject);
                break;
            }
        }
    }

    private void RefreshPlayerInfo(params object[] _temp)
    {
        CommonFunction.SetText(mono.Txt_Crystal, BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Crystals.ToString());
        CommonFunction.SetText(mono.Txt_Gold, BaseMgrSingleton<MgrLogin>.Instance.UserInfo.GoldCoin.ToString());
        CommonFunction.SetText(mono.Txt_Name, BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleName.ToString());
        CommonFunction.SetText(mono.Txt_Lvl, BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleLevel.ToString());

        // Experience is shown relative to the start of the current level. With level start 100,
        // next level 250 and player exp 160, the labels read 60 and 150 and the bar fills to 0.4.
        int curLvlEep = BaseRefDataSingleton<RefLevelList>.Instance.GetDtByLevel(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleLevel).LvlExp;
        RefLevel reMaxLevel = BaseRefDataSingleton<RefLevelList>.Instance.GetDtByLevel(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleLevel+1);
        // Used as the next-level threshold when the level table has no row for level + 1. It then
        // also serves as the displayed maximum and the fill divisor.
        int curMaxLvlEep = 9999999;
        if (reMaxLevel!=null)
        {
            curMaxLvlEep = BaseRefDataSingleton<RefLevelList>.Instance.GetDtByLevel(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleLevel + 1).LvlExp;
            CommonFunction.SetText(mono.txtMaxExp, (curMaxLvlEep - curLvlEep).ToString());
        }
        else
        {
            CommonFunction.SetText(mono.txtMaxExp, curMaxLvlEep.ToString());
        }

        CommonFunction.SetText(mono.txtCurExp , (BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Exp - curLvlEep).ToString());

        mono.Img_Exp.fillAmount = (BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Exp- curLvlEep) *1f / (curMaxLvlEep - curLvlEep);

		string rankShowMessage = CommonFunction.GetRankShowDes(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.PlayerRanking);
		CommonFunction.SetText(mono.Txt_Rank, rankShowMessage);

		CommonFunction.SetIcon (mono.Img_Icon, BaseMgrSingleton<MgrLogin>.Instance.UserInfo.RoleIcon);
        // Resets the fade to fully opaque whenever player info refreshes.
        transValue = 1;
    }

    public void UpdateCurrency()
    {
        CommonFunction.SetText(mono.Txt_Crystal, BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Crystals.ToString());
        CommonFunction.SetText(mono.Txt_Gold, BaseMgrSingleton<MgrLogin>.Instance.UserInfo.GoldCoin.ToString());
    }

    private void RefreshUpdateTrans(params object[] _temp)
    {
        // The first broadcast only marks initialization and returns, so the first fade starts on
        // the second broadcast.
        if (!isInit)
        {
            isInit = true;
            return;
        }
        // Each tick lowers alpha by 0.2 (1, 0.8, 0.6, ...) and calls this method again to schedule
        // the next tick 0.1 later. This repeats until alpha reaches zero or below, and then the
        // mask stops catching raycasts and is deactivated.
        BaseMgrSingleton< MgrTimeDelegate>.Instance.OnReginTimeDelegate(TimeDelegateType.UIChangeScenceRefreshPlayInfo, delegate ()
        {
            transValue -= 0.2f;
            if(MgrMain.instance.wndMono == null)
            {
                // Without a main window the tick stops without scheduling another, so the fade
                // ends where it is.
                return;
            }
            MgrMain.instance.wndMono.subTransObj.alpha = transValue;
            if (transValue <= 0f)
            {
                if(transValue <= 0.2f)
                {
                    MgrMain.instance.wndMono.subTransObj.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
                }
                DebugGame.Log("是否设置隐藏", DebugColor.Blue);
                MgrMain.instance.wndMono.subTransObj.gameObject.SetActive(false);
            }
            else
            {
                RefreshUpdateTrans();
            }
            
        }, 0.1f, false);
    }

    public override void OnOpen()
    {
        base.OnOpen();
    }
    public override void OnClose()
    {
        base.OnClose();
    }
    public void OnRefresh()
    {
    }
    private void OnDiamondClick(GameObject obj)
    {

    }
    private void OnGoldClick(GameObject obj)
    {

    }
    private void OnNoticeClick(GameObject obj)
    {
        BaseWndSingleton<WndNotice, WndNoticeMono>.Instance.OnOpen();
    }
    private void OnPlayerClick(GameObject obj)
    {
        //打开头像界面
        BaseWndSingleton<WndIcon, WndIconMono>.Instance.OnOpen();
    }

	/// <summary>
	/// Each flag shows or hides the dot object on its button: hero, skill or summon book.
	/// </summary>
	public void RefreshBtnDot(bool _heroFalg,bool _skillFlag,bool _summonBookFlag){
		if (_heroFalg) {
			CommonFunction.SetObjActive (mono.heroDotObj, true);
		} else {
			CommonFunction.SetObjActive (mono.heroDotObj, false);
		}

		if (_skillFlag) {
			CommonFunction.SetObjActive (mono.skillDotObj, true);
		} else {
			CommonFunction.SetObjActive (mono.skillDotObj, false);
		}

		if (_summonBookFlag) {
			CommonFunction.SetObjActive (mono.summonDotObj, true);
		} else {
			CommonFunction.SetObjActive (mono.summonDotObj, false);
		}
	}

}

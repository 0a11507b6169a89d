/*
 * Initializes each UI window singleton against its GameObject from the supplied WndMono and keeps
 * a stack of full-screen windows in which only the top one is shown. Init must run before
 * AddBaseWnd or DeleteBaseWnd, because it creates wndList and seeds it with WndMain as the bottom
 * entry. AddBaseWnd hides every window beneath a newly added one, and DeleteBaseWnd shows
 * whichever window becomes the top after a removal.
 */
using System.Collections.Generic;
using UnityEngine;

public class MgrUi : BaseMgrSingleton<MgrUi>
{
    /// <summary>
    /// Window stack, bottom first; the last entry is the one left active.
    /// </summary>
    public List<BaseWnd> wndList;//所有界面
    public int wndListOpenCount;//墙上界面的个数
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(WndMono _wndMono)
    {   
        // A null argument returns before anything is set, leaving wndList as it was.
        if (_wndMono == null) return;
        // The first WndMono passed is kept on MgrMain; later calls show that stored object's
        // subTransObj, while the windows below are initialized from the argument.
        if (MgrMain.instance.wndMono == null)
        {
            MgrMain.instance.wndMono = _wndMono;
        }
        MgrMain.instance.wndMono.subTransObj.gameObject.SetActive(true);
        // Recreating the list discards any earlier stack, so calling Init again resets it to
        // WndMain alone.
        wndList = new List<BaseWnd>();
        BaseWndSingleton<WndCommon, WndCommonMono>.Instance.OnInit(_wndMono.wndCommonMono.gameObject);
        BaseWndSingleton<WndMain, WndMainMono>.Instance.OnInit(_wndMono.wndMainMono.gameObject);
        BaseWndSingleton<WndHero, WndHeroMono>.Instance.OnInit(_wndMono.wndHeroMono.gameObject);
        BaseWndSingleton<WndSkill, WndSkillMono>.Instance.OnInit(_wndMono.wndSkillMono.gameObject);
        BaseWndSingleton<WndExpression, WndExpressionMono>.Instance.OnInit(_wndMono.wndExpressionMono.gameObject);
        BaseWndSingleton<WndSummon, WndSummonMono>.Instance.OnInit(_wndMono.wndSummonMono.gameObject);
        BaseWndSingleton<WndChat, WndChatMono>.Instance.OnInit(_wndMono.wndChatMono.gameObject);
        BaseWndSingleton<WndMail, WndMailMono>.Instance.OnInit(_wndMono.wndMailMono.gameObject);
        BaseWndSingleton<WndMailDetail, WndMailDetailMono>.Instance.OnInit(_wndMono.wndMailDetailMono.gameObject);
        BaseWndSingleton<WndRelation, WndRelationMono>.Instance.OnInit(_wndMono.wndRelationMono.gameObject);
        BaseWndSingleton<WndPlayer, WndPlayerMono>.Instance.OnInit(_wndMono.wndPlayerMono.gameObject);
        BaseWndSingleton<WndSetting, WndSettingMono>.Instance.OnInit(_wndMono.wndSettingMono.gameObject);
        BaseWndSingleton<WndCommunity, WndCommunityMono>.Instance.OnInit(_wndMono.wndCommunityMono.gameObject);
        BaseWndSingleton<WndEvent, WndEventMono>.Instance.OnInit(_wndMono.wndEventMono.gameObject);
        BaseWndSingleton<WndInvite, WndInviteMono>.Instance.OnInit(_wndMono.wndInviteMono.gameObject);
        BaseWndSingleton<WndTeam, WndTeamMono>.Instance.OnInit(_wndMono.wndTeamMono.gameObject);
        BaseWndSingleton<WndSearch, WndSearchMono>.Instance.OnInit(_wndMono.wndSearchMono.gameObject);
        BaseWndSingleton<WndHeroEdit, WndHeroEditMono>.Instance.OnInit(_wndMono.wndHeroEditMono.gameObject);
        BaseWndSingleton<WndSkillList, WndSkillListMono>.Instance.OnInit(_wndMono.wndSkillListMono.gameObject);
        BaseWndSingleton<WndBattleEnd, WndBattleEndMono>.Instance.OnInit(_wndMono.wndBattleEndMono.gameObject);
        BaseWndSingleton<WndBattleResult, WndBattleResultMono>.Instance.OnInit(_wndMono.wndBattleResultMono.gameObject);
        BaseWndSingleton<WndBattleResult2, WndBattleResult2Mono>.Instance.OnInit(_wndMono.wndBattleResult2Mono.gameObject);
        BaseWndSingleton<WndRank, WndRankMono>.Instance.OnInit(_wndMono.wndRankMono.gameObject);
        BaseWndSingleton<WndIcon, WndIconMono>.Instance.OnInit(_wndMono.wndIconMono.gameObject);
        BaseWndSingleton<WndRoom, WndRoomMono>.Instance.OnInit(_wndMono.wndRoomMono.gameObject);
        BaseWndSingleton<WndInfo, WndInfoMono>.Instance.OnInit(_wndMono.wndInfoMono.gameObject);
        BaseWndSingleton<WndRobotMatch, WndRobotMatchMono>.Instance.OnInit(_wndMono.wndRobotMatchMono.gameObject);
        BaseWndSingleton<WndShop, WndShopMono>.Instance.OnInit(_wndMono.wndShopMono.gameObject);
        BaseWndSingleton<WndShare, WndShareMono>.Instance.OnInit(_wndMono.wndShareMono.gameObject);
        BaseWndSingleton<SubWndHeroDetail, WndHeroDetailMono>.Instance.OnInit(_wndMono.wndHeroDetailMono.gameObject);
        BaseWndSingleton<SubWndSkillDetail, WndSkillDetailMono>.Instance.OnInit(_wndMono.wndSkillDetailMono.gameObject);
        BaseWndSingleton<WndReConnect, WndReConnectMono>.Instance.OnInit(_wndMono.wndReConnectMono.gameObject);
        BaseWndSingleton<WndDailyQuest, WndDailyQuestMono>.Instance.OnInit(_wndMono.wndDailyQuestMono.gameObject);
        BaseWndSingleton<WndExpressionDetail, WndExpressionDetailMono>.Instance.OnInit(_wndMono.wndExpressionDetailMono.gameObject);
        BaseWndSingleton<WndQuestTips, WndQuestTipsMono>.Instance.OnInit(_wndMono.wndQuestTipsMono.gameObject);
        BaseWndSingleton<WndHint, WndHintMono>.Instance.OnInit(_wndMono.wndHintMono.gameObject);
        BaseWndSingleton<WndReward, WndRewardMono>.Instance.OnInit(_wndMono.wndRewardMono.gameObject);
        BaseWndSingleton<WndItemDetail, WndItemDetailMono>.Instance.OnInit(_wndMono.wndItemDetailMono.gameObject);
        BaseWndSingleton<SubWndHeroSkinBuy, WndHeroSkinBuyMono>.Instance.OnInit(_wndMono.wndheroSkinBuyMono.gameObject);
        BaseWndSingleton<WndWait, WndWaitMono>.Instance.OnInit(_wndMono.wndWaitMono.gameObject);
        BaseWndSingleton<WndFps, WndFpsMono>.Instance.OnInit(_wndMono.wndFpsMono.gameObject);
        BaseWndSingleton<WndLoading, WndLoadingMono>.Instance.OnInit(_wndMono.wndLoadingMono.gameObject);
        BaseWndSingleton<WndNotice, WndNoticeMono>.Instance.OnInit(_wndMono.wndNoticeMono.gameObject);
        BaseWndSingleton<WndLoopText, WndLoopTextMono>.Instance.OnInit(_wndMono.wndLoopTextMono.gameObject);
        BaseWndSingleton<WndLoopHornText, WndLoopHornTextMono>.Instance.OnInit(_wndMono.wndLoopHornTextMono.gameObject);
        BaseWndSingleton<WndSeasonReward, WndSeasonRewardMono>.Instance.OnInit(_wndMono.wndSeasonRewardMono.gameObject);
        BaseWndSingleton<SubWndSummonBookBuy, WndSummonBookBuyMono>.Instance.OnInit(_wndMono.wndSummonBookBuyMono.gameObject);
        BaseWndSingleton<WndCondition, WndConditionMono>.Instance.OnInit(_wndMono.wndConditionMono.gameObject);
        // WndMain is added without AddBaseWnd, so nothing is hidden here and it stays at the
        // bottom, where DeleteBaseWnd can reveal it.
        wndList.Add(BaseWndSingleton<WndMain, WndMainMono>.Instance);
    }
    public void Clear()
    {
    }

    /// <summary>
    /// Hides every earlier entry, leaving only the new one active; the added window's own
    /// visibility is not changed here. Example: with [WndMain, WndShop], adding WndMail hides
    /// WndMain and WndShop. Adding a window already in the list hides it too, since its earlier
    /// entry is among those hidden.
    /// </summary>
    public void AddBaseWnd(BaseWnd _baseWnd)
    {
        int oldCount = wndList.Count;
        wndList.Add(_baseWnd);
        for (int index = 0; index < oldCount; index++)
        {
            wndList[index].wnd.SetActive(false);
        }
    }

    /// <summary>
    /// List.Remove drops only the first matching entry and does nothing for a window not in the
    /// list; either way the new last entry is reactivated. Continuing the example, deleting WndMail
    /// shows WndShop again while WndMain stays hidden. An empty list shows nothing.
    /// </summary>
    public void DeleteBaseWnd(BaseWnd _baseWnd)
    {
        wndList.Remove(_baseWnd);
        int deleteIndex = wndList.Count - 1;
        if (deleteIndex >= 0)
        {
            wndList[deleteIndex].wnd.SetActive(true);
        }
    }
}

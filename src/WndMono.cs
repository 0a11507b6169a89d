/*
 * Scene-level holder that references each window's view component so that window controllers can
 * find their mono. The fields are grouped after two parent objects, Top_Panel and Mid_Panel, and
 * end with a CanvasGroup and three offline window objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class WndMono : MonoBehaviour
{
    /// <summary>
    /// Main screens and full windows are listed below this panel.
    /// </summary>
    public GameObject Top_Panel;
    public WndMainMono wndMainMono;
    public WndHeroMono wndHeroMono;
    public WndCommonMono wndCommonMono;
    public WndSkillMono wndSkillMono;
    public WndExpressionMono wndExpressionMono;
    public WndSummonMono wndSummonMono;
    public WndShopMono wndShopMono;
    public WndChatMono wndChatMono;
    public WndMailMono wndMailMono;
    public WndMailDetailMono wndMailDetailMono;
    public WndRelationMono wndRelationMono;
    public WndPlayerMono wndPlayerMono;
    public WndSettingMono wndSettingMono;
    public WndCommunityMono wndCommunityMono;
    public WndEventMono wndEventMono;
    public WndInviteMono wndInviteMono;
    public WndTeamMono wndTeamMono;
    public WndSearchMono wndSearchMono;
    public WndHeroEditMono wndHeroEditMono;
    public WndSkillListMono wndSkillListMono;
    public WndBattleEndMono wndBattleEndMono;
    public WndBattleResultMono wndBattleResultMono;
    public WndBattleResult2Mono wndBattleResult2Mono;
    public WndRankMono wndRankMono;
    public WndIconMono wndIconMono;
    public WndRoomMono wndRoomMono;
    public WndInfoMono wndInfoMono;
    public WndRobotMatchMono wndRobotMatchMono;
    public WndShareMono wndShareMono;

    /// <summary>
    /// Detail, hint, reward, loading and other overlay windows are listed below this panel.
    /// </summary>
    public GameObject Mid_Panel;
    public WndHeroDetailMono wndHeroDetailMono;
    public WndSkillDetailMono wndSkillDetailMono;
    public WndDailyQuestMono wndDailyQuestMono;
    public WndExpressionDetailMono wndExpressionDetailMono;
    public WndQuestTipsMono wndQuestTipsMono;
    public WndHintMono wndHintMono;
    public WndRewardMono wndRewardMono;
    public WndItemDetailMono wndItemDetailMono;
    public WndHeroSkinBuyMono wndheroSkinBuyMono;
    public WndReConnectMono wndReConnectMono;
    public WndWaitMono wndWaitMono;
    public WndFpsMono wndFpsMono;
    public WndLoadingMono wndLoadingMono;
    public WndNoticeMono wndNoticeMono;
    public WndLoopTextMono wndLoopTextMono;
    public WndLoopHornTextMono wndLoopHornTextMono;
    public WndSeasonRewardMono wndSeasonRewardMono;
    public WndSummonBookBuyMono wndSummonBookBuyMono;
    public WndConditionMono wndConditionMono;

    /// <summary>
    /// A CanvasGroup sets alpha, interactivity and raycast blocking for every child under it at
    /// once.
    /// </summary>
    public CanvasGroup subTransObj;

    /// <summary>
    /// Three plain GameObjects for the offline window and its connect and connect error states.
    /// </summary>
    public GameObject Obj_OffLineWnd;
    public GameObject Obj_OffLineWndConnect;
    public GameObject Obj_OffLineWndConnectError;
}

/*
 * Holds the Inspector-assigned UI references for many windows and sub-panels: season rewards,
 * player profile, rank, rankings, relations, search, report, reward, robot match, room, FPS
 * display and settings. Nearly all of these classes are plain field containers that window classes
 * read; WndSeasonReward, for instance, clones ItemPrefab into Grid and writes SeasonName and
 * RemainDayTxt. The one class with logic, SubPlayerRankRewardItemMono, parses a "type:id:count"
 * reward string, hides all of its icons and labels, and then shows only those matching the type.
 * Some monos nest others, so one window root reaches its whole tree.
 */
using IO.Operations;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fields are public so that Unity serializes them and they can be wired in the Inspector.
/// Renaming any field drops the reference stored for it, and an unassigned field stays null.
/// </summary>
public class WndSeasonRewardMono : BaseMono
{
    /// <summary>
    /// Template for reward rows. WndSeasonReward instantiates copies under Grid through
    /// CommonFunction.GetItemWnd and activates each copy.
    /// </summary>
    public SeasonRewardItem ItemPrefab;
    public GridLayoutGroup Grid;
    public Text SeasonName;
    public Text RemainDayTxt;
    /// <summary>
    /// Bound in WndSeasonReward.OnInit to close the window.
    /// </summary>
    public GameObject Btn_Back;
}
/// <summary>
/// 玩家信息组件
/// </summary>
public class SubPlayerMainListItemMono : BaseMono
{
    /// <summary>
    /// Only an icon and a name, matching the Prefabs template of SubPlayerMainListMono that rows
    /// under Grid_Parents are typed by.
    /// </summary>
    public Image Img_Icon;
    public Text Txt_Name;
}
/// <summary>
/// 玩家信息组件
/// </summary>
public class SubPlayerMainListMono : BaseMono
{
    public GameObject Btn_Like;
    public Text Txt_Symbol;
    public GameObject Btn_Left;
    public GameObject Btn_Right;
    public GridLayoutGroup Grid_Parents;
    public SubPlayerMainListItemMono Prefabs;
    public GameObject Btn_SendLike;
    public Text Txt_LikeCount;
    public Text Txt_CurPage;
    public Text Txt_MaxPage;
    public GameObject Obj_NoTips;

}
/// <summary>
/// 玩家信息组件
/// </summary>
public class SubPlayerMainMono : BaseMono
{
    public Image icon;
    public GameObject objBtnIcon;
    public Text Txt_Name;
    public GameObject objSignature;
    public Text Txt_Signature;
    public Text Txt_ID;
    public GameObject Btn_LikeList;
    public GameObject Btn_LikeBtn;
    public Text Txt_FollowCount;
    public Text Txt_FollowerCount;
    public Text Txt_LikeCount;
    public GameObject Btn_Edit;
    public GameObject btnSetIcon;
    public GameObject Btn_Follow;
    public GameObject Btn_Black;
    public GameObject Btn_CancelFollow;
    public GameObject Btn_CancelBlack;
    public GameObject Btn_Like;
    public GameObject Btn_Switch;
    public GameObject Btn_Lock;

    public GameObject Obj_Male;
    public GameObject Obj_Female;
    public GameObject Obj_Secret;

    public Image Img_RankIcon;
    public Text Txt_RankName;
    public GameObject btnChat;
}
/// <summary>
/// Obj_Star and the four numbered star lists are separate lists, each sized in the Inspector.
/// rewardListMono links to the popup whose rows are SubPlayerRankRewardItemMono.
/// </summary>
public class SubPlayerRankMono : BaseMono
{
    public Image icon;
    public Text Txt_Name;
    public Text Txt_ProtectScore;
    public Text Txt_EnableProtectScore;
    public Text Txt_RankRule;
    public Text Txt_Des;
    public Text Txt_Des2;
    public Text Txt_MinRank;
    public Text Txt_MaxRank;
    public Slider objSlider;
    public Text txtRankDes;
    public GameObject Btn_Point;
    public GameObject Btn_Left;
    public GameObject Btn_Right;
    public GameObject Btn_Rule;
    public GameObject Btn_Reward;

    public GameObject Panel_Rule;
    public GameObject Panel_Reward;

    public GameObject Obj_CurRank;
    public GameObject Obj_OtherRank;
    public Image Img_CirCle;
    /// <summary>
    /// Each List&lt;GameObject&gt; is serialized as a resizable array, so its length is whatever
    /// was assigned in the Inspector.
    /// </summary>
    public List<GameObject> Obj_Star;
    public List<GameObject> Obj_Star3List;
    public List<GameObject> Obj_Star4List;
    public List<GameObject> Obj_Star5List;
    public List<GameObject> Obj_Star6List;

    public SubPlayerRankRewardListMono rewardListMono;
}

/// <summary>
/// One reward row. InitData must be called on every reuse because it is the only place that resets
/// which visuals are shown.
/// </summary>
public class SubPlayerRankRewardItemMono : BaseMono
{
    public Image imgSkin;
    public Image imgSkill;
    public Image imgHero;
    public Image imgFace;
    public GameObject objPanelPiece;
    public Image imgPieceSkill;
    public Image imgPieceHero;
    
    public Image imgCoin;
    public Text txtName;
    public Text txtCount;

    public Text txtHeroName;
    public Text txtSkillName;
    public Text txtSkinName;
    /// <summary>
    /// Expects at least three colon-separated fields. Fewer fields make the indexing throw
    /// IndexOutOfRangeException, and any extra fields are ignored. Split runs three times on the
    /// same string.
    /// </summary>
    public void InitData(string _strReward)
    {
        // Appending "" leaves the string unchanged; a null _strReward would already have thrown at
        // Split.
        string rewardType = _strReward.Split(':')[0] + "";//奖励类型
        string itemId = _strReward.Split(':')[1] + "";
        string count = _strReward.Split(':')[2] + "";
        // All eight icon objects and four labels are switched off first, so a row reused for a
        // different reward type shows nothing left over from the previous one.
        CommonFunction.SetObjActive(imgSkin.gameObject, false);
        CommonFunction.SetObjActive(imgSkill.gameObject, false);
        CommonFunction.SetObjActive(imgHero.gameObject, false);
        CommonFunction.SetObjActive(imgFace.gameObject, false);
        CommonFunction.SetObjActive(objPanelPiece, false);
        CommonFunction.SetObjActive(imgPieceHero.gameObject, false);
        CommonFunction.SetObjActive(imgPieceSkill.gameObject, false);
        CommonFunction.SetObjActive(imgCoin.gameObject, false);

        CommonFunction.SetObjActive(txtName.gameObject, false);
        CommonFunction.SetObjActive(txtHeroName.gameObject, false);
        CommonFunction.SetObjActive(txtSkillName.gameObject, false);
        CommonFunction.SetObjActive(txtSkinName.gameObject, false);

        // Matches on the raw type text, so "03" or " 3" fall through to default and show only the
        // count.
        switch (rewardType)
        {
            case "0":           //金币
            case "1":           //木材
            case "2":           //铜币
                // The three types share one lookup in the item table, and the icon and name come
                // from the item rather than the type code. For example, "1:7:20" shows item 7's
                // icon in imgCoin, its name in txtName, and the count "20".
                RefItem _itemRefJinbi = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(int.Parse(itemId));
                if (_itemRefJinbi != null)
                {
                    CommonFunction.SetObjActive(imgCoin.gameObject, true);
                    CommonFunction.SetIcon(imgCoin, _itemRefJinbi.itemIcon);
                    CommonFunction.SetText(txtName, _itemRefJinbi.itemName);
                    CommonFunction.SetObjActive(txtName.gameObject, true);
                }
                break;
            case "3":
                // A null lookup leaves every visual hidden, and only the count is shown.
                RefHero _hero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(int.Parse(itemId));
                if (_hero != null)
                {
                    CommonFunction.SetObjActive(imgHero.gameObject, true);
                    CommonFunction.SetIcon(imgHero, _hero.heroIcon);
                    CommonFunction.SetText(txtHeroName, _hero.heroName);
                    CommonFunction.SetObjActive(txtHeroName.gameObject, true);
                }
                break;
            case "4":
                RefSkill _skill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(int.Parse(itemId));
                if (_skill != null)
                {
                    CommonFunction.SetObjActive(imgSkill.gameObject, true);
                    CommonFunction.SetIcon(imgSkill, _skill.skillIcon);
                    CommonFunction.SetText(txtSkillName, _skill.skillName);
                    CommonFunction.SetObjActive(txtSkillName.gameObject, true);
                }
                break;
            case "5":
                // Expressions reuse txtName instead of a label of their own.
                RefExpression _rExpression = BaseRefDataSingleton<RefExpressionList>.Instance.GetExpressionByExpressionId(int.Parse(itemId));
                if (_rExpression != null)
                {
                    CommonFunction.SetObjActive(imgFace.gameObject, true);
                    CommonFunction.SetIcon(imgFace, _rExpression.expressionIcon);
                    CommonFunction.SetText(txtName, _rExpression.expressionName);
                    CommonFunction.SetObjActive(txtName.gameObject, true);
                }
                break;
            case "6":       //英雄卡碎片
            case "7":       //技能卡碎片
                // Both piece types look up the item table and branch on the item's own itemType,
                // not on the code. An item of neither chip type turns on objPanelPiece with no
                // icon or label inside it.
                RefItem _refItem = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(int.Parse(itemId));
                if (_refItem != null)
                {
                    CommonFunction.SetObjActive(objPanelPiece, true);
                    if (_refItem.itemType == ItemType.HeroChip)
                    {
                        CommonFunction.SetObjActive(imgPieceHero.gameObject, true);
                        CommonFunction.SetIcon(imgPieceHero, _refItem.itemIcon);
                        CommonFunction.SetText(txtHeroName, _refItem.itemName);
                        CommonFunction.SetObjActive(txtHeroName.gameObject, true);
                    }
                    else if (_refItem.itemType == ItemType.SkillChip)
                    {
                        CommonFunction.SetObjActive(imgPieceSkill.gameObject, true);
                        CommonFunction.SetIcon(imgPieceSkill, _refItem.itemIcon);
                        CommonFunction.SetText(txtSkillName, _refItem.itemName);
                        CommonFunction.SetObjActive(txtSkillName.gameObject, true);
                    }
                }
                break;
            case "9"://皮肤
                // Uses the hero table, but takes skinIcon for the image and heroName for the
                // label.
                RefHero _refSkin = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(int.Parse(itemId));
                if (_refSkin != null)
                {
                    CommonFunction.SetObjActive(imgSkin.gameObject, true);
                    CommonFunction.SetIcon(imgSkin, _refSkin.skinIcon);

                    CommonFunction.SetText(txtSkinName, _refSkin.heroName);
                    CommonFunction.SetObjActive(txtSkinName.gameObject, true);

                }
                break;
            // Unlisted codes, 8 among them, get no icon or name, and their itemId is never parsed,
            // so a non-numeric id does not throw here. The listed cases use int.Parse, which
            // throws FormatException on a non-numeric id.
            default:
                break;
        }
        // Runs for every type, even when a lookup failed or the code is unknown. It shows the
        // third field exactly as given, without parsing it.
        CommonFunction.SetText(txtCount, count);
    }
    /// <summary>
    /// Only deactivates the row. The icons and texts keep their state until the next InitData.
    /// </summary>
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}

/// <summary>
/// ItemPrefab is the row template for children of Grid. objClose belongs to the same popup.
/// </summary>
public class SubPlayerRankRewardListMono : BaseMono
{
    public GameObject objClose;
    public GridLayoutGroup Grid;
    public SubPlayerRankRewardItemMono ItemPrefab;
}
/// <summary>
/// Root of the player window. Besides the tab toggles, it holds the profile, list, rank, history
/// and season sub-panel monos, so one reference reaches all of them.
/// </summary>
public class WndPlayerMono : BaseMono
{
    public GameObject Btn_Back;
    public List<Toggle> Toggle_List;
    public GameObject Btn_Switch;
    public GameObject Btn_Lock;

    public SubPlayerRankMono Obj_Rank;
    public SubPlayerMainMono Obj_Main;
    public SubPlayerHistoryMono Obj_History;
    public SubPlayerMainListMono Obj_MainList;
    public SubMySeasonsMono objMySeasons;
}
/// <summary>
/// Rank1, Rank2 and Rank3 are three separate images, held apart from both Txt_Number and
/// Img_RankIcon.
/// </summary>
public class WndRankItemMono : BaseMono
{
    public Image Rank1;
    public Image Rank2;
    public Image Rank3;
    public Image ToggleBg;
    public Text Txt_Number;
    public Image Img_Icon;
    public Text Txt_Name;
    public Text Txt_Increase;
    public Text Txt_All;
    public Text Txt_Rank;
    public Image Img_RankIcon;
}

public class WndRankMono : BaseMono
{
    public GameObject Btn_Close;
    public List<Toggle> Tog_RankTypeList;
    public List<Toggle> Tog_RankTimeTypeList;
    public List<GameObject> Obj_RankTitleList;
    public List<GameObject> Obj_RankTimeTitleList;
    public GridLayoutGroup Grid_Parents;
    public WndRankItemMono Obj_prefabs;

    public GameObject Obj_TitleWinIncrease;
    public GameObject Obj_TitleFollowerIncrease;
    public GameObject Obj_TitleLikeIncrease;
}
public class WndRelationItemMono : BaseMono
{
    public Text Txt_Name;
    public Text Txt_Rank;
    public GameObject Obj_Follow;
    public GameObject Obj_Follower;
    public GameObject Obj_Both;
    public GameObject Obj_BlackList;
    public GameObject Obj_NewFollower;
    public Image Img_Icon;
}

/// <summary>
/// Obj_Item is the row template for Grid_Parent. The search panel, with its inputFieldInfo, and the
/// scroll view are separate objects under the same window.
/// </summary>
public class WndRelationMono : BaseMono
{
    public Text Txt_Title;
    public GameObject Btn_Back;
    public List<Toggle> toggleList;
    public Text Txt_Traslate;
    public GridLayoutGroup Grid_Parent;
    public WndRelationItemMono Obj_Item;
    public GameObject Obj_PanelSearch;
    public InputField inputFieldInfo;
    public GameObject Obj_PanelScrollview;
    public GameObject Obj_FollowerRedTog;
    public GameObject Btn_MakeFriend;

    public WndRelationMakeFriend wndMF;
}
//精准搜索script
public class WndSearchAccurateMono : BaseMono
{
    /// <summary>
    /// Buttons for both follow states are held as separate objects, Btn_Follow and Btn_Followed.
    /// </summary>
    public GameObject Btn_Close;
    public GameObject Btn_Follow;
    public GameObject Btn_Followed;
    public Text Txt_Name;
    public Text txtLvl;
    public Text Txt_Rank;
    public Image Img_Icon;
    public Image Img_Rank;
}
//模糊搜索script
public class WndSearchMono : BaseMono
{
    /// <summary>
    /// Groups the two search result panels, so a single reference reaches both the single-result
    /// view and the list view.
    /// </summary>
    public WndSearchAccurateMono accurateMono;
    public WndSearchVagueMono VagueMono;
}
public class WndSearchVagueItemMono : BaseMono
{
    public Text Txt_Name;
    public Text Txt_Rank;
    public Text txtLvl;
    public Image Img_Icon;
    public Image Img_Rank;
    public GameObject Btn_Follow;
    public GameObject Btn_Followed;
}
//模糊搜索script
public class WndSearchVagueMono : BaseMono
{
    public GridLayoutGroup Grid_Parents;
    /// <summary>
    /// Row template for Grid_Parents. Each row repeats the accurate view's follow buttons, name,
    /// rank, level and images.
    /// </summary>
    public WndSearchVagueItemMono Obj_Item;
    public GameObject Btn_Close;


}
public class WndReportMono : BaseMono
{
    public GameObject Btn_Back;
    public List<Toggle> Tog_List;
    public InputField Ipt_Other;
    public GameObject Btn_Report;
}
/// <summary>
/// Hero pieces, skill pieces, heroes, skills, skins, faces, currency and other items each have a
/// separate image. Txt_currency and the three type-specific name labels are separate from Txt_Name.
/// </summary>
public class WndRewardItemMono : BaseMono
{
    public GameObject objHeroPiece;
    public Image imgHeroPieceIcon;
    public GameObject objSkillPiece;
    public Image imgSkillPieceIcon;
    public GameObject Obj_HeroFrame;
    public Image imgHeroIcon;
    public GameObject Obj_SkillFrame;
    public Image imgSkillIcon;

    public Text Txt_Count;
    public GameObject Obj_Trade;
    public GameObject Obj_ImgIconGold;
    public Image objCurrencyType;
    public Text Txt_currency;
    public Text Txt_Name;

    public Text txtHeroname;
    public Text txtSkillName;
    public Text txtSkinName;


    public Image imgCurrency;

    public Image imgOtherItem;
    public Image imgSkin;

    public Image imgFace;
}
public class WndRewardMono : BaseMono
{
    public GridLayoutGroup Grid_Parents;
    public GameObject Btn_Close;
    public WndRewardItemMono Obj_Item;
    public GameObject Obj_RewardParents;
    public GameObject Obj_Bg;
    public GameObject Obj_ModelParents;
    public GameObject OBJ_Model;
    /// <summary>
    /// Serialized as a plain float, so it is 0 unless set in the Inspector.
    /// </summary>
    public float AnimTime;
    public GameObject objReward;
    public GameObject objHero;
    public GameObject objSkill;
    public GameObject objSkin;
    public Text txtName;
    public Text txtHeroName;
    public Text txtSkillName;
    public Text txtSkinName;
    public GameObject objAnchors;

    public Image objImgSkill;

    /// <summary>
    /// Unity serializes this list only if BookTypeInfo is a serializable type.
    /// </summary>
    public List<BookTypeInfo> SummonBookModelList;
}
/// <summary>
/// Two hero grids, each with its own WndHeroItemMono template: Obj_HeroPrefabs for Grid_HeroList
/// and Obj_HeroSkinPrefabs for Grid_HeroSkinList.
/// </summary>
public class WndRobotMatchMono : BaseMono
{
    public GameObject Btn_Close;
    public Text Txt_Name;
    public Text Txt_Des;
    public Image Img_SkillIcon1;
    public Image Img_SkillIcon2;
    public Image Img_SkillIcon3;
    public GameObject Btn_Skill1;
    public GameObject Btn_Skill2;
    public GameObject Btn_Skill3;
    public GridLayoutGroup Grid_HeroList;
    public WndHeroItemMono Obj_HeroPrefabs;
    public GameObject Obj_MoblePos;
    public float ModelScale;
    public GameObject btnFight;
    public Image Img_SkillSelf;
    public Image Img_SkillPASSIVE;
    public Text Txt_SkillSelfName;
    public Text Txt_SkillSelfDes;
    public Text txtSkillPassiveName;
    public Text txtSkillPassiveDes;

    public GameObject objPanelActive;
    public GameObject objPanelPassive;

    public GameObject objHeroList;
    public GameObject objHeroSkinList;

    public Text txtHeroSkinDes;

    public GameObject btnHeroObj;
    public GameObject btnHeroSkinObj;

    public GridLayoutGroup Grid_HeroSkinList;
    public WndHeroItemMono Obj_HeroSkinPrefabs;


    public GameObject objPanelProperty;
    public List<WndHeroEditToggleInfo> toggleList;
}
/// <summary>
/// A room slot holds its empty-state objects (emptyIcon, emptyTxt) apart from playerItem. The ready
/// labels are two separate objects as well.
/// </summary>
public class WndRoomItemMono : BaseMono
{
    public GameObject emptyIcon;
    public GameObject emptyTxt;
    public GameObject playerItem;
    public Image playerIcon;
    public Image playerSkill_1;
    public Image playerSkill_2;
    public Image playerSkill_3;
    public Image playerSkill_tf;
    public Text playerName;
    public GameObject Obj_RoomMaster;
    public GameObject Obj_Ready;
    public GameObject objTxtReady;
    public GameObject objTxtCancelReady;

    public GameObject objGridSkill;

    public GameObject objTxtUnknow;
}
public class WndRoomMono : BaseMono
{
    public List<teamToggleInfo> toggleList;
    public GameObject friendGrid;
    public WndTeamFriendItemMono friendPrefab;
    public GameObject chatGrid;
    public WndChatItemMono chatPrefab;
    public Scrollbar Obj_ChatScrollbar;
    public InputField chatInput;
    public GameObject backBtn;
    public GameObject sendBtn;
    public GameObject fightBtn;
    /// <summary>
    /// Entries are RoomItemInfo values, each pairing an itemId and a teamId with a slot mono.
    /// </summary>
    public List<RoomItemInfo> itemList;
    public GameObject btnAddRobot_1;
    public GameObject btnAddRobot_2;
    public GameObject btnAddRobot_3;
    public GameObject GoldBuffObj;
    public GameObject ExpBuffObj;
    public GameObject Panel_Gold;
    public GameObject Panel_Exp;
    public Text RemainGoldTxt;
    public Text RemainExpTxt;
    public GameObject btnReady;
    public GameObject btnCancelReady;


}
/// <summary>
/// [Serializable] lets Unity store each entry of WndRoomMono.itemList with its own fields in the
/// Inspector. Without it, the list would not be serialized.
/// </summary>
[Serializable]
public class RoomItemInfo
{
    public int itemId;
    public int teamId;
    public WndRoomItemMono itemMono;

}
/// <summary>
/// Six Color fields are set in the Inspector. Any that is never assigned keeps default(Color),
/// which is (0,0,0,0) and fully transparent.
/// </summary>
public class WndFpsMono : BaseMono
{
    public Text Txt_FpsValue;
    public Text Txt_PingValue;
    public Text Txt_FpsUnit;
    public Text Txt_PingUnit;
    public Color Col_FpsBelow30;
    public Color Col_FpsBetween4560;
    public Color Col_FpsBetween3045;
    public Color Col_PingBelow100;
    public Color Col_PingBetween100200;
    public Color Col_PingUp200;
}
/// <summary>
/// Tog_Tab and Obj_List are separate lists. Tog_List, Ipt_Other and Btn_Report repeat the field
/// names and types of WndReportMono.
/// </summary>
public class WndSettingMono : BaseMono
{
    public Toggle Tog_Music;
    public Toggle Tog_MusicBg;
    public Toggle Tog_OperationFix;
    public Toggle Tog_OperationMove;
    public Toggle Tog_Fps;
    public Toggle Tog_Ping;
    public GameObject Btn_Back;
    public List<Toggle> Tog_Tab;
    public List<GameObject> Obj_List;
    public List<Toggle> Tog_List;
    public InputField Ipt_Other;
    public GameObject Btn_Report;
}

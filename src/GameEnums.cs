/*
 * Integer enumerations for the game layer; they carry no behaviour, so each meaning lies in the
 * value alone. The pool-type enums end in a LENGTH member that counts the members before it.
 * SkillEffectType, CoinType and BuffShopItemType begin at 1, so their default 0 has no name. The
 * two message enums use separate hundreds ranges, and PlayerState and TraceType give some values
 * two names.
 */
using System;

/// <summary>
/// Values run 0 to 15 in declaration order and do not match the digits in each name
/// (ATK_SKILL_ID_2001 is 0); LENGTH is 16, so a loop from 0 to below LENGTH reaches each member
/// once.
/// </summary>
public enum AttackPoolType
{
    ATK_SKILL_ID_2001 = 0,
    ATK_SKILL_ID_1001 = 1,
    ATK_SKILL_ID_6002 = 2,
    ATK_SKILL_ID_6003 = 3,
    ATK_SKILL_ID_4002 = 4,
    ATK_SKILL_ID_3003 = 5,
    ATK_SKILL_ID_4004 = 6,
    ATK_SKILL_ID_6006 = 7,
    ATK_SKILL_ID_7001 = 8,
    ATK_SKILL_ID_2101 = 9,
    ATK_SKILL_ID_6105 = 10,
    ATK_SKILL_ID_6102_1 = 11,
    ATK_SKILL_ID_6102_2 = 12,
    ATK_SKILL_ID_3104 = 13,
    ATK_SKILL_ID_80007 = 14,
    ATK_SKILL_ID_80001 = 15,
    LENGTH = 16,
}

/// <summary>
/// Values are explicit, so reordering members does not change them. Values 6 to 8 are unused here.
/// </summary>
public enum BattleType
{
    Guild = 0,
    Rank = 1,
    CustomRoom = 2,
    Robot = 3,
    // BURST and LocalPvp only hide the wait window's cancel button (MgrGameRoom); 4 and 5 were free.
    BURST = 4,
    LocalPvp = 5,
    Warlock = 9,
}

public enum BroadCastType
{
    UIRefreshButton = 0,
    RefreshPlayerMoney = 1,
    UIRefreshPlayerInfo = 2,
    UIRefreshChatInfo = 3,
    UIRefreshMailInfo = 4,
    UIRefreshMailDetailInfo = 5,
    UIRefreshHeroInfo = 6,
    UIRefreshSkillInfo = 7,
    UIRefreshTeamFriendInfo = 8,
    UIRefreshTeamItemInfo = 9,
    UIRefreshPlayerNameInfo = 10,
    UIRefreshTransMaskAlpha = 11,
    UIRefreshSummomCurrency = 12,
    UIRefreshShopCurrency = 13,
    UIRefreshHeroDetailInfo = 14,
    UIRefreshExpressionInfo = 15,
    UIRefreshPrivateChatInfo = 16,
    UIRefreshRelationsInfo = 17,
    UIRefreshShareInfo = 18,
}

/// <summary>
/// Values start at 1, so an unset field of this type holds 0, which no member names.
/// </summary>
public enum BuffShopItemType
{
    GoldBuff = 1,
    ExpBuff = 2,
    NameCardCount = 3,
    HornCount = 4,
}

/// <summary>
/// Same LENGTH rule as the other pool enums: four values 0 to 3, then LENGTH 4.
/// </summary>
public enum BuildingPoolType
{
    BEAN_1 = 0,
    BEAN_2 = 1,
    BEAN_3 = 2,
    EXPAdd = 3,
    LENGTH = 4,
}

/// <summary>
/// Internal, so only code in the same assembly can use it.
/// </summary>
internal enum BuyType
{
    NormalTrade = 0,
    SecretTrade = 1,
}

public enum CharacterState
{
    Idle = 0,
    Walking = 1,
    Trotting = 2,
    Running = 3,
    Jumping = 4,
}

/// <summary>
/// Starts at 1, so default(CoinType) is an unnamed 0; Gold 1 and Diamond 2 equal
/// RewardItemType.Gold and RewardItemType.Diamond, so an int cast between the two keeps the name.
/// </summary>
public enum CoinType
{
    Gold = 1,
    Diamond = 2,
}

/// <summary>
/// Null is 0 and so the default; the Custom_ entries follow the named colors at 9 to 11.
/// </summary>
public enum DebugColor
{
    Null = 0,
    Red = 1,
    White = 2,
    Blue = 3,
    Green = 4,
    Yellow = 5,
    Cyan = 6,
    Gray = 7,
    Purple = 8,
    Custom_SkyBlue = 9,
    Custom_PurplePlus = 10,
    Custom_GreenPlus = 11,
}

/// <summary>
/// Values sit in the 100s and ModeMsg values in the 400s, so the two sets never share a number when
/// handled as plain ints.
/// </summary>
public enum FightMsg
{
    BeAttackState = 100,
    SearchEnemy = 101,
}

public enum FlyState
{
    Normal = 0,
    GotoTarget = 1,
    ReturnToPC = 2,
    TraceTarget = 3,
    Waitting = 4,
    Stop = 5,
}

/// <summary>
/// Random is 0, so default(GameMapName) is Random.
/// </summary>
public enum GameMapName
{
    Random = 0,
    PunBasics_Room_5 = 1,
    PunBasics_Room_6 = 2,
    PunBasics_Room_7 = 3,
    PunBasics_Room_10001 = 4,
}

public enum GameSceneIndex
{
    Scene_Login = 0,
    Scene_Ui = 1,
}

public enum HeroToggleType
{
    Hero = 0,
    Skin = 1,
}

/// <summary>
/// HIT_EFFECT_NONE takes 0, so real entries start at 1 and LENGTH (55) counts the NONE slot too;
/// non-skill entries such as HERO_DEATH and Chronosphere sit between skill entries.
/// </summary>
public enum HitPoolType
{
    HIT_EFFECT_NONE = 0,
    SKILL_ID_2001 = 1,
    SKILL_ID_1001 = 2,
    SKILL_ID_1005 = 3,
    SKILL_ID_0009 = 4,
    SKILL_ID_0011 = 5,
    SKILL_ID_1002 = 6,
    SKILL_ID_2003 = 7,
    SKILL_ID_6002 = 8,
    SKILL_ID_4005 = 9,
    SKILL_ID_4007 = 10,
    SKILL_ID_4004 = 11,
    SKILL_ID_3002 = 12,
    SKILL_ID_4003_1 = 13,
    SKILL_ID_4003_2 = 14,
    SKILL_ID_4003_3 = 15,
    SKILL_ID_3005 = 16,
    SKILL_ID_2002 = 17,
    SKILL_ID_1003 = 18,
    SKILL_ID_6010 = 19,
    SKILL_ID_4002 = 20,
    SKILL_ID_6004 = 21,
    SKILL_ID_6009 = 22,
    SKILL_ID_6008 = 23,
    HERO_DEATH = 24,
    SKILL_ID_6001 = 25,
    SKILL_ID_4001 = 26,
    SKILL_ID_2008 = 27,
    HERO_DECELERATION = 28,
    HERO_SILENT = 29,
    SKILL_SHOVE_EFFECT = 30,
    SKILL_ID_7001 = 31,
    SKILL_ID_3101 = 32,
    SKILL_ID_7004 = 33,
    SKILL_ID_3103 = 34,
    SKILL_ID_9007 = 35,
    SKILL_ID_6106 = 36,
    SKILL_ID_6107 = 37,
    SKILL_ID_2102 = 38,
    SKILL_ID_6108 = 39,
    SKILL_ID_7005 = 40,
    SKILL_ID_80009 = 41,
    SKILL_ID_80003 = 42,
    SKILL_ID_80008 = 43,
    SKILL_ID_80006 = 44,
    CaptureTowerLight = 45,
    SKILL_ID_7002 = 46,
    SKILL_ID_9001 = 47,
    Chronosphere = 48,
    SKILL_ID_1101 = 49,
    SKILL_ID_6108_1 = 50,
    SKILL_ID_80004_Speed = 51,
    SKILL_ID_80004_Blood = 52,
    SKILL_ID_80004_Attack = 53,
    SKILL_ID_80005 = 54,
    LENGTH = 55,
}

public enum LoginPlatform
{
    Tourist = 0,
    WeChat = 1,
}

public enum ModeMsg
{
    GameStart = 401,
    CheckMaster = 402,
    PlayerDie = 403,
    DropArea = 404,
    ShowWarning = 405,
    SendModeState = 406,
    CalculateFightTask = 407,
    CalculateTaskResult = 408,
    CountDownOver = 409,
    GetDisConnectList = 410,
    GameOver = 411,
}

/// <summary>
/// Names and values match CharacterState one for one (Idle 0 to Jumping 4), so a cast between the
/// two keeps the name.
/// </summary>
public enum PickupCharacterState
{
    Idle = 0,
    Walking = 1,
    Trotting = 2,
    Running = 3,
    Jumping = 4,
}

/// <summary>
/// Each alias below shares its number with an earlier member, so a switch cannot list both names of
/// one value, because the compiler rejects duplicate cases; ToString on such a value may print
/// either name.
/// </summary>
public enum PlayerState
{
    Normal = 0,
    RebornInvincible = 1,
    Invincible = 2,
    Freeze = 3,
    Shoving = 4,
    Invisible = 5,
    Reflect = 6,
    SuperReflect = 7,
    Sprint = 8,
    SelfIgnition = 9,
    Silent = 10,
    Jump = 11,
    Haul = 12,
    EffectSelfSpeed = 13,
    EffectSeftDeceleration = 14,
    DamageReduction = 15,
    STOP = 16,
    RecoverHP = 17,
    Athanasy = 18,
    ImmuneDeBuff = 19,
    BeDamageInCrease = 20,
    Vacuum = 21,
    // PlayerCtrl's names for the states above, and two AI-only states nothing sets.
    BeFreeze = Freeze,
    ShoveMove = Shoving,
    InJump = Jump,
    InEffectSpeedUp = EffectSelfSpeed,
    InEffectSpeedDown = EffectSeftDeceleration,
    InReduceDamage = DamageReduction,
    Stop = STOP,
    EffectHpStop = RecoverHP,
    InBeHurtInCrease = BeDamageInCrease,
    InVacuum = Vacuum,
    /// <summary>
    /// Numbering continues after Vacuum (21), because the aliases take no numbers of their own.
    /// </summary>
    AIFight = 22,
    AIHit = 23,
}

public enum RandomTipsShowType
{
    Guid = 0,
    Team = 1,
    Robot = 2,
}

public enum RewardItemType
{
    /// <summary>
    /// OtherCurrency holds 0, so an unset reward type reads as OtherCurrency rather than Gold.
    /// </summary>
    OtherCurrency = 0,
    Gold = 1,
    Diamond = 2,
    Hero = 3,
    Skill = 4,
    Face = 5,
    HeroPiece = 6,
    SkillPiece = 7,
    FacePiece = 8,
    Skin = 9,
    BuffShopItem = 10,
    // Further reward-string types the event and summon-book windows name.
    NameCardChageNum = 11,
    Key = 12,
    Charm = 13,
    Item = 14,
    Ability = 15,
    ActivityScore = 16,
    League = 17,
    Ticket = 18,
}

public enum SDKCommand
{
    InitWeChatSDK = 0,
    IsWeiChatInstalled = 1,
    RequestLogin = 2,
}

public enum ShopSkinType
{
    ALL = 0,
    NOHAVE = 1,
}

/// <summary>
/// ONE through SIX equal the count they name (1 to 6), so an int count casts straight across; JUMP
/// is 7, after SIX.
/// </summary>
public enum SkillAniNumber
{
    NONE = 0,
    ONE = 1,
    TWO = 2,
    THREE = 3,
    FOUR = 4,
    FIVE = 5,
    SIX = 6,
    JUMP = 7,
}

public enum SkillDamageType
{
    Skill_Bullet = 0,
    Skill_AreaContinueHit = 1,
    Skill_Fanshaped = 2,
    Skill_Once = 3,
    Skill_Bounce = 4,
    Skill_Trace = 5,
    Skill_Range = 6,
}

/// <summary>
/// Shares many names with PlayerState but not their numbers (Freeze is 4 here and 3 there,
/// Invincible 5 here and 2 there), so an int cast between the two changes the meaning; converting
/// needs a match by name or an explicit map.
/// </summary>
public enum SkillEffectType
{
    EffectTargetSpeed = 1,
    EffectSelfSpeed = 2,
    Poison = 3,
    Freeze = 4,
    Invincible = 5,
    Shove = 6,
    Invisible = 7,
    Reflect = 8,
    SuperReflect = 9,
    ExchangePosition = 10,
    Sprint = 11,
    SelfIgnition = 12,
    Silent = 13,
    Jump = 14,
    Haul = 15,
    DamageReduction = 16,
    HolyLight = 17,
    RemoveBuff = 18,
    RemoveDeBuff = 19,
    STOP = 20,
    RecoverHP = 21,
    Athanasy = 22,
    ImmuneDeBuff = 23,
    BeDamageInCrease = 24,
    GroupDot = 25,
    Vacuum = 26,
}

/// <summary>
/// Enemy is declared last but is 0, so default(SkillTarget) reads as Enemy; SeldAndTeammate 3
/// equals Self | Teammate (1 | 2) numerically, though the type has no [Flags].
/// </summary>
public enum SkillTarget
{
    Self = 1,
    Teammate = 2,
    SeldAndTeammate = 3,
    Enemy = 0,
}

public enum TaskType
{
    None = 0,
    Match = 1,
    OpenBook = 2,
    Supported = 3,
    KillCount = 4,
    DamageSkill = 5,
    DefenceSkill = 6,
    BuffSkill = 7,
    MoveSkill = 8,
    ProjectileSkill = 9,
    ChannelSkill = 10,
}

public enum TimeDelegateType
{
    ChatRefresh = 0,
    UIChatGridPosUpdate = 1,
    UIHintShow = 2,
    UIChangeScenceRefreshPlayInfo = 3,
    UIGuidChangeScenceDelay = 4,
    UIRewardListShowExchange = 5,
    UIRefreshTeamInviteText = 6,
    SetModelShow = 7,
    UISetAnim = 8,
    UIWndRewardAnim = 9,
    ContinuousKillTime = 10,
    DayTaskDeleteTime = 11,
    TaskCountDownTime = 12,
    GuidRandomTips = 13,
    TeamRandomTips = 14,
    RobotRandomTips = 15,
    UIOffLineNotice = 16,
    UIFreeHeroTime = 17,
    UIFreeSkillTime = 18,
    UIFreeFaceTime = 19,
    UINormalTradeTime = 20,
    UISecretTradeTime = 21,
    UIMissingNetWorkNotice = 22,
    ChatPrivateFriendInfoSetRefresh = 23,
    UIShareTime = 24,
    CommonTimeEvent = 25,
}

/// <summary>
/// LineTrace is another name for Trace (both 0), so the type has only two distinct values.
/// </summary>
public enum TraceType
{
    Trace = 0,
    BounceTrace = 1,
    LineTrace = Trace,
}

public enum TrailPoolType
{
    Skill_ID_2103 = 0,
    Skill_ID_3102 = 1,
    LENGTH = 2,
}

/// <summary>
/// Values run 0 to 46 with LENGTH 47; indexes differ from HitPoolType for the same name
/// (SKILL_ID_2001 is 0 here and 1 there), so the two enums cannot be swapped by int.
/// </summary>
public enum WeaponPoolType
{
    SKILL_ID_2001 = 0,
    SKILL_ID_1001 = 1,
    SKILL_ID_1005 = 2,
    SKILL_ID_0009 = 3,
    SKILL_ID_0011 = 4,
    SKILL_ID_1002 = 5,
    SKILL_ID_2003 = 6,
    SKILL_ID_6002 = 7,
    SKILL_ID_4005 = 8,
    SKILL_ID_4004 = 9,
    SKILL_ID_3002 = 10,
    SKILL_ID_4001 = 11,
    SKILL_ID_4003 = 12,
    SKILL_ID_3005 = 13,
    SKILL_ID_1003 = 14,
    SKILL_ID_4007 = 15,
    SKILL_ID_6010 = 16,
    SKILL_ID_6004 = 17,
    SKILL_ID_6008 = 18,
    SKILL_ID_6009 = 19,
    SKILL_ID_6001 = 20,
    SKILL_ID_2008 = 21,
    SKILL_ID_1007 = 22,
    SKILL_ID_6007 = 23,
    SKILL_ID_7001 = 24,
    SKILL_ID_4101 = 25,
    SKILL_ID_3101_1 = 26,
    SKILL_ID_3101_2 = 27,
    SKILL_ID_7004 = 28,
    SKILL_ID_3103 = 29,
    SKILL_ID_9007 = 30,
    SKILL_ID_6106 = 31,
    SKILL_ID_7003 = 32,
    SKILL_ID_6107 = 33,
    SKILL_ID_2102 = 34,
    SKILL_ID_2103 = 35,
    SKILL_ID_6108 = 36,
    SKILL_ID_6103 = 37,
    SKILL_ID_6104 = 38,
    SKILL_ID_1101 = 39,
    SKILL_ID_7005 = 40,
    SKILL_ID_80009 = 41,
    SKILL_ID_7002 = 42,
    SKILL_ID_3102 = 43,
    SKILL_ID_9001 = 44,
    SKILL_ID_6101 = 45,
    SKILL_ID_2104 = 46,
    LENGTH = 47,
}

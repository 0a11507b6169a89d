/*
 * Keeps one persistent Photon behaviour that connects the client to Photon, creates or joins
 * rooms, and fills the room's custom properties: per-player JSON, team and spawn dictionaries, map
 * name, start time, flag state and a list of disconnected players. When a room is joined,
 * OnJoinedRoom and the coroutine WaittingRoomDataReady call InitGameRoom and then ask the
 * game-room manager to enter; EnterGameRoom reads the start time and loads the battle scene.
 * BeginGameTimeCountDown starts gameTimeCountDown, which runs one-second logic (regeneration, flag
 * scoring, backups, time correction). When the countdown ends it ranks players and teams and
 * leaves the room. RPCs that other objects send by the Method_ string constants update the flag,
 * score, kill-feed and timer state that this countdown and Update read.
 */
using ExitGames.Client.Photon;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Photon.Chat;
using System;
using Newtonsoft.Json;
using IO.Operations;
/// <summary>
/// Inheriting Photon.PunBehaviour is what lets the overrides below receive Photon's connection,
/// lobby, room and player callbacks. Awake keeps only the first instance, so every static and
/// instance field belongs to one long-lived object.
/// </summary>
public class LaunchManager :Photon.PunBehaviour {
    /// <summary>
    /// 单例对象
    /// </summary>
   public static LaunchManager instance = null;
    /// <summary>
    /// 当前地图类型
    /// </summary>
    public GameMapName ClampMap;
   /// <summary>
   /// Each scoring tick, every player gets this many points for each flag their team owns. For
   /// example, a team owning 2 flags gives each member 40 points every 3 seconds.
   /// </summary>
   public const int FlagScoreRate = 20;
    /// <summary>
    /// 当前房间最大人数
    /// </summary>
    public const byte maxPlayersPerRoom = 9;
    /// <summary>
    /// 占领旗帜需要的数量
    /// </summary>
    [HideInInspector]
    public int CaptureFlagCount = 4;
    public int WaittingEnterRoomTime = 20;
    /// <summary>
    /// 本地玩家控制器
    /// </summary>
    [HideInInspector]
    public PlayerCtrl LocalPlayerCtrl ;

    /// <summary>
    /// 游戏开始时间
    /// </summary>
    public static int nowLevel;
    /// <summary>
    /// Set by EnterGameRoom from the room's "RoomStartTime" property. BeginGameTimeCountDown
    /// combines it with GameTimeSet and the server clock, so it must be set before the countdown
    /// begins.
    /// </summary>
    public static int _gameStartTime;
    /// <summary>
    /// 游戏结束时间间隔
    /// </summary>
    public int GameTimeSet = 30;
    /// <summary>
    /// 游戏结束时间
    /// </summary>
    [HideInInspector]
    public int gameTimeInt = 30;
    /// <summary>
    /// Fractional remaining time. The countdown lowers it by each frame's delta, and gameTimeInt is
    /// its floor; OnApplicationPause also subtracts the time spent paused.
    /// </summary>
    [HideInInspector]
    public float gameTimeFloat = 30;
    public int IgnoreReconnectTime = 10;
    [HideInInspector]
    public Text timeText;
    [HideInInspector]
    public Text countDownText;

    /// <summary>
    /// A 1-based team id, read from the room's TeamID_Dic in InitGameRoom, with 1 as the fallback.
    /// It chooses which team gets which entry in teamColor_Dic.
    /// </summary>
    public int localPlayerTeamID = 1;

    /// <summary>
    /// 玩家使用英雄索引
    /// </summary>
    [HideInInspector]
    public int heroIndex;
    public bool inAniTestMode = false;
    public float testModeAniDelayTime;

    /// <summary>
    /// Connect sets this to true and OnDisconnectedFromPhoton sets it to false. OnConnectedToMaster
    /// runs the login start-up only while it is true.
    /// </summary>
    public bool isConnecting = false;

    public int WarlockModePlan = 0;
    /// <summary>
    /// 是否重新连接
    /// </summary>
    private bool isResetConnectint = false;
    /// <summary>
    /// OnJoinedLobby and OnLeftLobby toggle this. WaittingForJoinRoom polls it.
    /// </summary>
    private bool inLobby = false;

    /// <summary>
    /// Passed to ConnectUsingSettings. Photon matches only clients that connect with the same
    /// version string.
    /// </summary>
    private string _gameVersion = "1";

    /// <summary>
    /// PlayerPrefs key for the chosen hero, so the choice persists between sessions.
    /// </summary>
    public const string ChosenHeroID_Key = "ChosenHeroID_Key";
    public const string PlayerNickName_Str_Key = "PlayerNickName_Str_Key";

    /// <summary>
    /// 玩家人物属性数据创建字典
    /// </summary>
    private Dictionary<int, int> masterPlayerIDs_Dic = new Dictionary<int, int>();
    private Dictionary<int, string> masterPlayerNickName_Dic = new Dictionary<int, string>();

    /// <summary>
    /// Values are '@'-separated integer ids that GetHeroIDsAndSkillIDs parses; for example
    /// "101@5@6@7" becomes the list [101, 5, 6, 7].
    /// </summary>
    [HideInInspector]
    public Dictionary<int, string> masterSkillAndHeroID_Dic = new Dictionary<int, string>();

    [HideInInspector]
    public List<int> ChosenSkillTypeList;
    /// <summary>
    /// User id mapped to team id, copied from the room's TeamID_Dic during InitGameRoom.
    /// </summary>
    [HideInInspector]
    public Dictionary<int, int> LocalTeamDic = new Dictionary<int, int>();

    /// <summary>
    /// Team id mapped to a hex color string. InitGameRoom clears and refills it relative to the
    /// local player's team.
    /// </summary>
    [HideInInspector]
    public  Dictionary<int,string> teamColor_Dic= new Dictionary<int, string>();

    /// <summary>
    /// A multicast callback. SetGameOverDelegate adds GameOverCallBack at the end of a match, and
    /// CalledOnLevelWasLoaded invokes and clears it once build index 1 loads.
    /// </summary>
    private Action GameOverDelegate = null;

    /// <summary>
    /// 游戏地图对象
    /// </summary>
    [HideInInspector]
    public GameObject Map_GO;
    /// <summary>
    /// 是否是断线重连
    /// </summary>
    [HideInInspector]
    public bool onReconnect = false;

    /// <summary>
    /// Throttle for the kill feed: after one message is shown, the next waits until this counts
    /// down from 0.5 seconds to zero or below.
    /// </summary>
    private float updateCounter = 0;

    /// <summary>
    /// Realtime when the app was last paused. OnApplicationPause uses it on resume to work out how
    /// long the pause lasted.
    /// </summary>
    private float lastPauseUnityRealtime = 0;

    /// <summary>
    /// The end-of-match snapshot of all player data, sorted by score. GameOverCallBack hands this
    /// same list object to the listener.
    /// </summary>
    private List<PlayerPrivateData> allPlayerDataList = new List<PlayerPrivateData>();

    /// <summary>
    /// Set when a room is created or entered, and reset in OnLeftRoom. RPC_LoadRoomMap and
    /// ReconnectLoadRoomMap only check that it is non-empty.
    /// </summary>
    private string TargetMapName = string.Empty;

    public string TestName = string.Empty;

    #region 游戏相关字符常量
    /// <summary>
    /// 方法  计算游戏时间
    /// </summary>
    public const string Method_GameTimeCountDown = "gameTimeCountDown";
    /// <summary>
    /// These strings are passed to StartCoroutine, StopCoroutine and photonView.RPC, so each must
    /// match its method name exactly; renaming a method without changing its string breaks the call
    /// silently at runtime.
    /// </summary>
    public const string Method_WaittingRoomDataReady = "WaittingRoomDataReady";
    public const string Method_RPC_AddScoreToPlayer = "RPC_AddScoreToPlayer";
    public const string Method_RPC_LoadRoomMap = "RPC_LoadRoomMap";
    public const string Method_RPC_AddDyingMsg = "RPC_AddDyingMsg";
    public const string Method_RPC_LeaveRoomAndReJoin = "RPC_LeaveRoomAndReJoin";
    /// <summary>
    /// 更新游戏时间的RPC
    /// </summary>
    public const string Method_RPC_UpdateTime = "RPC____UpdateTime";
    /// <summary>
    /// 显示倒计时时间
    /// </summary>
    public const string Method_RPC_ShowWarning = "RPC_ShowWarning";

    public const string Method_RPC_CountDownOver = "RPC_CountDownOver";
    /// <summary>
    /// The method this names is PlayerControllerUpdate, with no RPC_ prefix, and
    /// Method_RPC_UpdateTime likewise points to the four-underscore method RPC____UpdateTime.
    /// </summary>
    public const string Method_RPC_PlayerController = "PlayerControllerUpdate";
    /// <summary>
    /// 增加旗帜占领时间
    /// </summary>
    public const string Method_RPC_FlagTimeAdd = "RPC_FlagTimeAdd";
    /// <summary>
    /// 旗帜数量
    /// </summary>
    public const string Method_RPC_TeamFlagCount = "RPC_TeamFlagCount";
    /// <summary>
    /// 获得旗帜累积得分
    /// </summary>
    public const string Method_RPC_TeamFlagAddScoreCount = "RPC_TeamFlagAddScoreCount";
 
    #endregion

    /// <summary>
    /// 当前队伍旗帜数量
    /// </summary>
    public byte[] teamFlagCountArray = new byte[3];
    /// <summary>
    /// Every instance except the first destroys itself and returns before the PhotonView is added,
    /// so later scene copies never register callbacks or a second view.
    /// </summary>
    private void Awake()
    {
        //如果是第一次在游戏中实例化，将这个作为单例。
        if (instance == null) { instance = this;
            // Keeps the manager, and any coroutines running on it, alive across
            // PhotonNetwork.LoadLevel scene changes.
            DontDestroyOnLoad(gameObject);
        }
        //否则，销毁这个。这允许你为特定场景包含必要的组件，并且总是可以启动游戏而无需特殊情况。
        else if (instance != this) { Destroy(gameObject); return; }

        // photonView.RPC and the PunRPC methods below need a PhotonView on this object. Awake
        // gives it the same fixed viewID on every client, so RPCs sent from one client reach this
        // object on all the others.
        PhotonView photonView = gameObject.AddComponent<PhotonView>();
        photonView.viewID = 999;

        // With autoJoinLobby off, connecting to the master server does not enter the lobby. With
        // scene sync off, every client loads the battle scene itself in EnterGameRoom.
        PhotonNetwork.autoJoinLobby = false;
        PhotonNetwork.automaticallySyncScene = false;
        //监听场景加载切换
        UnityEngine.SceneManagement.SceneManager.sceneLoaded+=OnSceneLoaded;
    }

    /// <summary>
    /// Drains the kill feed at most one message per half second while match time remains, so bursts
    /// of kills are shown one after another.
    /// </summary>
    private void Update()
    {
        // Once gameTimeInt reaches zero, queued messages stay in the queue and are not shown.
        if (KillMsgQueue.Count > 0 && gameTimeInt > 0 && updateCounter <= 0)
        {
            // The counter is reset before dequeuing. The else branch then counts it down frame by
            // frame, and it keeps counting down even when the queue is empty.
            updateCounter = 0.5f;

            List<string> msg = KillMsgQueue.Dequeue();
            // RPC_AddDyingMsg always queues three strings (killer, killed, times); the check only
            // guards int.Parse on the third.
            if (msg.Count >= 3)
            {
                BaseWndSingleton<WndCombo, WndComboMono>.Instance.AddRecord(msg[0], msg[1], int.Parse(msg[2]));
            }
            else {
                Debug.Log("击杀信息有误请检查！msg.Count=" + msg.Count);
            }
        }
        else if(updateCounter>0) {
            updateCounter -= Time.deltaTime;
        }
    }

    /// <summary>
    /// 保存玩家选择的英雄
    /// </summary>
    /// <param name="id">使用英雄的ID</param>
    public void SetChosenHeroID(int id)
    {
        // GetChosenHeroID below reads this key back, returning 0 if it was never set.
        PlayerPrefs.SetInt(ChosenHeroID_Key, id);
    }

    /// <summary>
    /// 获取玩家选择的英雄Id
    /// </summary>
    /// <returns></returns>
    public int GetChosenHeroID()
    {
        return PlayerPrefs.GetInt(ChosenHeroID_Key, 0);
    }

    /// <summary>
    /// 开始计时游戏时间
    /// </summary>
    /// <param name="tText"></param>
    /// <param name="cdText"></param>
    public void BeginGameTimeCountDown(Text tText, Text cdText)
    {
       // Clears flag counts from any earlier match; RPC_TeamFlagCount fills them again as flags
       // change hands.
       teamFlagCountArray = new byte[3];
       // Remaining seconds equal start time plus configured length minus server time. For example,
       // start 1000, GameTimeSet 300 and server time 1050 give 250; a late joiner therefore gets
       // the same end time as everyone else.
       gameTimeInt = _gameStartTime + GameTimeSet - BaseMgrSingleton<MgrLogin>.Instance.serverTime;
       // In Warlock battles, and in the guide check below, the server-derived value is replaced by
       // a fixed 9999 seconds.
       if (BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType() == (int)BattleType.Warlock) {
           gameTimeInt = 9999;
        }
        DebugGame.Log("游戏开始时间：" + _gameStartTime + "，当前时间：" + BaseMgrSingleton<MgrLogin>.Instance.serverTime+"，剩余时间：" + gameTimeInt, DebugColor.Blue);
        timeText = tText;
        countDownText = cdText;
        if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo.IsOpenGuid == 1)
        {
            gameTimeInt = 9999;
        }
        // Stopping by name before starting means repeated calls never run two countdowns. Stopping
        // by string only affects coroutines started by string, which is why both calls use the
        // constant.
        StopCoroutine(Method_GameTimeCountDown);
        StartCoroutine(Method_GameTimeCountDown);
    }

    /// <summary>
    /// Runs once per frame. The per-second block runs only when the floor of gameTimeFloat changes;
    /// after the loop ends, it ranks the match, shows the result and leaves the room.
    /// </summary>
    System.Collections.IEnumerator gameTimeCountDown()
    {
        // Starting one above gameTimeInt makes the first floor equal gameTimeInt. With 30, the
        // float begins at 31, floors to 30 on the first frame (no tick), and ticks to 29 about a
        // second later.
        gameTimeFloat = gameTimeInt + 1;
        do
        {
            // Each pass waits for the end of a frame and then subtracts that frame's delta time,
            // so a long frame can jump several seconds at once, and the modulo checks below see
            // only the second it lands on.
            yield return new WaitForEndOfFrame();
            gameTimeFloat -= Time.deltaTime;
            int tempInt = Mathf.FloorToInt(gameTimeFloat);
            if (gameTimeInt != tempInt)
            {
                gameTimeInt = tempInt;
                //每秒回血逻辑
                if (PlayerCtrl.LocalPlayerInstance != null && PlayerCtrl.LocalPlayerInstance.ppData != null && PlayerCtrl.LocalPlayerInstance.ppData.player_5012_Rate > 0 && PlayerCtrl.LocalPlayerInstance.Health > 0)
                {
                    // Regeneration is a fraction of max health, rounded up. For example, maxHealth
                    // 1000 with rate 0.015 gives CeilToInt(15) = 15 per second. It applies only
                    // while the local player is alive.
                    int blood = Mathf.CeilToInt(PlayerCtrl.LocalPlayerInstance.maxHealth * PlayerCtrl.LocalPlayerInstance.ppData.player_5012_Rate);
                    PlayerCtrl.LocalPlayerInstance.AddBlood(blood);
                    DebugGame.Log("<Color=Yellow>生命回复被动加成增幅：" + PlayerCtrl.LocalPlayerInstance.ppData.player_5012_Rate + ",回复的生命值为：" + blood + "</Color>", DebugColor.Null);
                }

                // RoomDataManager may be absent outside the battle scene, so the refresh is
                // skipped when it is null.
                if (RoomDataManager.instance != null)
                {
                    RoomDataManager.instance.RefreshShowData();
                }

                // Warlock battles skip flag scoring, backups, time correction and the clock
                // display; only regeneration and the refresh above run for them.
                if (BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType() != (int)BattleType.Warlock)
                {
                    //旗帜逻辑处理
                    if (teamFlagCountArray.Length >= 3 && (gameTimeInt % 3)==0 && gameTimeInt>0)
                    {
                        List<PlayerPrivateData> ppList = RoomDataManager.instance.GetAllPlayerData();
                        for (int i=0;i<ppList.Count;i++) {
                            if (ppList[i].playerCtrl != null && teamFlagCountArray[ppList[i].playerCtrl.SideID - 1] > 0) {
                                ppList[i].playerCtrl.AddScore(teamFlagCountArray[ppList[i].playerCtrl.SideID - 1] * FlagScoreRate);
                            }
                        }
                    }
                    //备份赋值数据
                    if (gameTimeInt % 5 == 2 && gameTimeInt > 30 && PhotonNetwork.isMasterClient && RoomDataManager.instance.TrulyPlayerOnLineCount<=2)
                    {
                        RoomDataManager.instance.BackupAllPlayerDataInRoom();
                    }

                    //游戏时间校正
                    if (gameTimeInt % 30 == 2 && gameTimeInt > 0 && PhotonNetwork.isMasterClient)
                    {
                        MyGameManager.Instance.AdjustGameTime();
                    }

                    ShowTime();
                }
            }
        } while (gameTimeInt > 0);
        // Match end: the countdown text and player buttons are hidden before results are computed.
        countDownText.gameObject.SetActive(false);
        PlayerButtonEventReg.instance.gameObject.SetActive(false);

        // Skill ids are refreshed before the snapshot, so the list handed to GameOverCallBack
        // carries the final skills.
        masterPlayerIDs_Dic.Clear();
        masterPlayerNickName_Dic.Clear();
        RoomDataManager.instance.RefreshPPDataSkillID();
        allPlayerDataList = RoomDataManager.instance.GetAllPlayerData();

        // Queues GameOverCallBack, which fires when the menu scene (build index 1) loads after
        // LeaveRoom.
        SetGameOverDelegate();

        //循环便利出最大击杀数的玩家数据，若是相同则随机取一个为最终数据
        //最高击杀者队伍去除排名为2的队伍，剩下两个队伍中击杀相加较高的队伍为最次要的队伍
        int _battleRank = 1;
        // Team totals cover team ids 1 to 3 only; players with any other TeamID add to no total.
        int _teamScore_1 = 0, _teamScore_2 = 0, _teamScore_3 = 0;

        // Sorts descending by score. List.Sort is not stable, so the order among equal scores is
        // not fixed.
        allPlayerDataList.Sort((PlayerPrivateData a, PlayerPrivateData b) =>
        {
            return b.PlayerScore.CompareTo(a.PlayerScore);
        });

        PlayerPrivateData _dataInfo_1 = null;
        // Because the list is already sorted, _dataInfo_1 ends up as the first entry. The strict >
        // keeps that first entry on ties, so whichever tied player the sort placed first becomes
        // the top player.
        for (int i = 0; i < allPlayerDataList.Count; i++)
        {
            PlayerPrivateData _data = allPlayerDataList[i];
            if (_dataInfo_1 == null)
            {
                _dataInfo_1 = _data;
            }
            else
            {
                if (_data.PlayerScore > _dataInfo_1.PlayerScore)
                {
                    _dataInfo_1 = _data;
                }
            }

            // If the list is empty, _dataInfo_1 stays null, but the loop below then has nothing to
            // read, so no rank is built.
            if (_data.TeamID == 1)
            {
                _teamScore_1 += _data.PlayerScore;
            }
            else if (_data.TeamID == 2)
            {
                _teamScore_2 += _data.PlayerScore;
            }
            else if (_data.TeamID == 3)
            {
                _teamScore_3 += _data.PlayerScore;
            }
        }

        // Everyone on the top player's team gets rank 1. Of the other two teams, the higher total
        // gets rank 2 and the lower gets rank 3. For example, if the top player is on team 1, team
        // 2 has 50 and team 3 has 80, then team 3 is rank 2 and team 2 is rank 3.
        List<BattleResultInfo> _battleResultList = new List<BattleResultInfo>();
        for (int i = 0; i < allPlayerDataList.Count; i++)
        {
            PlayerPrivateData _data = allPlayerDataList[i];
            if (_data == null)
            {
                continue;
            }
            if (_data.TeamID == _dataInfo_1.TeamID)
            {
                BattleResultInfo itemInfo = new BattleResultInfo(1, _data);
                _battleResultList.Add(itemInfo);
            }
            else
            {
                // Each case compares the two remaining teams. On equal totals the lower-numbered
                // team gets rank 2: >= for it, strict > for the other. If the top player's TeamID
                // is not 1, 2 or 3, no case matches and those players get no entry.
                switch (_dataInfo_1.TeamID)
                {
                    case 1:
                        if (_data.TeamID == 2)
                        {
                            if (_teamScore_2 >= _teamScore_3)
                            {
                                BattleResultInfo itemInfo = new BattleResultInfo(2, _data);
                                _battleResultList.Add(itemInfo);
                            }
                            else
                            {
                                BattleResultInfo itemInfo = new BattleResultInfo(3, _data);
                                _battleResultList.Add(itemInfo);
                            }
                        }
                        else
                        {
                            // Any player whose TeamID is not 2 lands here and is ranked as if on
                            // team 3.
                            if (_teamScore_3 > _teamScore_2)
                            {
                                BattleResultInfo itemInfo = new BattleResultInfo(2, _data);
                                _battleResultList.Add(itemInfo);
                            }
                            else
                            {
                                BattleResultInfo itemInfo = new BattleResultInfo(3, _data);
                                _battleResultList.Add(itemInfo);
                            }
                        }
                        break;
                    case 2:
                        if (_data.TeamID == 1)
                        {
                            if (_teamScore_1 >= _teamScore_3)
                            {
                                BattleResultInfo itemInfo = new BattleResultInfo(2, _data);
                                _battleResultList.Add(itemInfo);
                            }
                            else
                            {
                                BattleResultInfo itemInfo = new BattleResultInfo(3, _data);
                                _battleResultList.Add(itemInfo);
                            }
                        }
                        else
                        {
                            if (_teamScore_3 > _teamScore_1)
                            {
                                BattleResultInfo itemInfo = new BattleResultInfo(2, _data);
                                _battleResultList.Add(itemInfo);
                            }
                            else
                            {
                                BattleResultInfo itemInfo = new BattleResultInfo(3, _data);
                                _battleResultList.Add(itemInfo);
                            }
                        }
                        break;
                    case 3:
                        if (_data.TeamID == 1)
                        {
                            if (_teamScore_1 >= _teamScore_2)
                            {
                                BattleResultInfo itemInfo = new BattleResultInfo(2, _data);
                                _battleResultList.Add(itemInfo);
                            }
                            else
                            {
                                BattleResultInfo itemInfo = new BattleResultInfo(3, _data);
                                _battleResultList.Add(itemInfo);
                            }
                        }
                        else
                        {
                            if (_teamScore_2 > _teamScore_1)
                            {
                                BattleResultInfo itemInfo = new BattleResultInfo(2, _data);
                                _battleResultList.Add(itemInfo);
                            }
                            else
                            {
                                BattleResultInfo itemInfo = new BattleResultInfo(3, _data);
                                _battleResultList.Add(itemInfo);
                            } 
                        }
                        break;
                }
            }
        }

        // Orders results by sortNum, descending, before the local player's rank is looked up.
        _battleResultList.Sort((BattleResultInfo a, BattleResultInfo b) =>
        {
            return b.sortNum.CompareTo(a.sortNum);
        });
         
        // _battleRank keeps its default of 1 if no result's userId matches the logged-in user.
        for (int i = 0; i < _battleResultList.Count; i++)
        {
            BattleResultInfo _info = _battleResultList[i];
            if (_info == null)
            {
                continue;
            }

            if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id == _info.userId)
            {
                _battleRank = _info.battleRank;
            }
        }
        GameModeManager.Instance.GameMode.Notify.broadcast((ushort)408);
        DebugGame.Log("结束游戏，退出场景！", DebugColor.Red);
        BaseMgrSingleton<MgrTeam>.Instance.ReqSendResetRoomInfoToUser();

        // The rank picks a 1-based entry in Rank_ObjList; the bounds check skips display when the
        // rank has no matching object.
        if (_battleRank > 0 && _battleRank <= MyGameManager.Instance.Rank_ObjList.Count)
        {
            CommonFunction.SetObjActive(MyGameManager.Instance.Rank_ObjList[_battleRank - 1], true);
        }
        MgrMusic.Instance.SoundPlayShot(6, 1);

        // A realtime wait, so a time scale of zero cannot delay leaving the room.
        yield return new WaitForSecondsRealtime(1.5F);
        DebugGame.Log("Over！Over! Over!", DebugColor.Red);
        // Leaving the room triggers OnLeftRoom, which resets the team sizes, robot ids and map
        // name.
        MyGameManager.Instance.LeaveRoom();
    }

    /// <summary>
    /// 引导游戏结束
    /// </summary>
    public void OnGuidOverGame() {
        // The guided-tutorial ending: it skips ranking, shows the guide-end object, and schedules
        // two chained time delegates.
        PlayerButtonEventReg.instance.gameObject.SetActive(false);
        masterPlayerIDs_Dic.Clear();
        masterPlayerNickName_Dic.Clear();
        RoomDataManager.instance.RefreshPPDataSkillID();
        CommonFunction.SetObjActive(MyGameManager.Instance.Obj_GuideEnd, true);
        // The first delegate (delay argument 2) leaves the room and schedules the second (delay
        // argument 1), so the rewards are built only after leaving.
        BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate(TimeDelegateType.UIChangeScenceRefreshPlayInfo, () => {
            //大结算面板引导结束
            MyGameManager.Instance.LeaveRoom();
            BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate(TimeDelegateType.UIGuidChangeScenceDelay, () =>
            {
                // Builds a reward entry with count 1 for every hero, skill and item the player
                // owns, across the three managers' lists, then closes the wait window and opens
                // the reward window with them.
                List<RewardInfo> _rewardList = new List<RewardInfo>();
                foreach (HeroInfo hI in BaseMgrSingleton<MgrHero>.Instance.list)
                {
                    RewardInfo info = new RewardInfo();
                    info.summonType = (int)MySummonType.SUMMON_OPERA;
                    info.itemType = (int)RewardItemType.Hero;
                    info.itemId = hI.heroId;
                    info.refItem = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(info.itemId);
                    info.itemExchangeCount = info.itemAddCount = 1;
                    info.isExchange = false;
                    _rewardList.Add(info);
                }

                foreach (SkillInfo sI in BaseMgrSingleton<MgrSkill>.Instance.list)
                {
                    RewardInfo info = new RewardInfo();
                    info.summonType = (int)MySummonType.SUMMON_SKILL;
                    info.itemType = (int)RewardItemType.Skill;
                    info.itemId = sI.skillId;
                    info.refItem = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(info.itemId);
                    info.itemExchangeCount = info.itemAddCount = 1;
                    info.isExchange = false;
                    _rewardList.Add(info);
                }

                foreach (ItemInfo iI in BaseMgrSingleton<MgrItem>.Instance.itemList)
                {
                    RewardInfo info = new RewardInfo();
                    info.summonType = (int)MySummonType.SUMMON_OPERA_SKILL_EQUIPMENT;
                    info.itemType = (int)ItemType.EA_EQUIPMENT;
                    info.itemId = iI.itemId;
                    info.refItem = BaseRefDataSingleton<RefItemList>.Instance.GetRefItemByID(info.itemId);
                    info.itemExchangeCount = info.itemAddCount = 1;
                    info.isExchange = false; _rewardList.Add(info);
                }
                BaseWndSingleton<WndWait, WndWaitMono>.Instance.OnClose();
                BaseWndSingleton<WndReward, WndRewardMono>.Instance.SetRewardAndOpen(_rewardList, true, false, 0);
            }, 1, false);
        }, 2, false);

    }

    /// <summary>
    /// 显示当前时间
    /// </summary>
    void ShowTime()
    {
        // _hour actually holds whole minutes, so the text reads minutes:seconds; for example 125
        // becomes "02:05".
        int _hour = gameTimeInt / 60;
        int _second = gameTimeInt % 60;
        string str = _hour.ToString("D2") + ":" + _second.ToString("D2");
        timeText.text = str;
        // For the last five seconds, a large countdown is shown as well; the countdown coroutine
        // hides it again once time reaches zero.
        if (gameTimeInt <= 5)
        {
            if (!countDownText.gameObject.activeSelf) { countDownText.gameObject.SetActive(true); }
            countDownText.text = gameTimeInt.ToString();
        }
    }

    /// <summary>
    /// 连接服务器
    /// </summary>
    public void Connect()
    {
        // When already connected, it only syncs the player name. Otherwise ConnectUsingSettings is
        // called and OnConnectedToMaster follows.
        isConnecting = true;
	    //确认我们已经连接
	    if (PhotonNetwork.connected)
	    {
            //同步自己的 UserID 到 服务器
            PhotonNetwork.playerName = BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id.ToString();

            DebugGame.Log("22222同步玩家Id" + BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id + "到战斗服!", DebugColor.Null);
            DebugGame.Log("服务器处于连接状态，无需重连", DebugColor.Null);
	    }
	    else{
               DebugGame.Log("Connecting...", DebugColor.Null);
	        // #Critical, 我们必须首先连接到Photon Online server。
                PhotonNetwork.ConnectUsingSettings(_gameVersion);
        }
    }

    /// <summary>
    /// 加入指定房间
    /// </summary>
    /// <param name="rankLevel"></param>
    /// <param name="rankLvl"></param>
    /// <param name="friendNames"></param>
    public void JoinRoomWithMyOptions(string rankLevel, int rankLvl, string[] friendNames)
        {
            // The expected-properties table is empty, so any open room with this player limit can
            // match. friendNames are passed as expected users, which reserves their slots in the
            // joined room.
            var ht = new ExitGames.Client.Photon.Hashtable();
            var props = new string[] {
                (rankLevel),
                "MaxSameTeamNum"
            };
            PhotonNetwork.JoinRandomRoom(ht, maxPlayersPerRoom, MatchmakingMode.FillRoom, TypedLobby.Default, string.Empty, friendNames);
        }
    /// <summary>
    /// 创建指定房间
    /// </summary>
    /// <param name="rankLevel"></param>
    public void CreatedRoomWithMyOptions(string roomName, string rankLevel, int rankLvl, string[] friendNames)
    {
        // Creates a room that expects the given users and lists the two strings as lobby-visible
        // property names. PlayerTtl of 1000 ms keeps a dropped player in the room for one second,
        // and CheckUserOnJoin rejects a second join by the same user id.
        var ht = new ExitGames.Client.Photon.Hashtable();

        var props = new string[] {
                (rankLevel),
                ("ai")
        };
        PhotonNetwork.CreateRoom(roomName, new RoomOptions() { CustomRoomProperties = ht, CustomRoomPropertiesForLobby = props, MaxPlayers = maxPlayersPerRoom, CheckUserOnJoin = true, PlayerTtl = 1000 }, TypedLobby.Default,friendNames);
    }

        /// <summary>
        /// 加入指定房间
        /// </summary>
        /// <param name="roomName"></param>
        public void JoinRoomWithName(string roomName, bool _isConnect=false)
        {
            // Joins by name only; the _isConnect flag is not read.
            PhotonNetwork.JoinRoom((roomName));
        }

        /// <summary>
        /// 通过房间名称创建房间
        /// </summary>
        /// <param name="roomName"></param>
        public void CreateRoomWithName(string roomName)
        {
        // Keeps a dropped player's slot for 300000 ms (five minutes) and an empty room for 60000
        // ms (one minute), both in Photon's milliseconds.
        PhotonNetwork.CreateRoom(roomName, new RoomOptions() { PlayerTtl = 300000, EmptyRoomTtl = 60000 }, TypedLobby.Default, null);
    }
    /// <summary>
    /// 邀约队员加入房间
    /// </summary>
    /// <param name="roomName"></param>
    /// <param name="masterId"></param>
    public void JoinRoomWithName(string roomName, int masterId)
    {
        // Stores the room name even when the join is skipped below.
        DebugGame.Log("roomName==" + roomName, DebugColor.Cyan);
        LocalRoomName = roomName;
        // Connect sets playerName to the user id, so this compares the local user with the
        // inviting master. The master is already in the room and does not join again.
        if (PhotonNetwork.playerName.Trim() == masterId.ToString())
        {
        }
        else
        {
            PhotonNetwork.JoinRoom((roomName));
        }
    }

    /// <summary>
    /// 设置游戏结束回调监听
    /// </summary>
    public void SetGameOverDelegate()
    {
        // += adds another copy on each call, and the delegate is cleared only after it has fired
        // in CalledOnLevelWasLoaded.
        GameOverDelegate += GameOverCallBack;
    }

    /// <summary>
    /// Drops every subscribed callback at once.
    /// </summary>
    public void ClearGameOverDelegate()
    {
        GameOverDelegate = null;
    }

    /// <summary>
    /// 生成机器人的ID
    /// 将不是房主的机器人从房间剔除
    /// </summary>
    public void CreateRobotID()
    {
        // Writes robot player data into the room so the match can reach its target size. Custom
        // rooms take robots from the team list; other modes generate enough robots to fill the
        // room.
        RobotIDs.Clear();
        int _normalCount = 0;
        // Guided mode targets one participant; every other mode targets maxPlayersPerRoom (9).
        if (MyIOPhotonListener.instance.IsOpenGuid && BaseMgrSingleton<MgrLogin>.Instance.UserInfo.IsOpenGuid == 1)
        {
            _normalCount = 1;
        }
        else
        {
            _normalCount = maxPlayersPerRoom;
        }
        // A copy of the name table, so removing a used name stops it being chosen twice in one
        // call without changing the shared table.
        List<RefRandomRobotNameInfo> _nameList = new List<RefRandomRobotNameInfo>(BaseRefDataSingleton<RefRandomRobotName>.Instance.refList);

        if (BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType() == (int)BattleType.CustomRoom)
        {
            // In custom rooms, robots keep the hero, skin and skills from their team entry, and
            // the 1-based teamId is converted to the 0-based value passed to SendPPDataToRoomData.
            for (int i = 0; i < BaseMgrSingleton<MgrTeam>.Instance.teamList.Count; i++)
            {
                TeamItemInfo _item = BaseMgrSingleton<MgrTeam>.Instance.teamList[i];
                if (_item.IsRobot)
                {
                    int robotUserId = _item.userId;
                    DebugGame.Log("<Color=Blues>生成机器人Id ：" + robotUserId + "</Color>", DebugColor.Null);
                    RefRandomRobotNameInfo item = _nameList[UnityEngine.Random.Range(0, _nameList.Count - 1)];
                    _nameList.Remove(item);
                    string _nickName = item.name;
                    RefHero _refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(int.Parse(_item.heroId));
                    if (_refHero == null)
                    {
                        DebugGame.Log("<Color=Blues>设置机器人" + robotUserId + "的英雄找不到</Color>", DebugColor.Null);
                    }
                    SendPPDataToRoomData(robotUserId, _nickName, true, int.Parse(_item.heroId), int.Parse(_item.heroSkinId), int.Parse(_item.skillId1), int.Parse(_item.skillId2), int.Parse(_item.skillId3), _refHero.heroSkillId, 0, _item.teamId - 1);
                }
            }
        }
        else
        {
            // Robots needed equal the target minus the players already present. For example, 9 - 4
            // = 5; if the room is already full, nothing is generated, and the early return also
            // skips SetRoomMasterStep.
            int _createRobotCount = _normalCount - PhotonNetwork.room.PlayerCount;
            if (_createRobotCount <= 0)
            {
                DebugGame.Log("<Color=Green>锁定房间时人数足够，无需生成机器人</Color>", DebugColor.Null);
                return;
            }

            // Robot ids are a timestamp plus the local user id, then +0, +1, … for each robot, so
            // one call produces consecutive ids.
            int _temp = BaseMgrSingleton<MgrTeam>.Instance.GenerateTimeStamp() + BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id;
            for (int i = 0; i < _createRobotCount; i++)
            {
                int robotUserId = _temp + i;
                DebugGame.Log("<Color=Blues>生成机器人Id ：" + robotUserId + "</Color>", DebugColor.Null);
                RefRandomRobotNameInfo item = _nameList[UnityEngine.Random.Range(0, _nameList.Count)];
                _nameList.Remove(item);
                string _nickName = item.name;
                RefHero _refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRandomHero();
                List<int> _skillIdList = new List<int>();
                List<RefSkill> _skillsList = BaseRefDataSingleton<RefSkillList>.Instance.GetRandomSkill(MySkillType.ACTIVE, 3);
                for (int j = 0; j < _skillsList.Count; j++)
                {
                    _skillIdList.Add(_skillsList[j].skillId);
                }
                // The skill list holds three random active skills followed by the hero skill at
                // index 3, matching SendPPDataToRoomData's argument order. heroId is passed again
                // as the skin id.
                _skillIdList.Add(_refHero.heroSkillId);
                SendPPDataToRoomData(robotUserId, _nickName, true, _refHero.heroId, _refHero.heroId, _skillIdList[0], _skillIdList[1], _skillIdList[2], _skillIdList[3], 0, 0);
            }
        }
        // Reached only when the custom-room path ran or robots were written in the other branch.
        RoomDataExtensions.SetRoomMasterStep(PhotonNetwork.room,2);
    }

    /// <summary>
    /// Builds robot data without writing it to the room (needSend is false) and returns it for the
    /// caller to use.
    /// </summary>
    public List<PlayerPrivateData> CreateRobotIDWithCount(int Count)
    {
        List<PlayerPrivateData> list = new List<PlayerPrivateData>();
        int _createRobotCount = Count;
        if (_createRobotCount <= 0)
        {
            DebugGame.Log("<Color=Green>锁定房间时人数足够，无需生成机器人</Color>", DebugColor.Null);
            return list;
        }
        // Ids start from a fixed base plus the loop index, so every call produces the same ids.
        // Names come from GetRandomName, and no name is removed here.
        int _temp = 999999990;
        for (int i = 0; i < _createRobotCount; i++)
        {
            int robotUserId = _temp + i;
            DebugGame.Log("<Color=Blues>生成机器人Id ：" + robotUserId + "</Color>", DebugColor.Null);
            string _nickName = BaseRefDataSingleton<RefRandomRobotName>.Instance.GetRandomName();
            RefHero _refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRandomHero();
            List<int> _skillIdList = new List<int>();
            List<RefSkill> _skillsList = BaseRefDataSingleton<RefSkillList>.Instance.GetRandomSkill(MySkillType.ACTIVE, 3);
            for (int j = 0; j < _skillsList.Count; j++)
            {
                _skillIdList.Add(_skillsList[j].skillId);
            }
            _skillIdList.Add(_refHero.heroSkillId);
            list.Add(SendPPDataToRoomData(robotUserId, _nickName, true, _refHero.heroId, _refHero.heroId, _skillIdList[0], _skillIdList[1], _skillIdList[2], _skillIdList[3], 0, 0,false));
        }
        DebugGame.Log("补上了" + list.Count + "个机器人", DebugColor.Cyan);
        return list;
    }

    /// <summary>
    /// 机器人死后由服务器创建一个机器人
    /// </summary>
    /// <param name="_teamCount"></param>
    public void CreateOneRobot(int _teamCount)
    {
        // Each robot is written to the room with team 2, no active skills and only its hero skill.
        // Spawning through MyGameManager is deferred 0.5 seconds by DelayCreateOneRobot.
        int _temp = BaseMgrSingleton<MgrTeam>.Instance.GenerateTimeStamp() + BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id;
        for (int i = 1; i <= _teamCount; i++) {
            RefHero _refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRandomHero();
            int robotUserId = _temp + i;
            SendPPDataToRoomData(robotUserId, "新手试炼NPC", true, _refHero.heroId, _refHero.heroId, 0, 0, 0, _refHero.heroSkillId, 0, 2);
            StartCoroutine(DelayCreateOneRobot(robotUserId,i));
        }
    }

    /// <summary>
    /// Waits scaled game time, then spawns the robot with its id and its 1-based loop index.
    /// </summary>
    IEnumerator DelayCreateOneRobot(int rID, int _index) {
        yield return new WaitForSeconds(0.5f);
        MyGameManager.Instance.CreateOneRobot(rID, false,true, _index);
    }
    /// <summary>
    /// 获得战斗中最终的英雄ID和技能ID数据
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, List<int>> GetHeroIDsAndSkillIDs()
    {
        // Converts each stored '@' string into an id list. int.Parse throws if any piece is not
        // numeric.
        Dictionary<int, List<int>> dic = new Dictionary<int, List<int>>();
        foreach (int ID in masterSkillAndHeroID_Dic.Keys)
        {
            List<int> _list=new List<int>();
            string[] strIDs = masterSkillAndHeroID_Dic[ID].Split('@');
            for (int i = 0; i < strIDs.Length; i++)
            {
                _list.Add(int.Parse(strIDs[i]));
            }
            dic.Add(ID,_list);
        }
        return dic;
    }

    /// <summary>
    /// 补充分配剩余的队伍ID
    /// 以最少的队伍为优先
    /// </summary>
    /// <returns></returns>
    public int GetTeamFillLocalData(int[] size)
    {
        // Returns the 0-based index of the smallest of the first three team sizes; ties keep the
        // earlier team. For example, [2, 1, 1] gives 1. The array must have at least three
        // entries.
        int result = 0;
        int _minTeamSize = size[0];

        for (int i = 0; i < 3; i++)
        {
            if (size[i] < _minTeamSize)
            {
                _minTeamSize = size[i];
                result = i;
            }
        }
        return result;
    }

    /// <summary>
    /// 初始化房主分配所有人的队伍ID
    /// 若是非房客默认处理
    /// </summary>
    public void SetAllTeamID()
    {
      
    }

    /// <summary>
    /// 设置房间队伍ID数据
    /// </summary>
    public void SetTeamIds()
    {
        // Builds PlayerID → TeamID from every room property whose key parses as an integer (the
        // per-player JSON entries), then publishes it as "TeamID_Dic". A later entry for the same
        // PlayerID overwrites an earlier one.
        int _type = BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType();
        Dictionary<int, int> _localDataDic = new Dictionary<int, int>();
        ExitGames.Client.Photon.Hashtable data = PhotonNetwork.room.CustomProperties;
        foreach (DictionaryEntry de in data)
        {
            int i = 0;
            // Non-numeric keys such as "RoomMap" or "TeamID_Dic" are skipped, as are null values.
            if (int.TryParse(de.Key.ToString(), out i) && de.Value != null)
            {
                string tempStr = de.Value.ToString();
                JsonValue value = JsonUtility.ToObjectFromJS(tempStr);

                PlayerPrivateData _data = new PlayerPrivateData(value);
                if (_data != null)
                {
                    if (_localDataDic.ContainsKey(_data.PlayerID))
                    {
                        _localDataDic[_data.PlayerID] = _data.TeamID;
                    }
                    else
                    {
                        _localDataDic.Add(_data.PlayerID, _data.TeamID);
                    }
                }
            }
        }
        PhotonNetwork.room.SetCustomProperties(new ExitGames.Client.Photon.Hashtable() { { "TeamID_Dic", _localDataDic } });
    }

    /// <summary>
    /// 小队队伍分配队伍ID【仅用于生产机器人】
    /// </summary>
    /// <param name="playerNum"></param>
    /// <returns></returns>
    public int GetTeamID(int playerNum)
    {
        //不为0时为最低队伍ID
        int teamId = -1;
        // Gives a group of playerNum the first 0-based team with room for it under three members.
        // For example, sizes [3, 2, 0] with playerNum 2 give team 2, and the sizes become [3, 2,
        // 2].
        for (int i = 0; i < 3; i++)
        {
            if (teamSize[i] + playerNum <= 3)
            {
                teamId = i;
                break;
            }
        }
        // When no team fits, -1 is returned and teamSize is left unchanged.
        if (teamId < 0)
        {
            Debug.LogError("分配队伍出错================！！！");
        }
        else
        {
            teamSize[teamId] += playerNum;
        }
        return teamId;
    }

    /// <summary>
    /// 该房间距离满员差了多少
    /// </summary>
    /// <returns></returns>
    public int GetEmptyNum()
    {
        // Returns the largest free space in any single team, not the total. For example, sizes [3,
        // 1, 2] give 2.
        int temp = 0;
        for (int i = 0; i < teamSize.Length; i++)
        {
            int value = 3 - teamSize[i];
            if (value > temp)
            {
                temp = value;
            }
        }
        return temp;
    }
    /// <summary>
    /// 停止加载匹配，刷新界面,远程连接10001能力战力小房间
    /// </summary>
    public void StopLaunchCountDown()
    {
        // Leaving the room runs OnLeftRoom, which stops the countdown and resets team and robot
        // state.
        PhotonNetwork.LeaveRoom();
    }
    /// <summary>
    /// Fade progress for RefreshUpdateTrans. It is only ever increased and is not reset here.
    /// </summary>
    private float transValue = 0;
    /// <summary>
    /// 刷新背景遮罩
    /// </summary>
    private void RefreshUpdateTrans()
    {
        // Each scheduled callback adds 0.1 and reschedules itself until the value reaches 1, about
        // ten steps. The alpha and raycast blocking are applied only while the active scene is
        // build index 1.
        BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate(TimeDelegateType.UIChangeScenceRefreshPlayInfo, () =>
        {
            transValue += 0.1f;
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1)
            {
                MgrMain.instance.wndMono.subTransObj.alpha = transValue;
            }
            if (transValue >= 1.0f)
            {
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1)
                {
                    MgrMain.instance.wndMono.subTransObj.GetComponent<Image>().raycastTarget = true;
                }
            }
            else
            {
                RefreshUpdateTrans();
            }
        }, 0.1f, false);
    }

    /**
         * 获得自定义PosID字典
         */
    private Dictionary<int, int> GetRandomPosID_Dic()
    {
        // Shuffles the spawn points 1, 2 and 3 into keys 1 to 3; one possible result is {1:3, 2:1,
        // 3:2}. When one point is left, index 0 is used without a random draw.
        Dictionary<int, int> posIDDict = new Dictionary<int, int>();
        List<int> posIDList = new List<int>();
        posIDList.Add(1);
        posIDList.Add(2);
        posIDList.Add(3);
        int count = posIDList.Count;
        for (int i = 1; i <= count; i++)
        {
            int id = 0;
            if (posIDList.Count > 1)
            {
                id = UnityEngine.Random.Range(0, posIDList.Count);
            }
            posIDDict.Add(i, posIDList[id]);
            posIDList.RemoveAt(id);
        }
        DebugGame.Log("生成随机生成点队列" + posIDDict.Count, DebugColor.Null);
        return posIDDict;
    }


    private int _waitTime;
    private TimerSystem.Timer _waitTimer;
    /// <summary>
    /// 设置当前自动匹配时间
    /// </summary>
    public void SetWaitTime()
    {
        // Resets the displayed matchmaking counter and ticks it every second. A one-shot timer
        // with 30000 then stops the ticking, closes the wait window and opens the condition window
        // with data 3, unless EnterGameRoomRemoveTimer removes it first.
        _waitTime = 0;
        BaseWndSingleton<WndWait, WndWaitMono>.Instance.SetTextInfo(_waitTime.ToString());
        CancelInvoke("WaitTimeRepeating");
        InvokeRepeating("WaitTimeRepeating", 0, 1);
        _waitTimer = TimerSystem.Inst.AddTimer(30000, () => {
            CancelWaitTime();
            if (BaseWndSingleton<WndWait, WndWaitMono>.Instance.isOpen)
            {
                BaseWndSingleton<WndWait, WndWaitMono>.Instance.OnClose();
            }
            BaseWndSingleton<WndCondition, WndConditionMono>.Instance.OnOpen();
            BaseWndSingleton<WndCondition, WndConditionMono>.Instance.OnSetData(3);
        });
    }

    /// <summary>
    /// 匹配玩法取消计时器
    /// </summary>
    public void EnterGameRoomRemoveTimer()
    {
        // Removes the timeout only; the per-second ticking is stopped separately by
        // CancelWaitTime.
        if (_waitTimer != null) {
            DebugGame.Log("移除计时器！！！",DebugColor.Blue);
            TimerSystem.Inst.Remove(_waitTimer);
        }       
    }
    /// <summary>
    /// 取消等待时间
    /// </summary>
    public void CancelWaitTime()
    {
        // Stops the InvokeRepeating started in SetWaitTime. The invoke is cancelled by name, so
        // the string must match the method.
        CancelInvoke("WaitTimeRepeating");
    }
    /// <summary>
    /// 计时等待时间
    /// </summary>
    void WaitTimeRepeating()
    {
        // The counter advances each second. The wait window is updated only while the current
        // scene is build index 1; in any other scene the repetition cancels itself.
        _waitTime++;
        DebugGame.Log("等待时间时长："+_waitTime.ToString(),DebugColor.Blue);
        if (nowLevel == 1)
        { 
            BaseWndSingleton<WndWait, WndWaitMono>.Instance.SetTextInfo(_waitTime.ToString());
        }
        else {
            CancelWaitTime();
        }
    }

    /// <summary>
    /// 切换房主回调
    /// </summary>
    public void ChangeMasterClientifAvailble()
    {
        // Transfers the master role to the local player once its PlayerCtrl and owned PhotonView
        // exist.
        StartCoroutine(IE_ChangeMaster());
    }

    /// <summary>
    /// A failed room creation asks the battle-team manager to delete its entry.
    /// </summary>
    public override void OnPhotonCreateRoomFailed(object[] codeAndMsg)
    {
        DebugGame.Log("创建房间失败！" + (codeAndMsg).ToString(), DebugColor.Blue);
        BaseMgrSingleton<MgrBattleTeam>.Instance.ReqBattleTeamDeleteItem();
    }

    /// <summary>
    /// Polls at the end of each frame until the local player, its view and the view's owner all
    /// exist, so SetMasterClient gets a real player.
    /// </summary>
    System.Collections.IEnumerator IE_ChangeMaster()
    {
        do
        {
            yield return new WaitForEndOfFrame();
        } while (PlayerCtrl.LocalPlayerInstance == null|| PlayerCtrl.LocalPlayerInstance.photonView == null || PlayerCtrl.LocalPlayerInstance.photonView.owner == null);
        PhotonPlayer _photonPlayer = PlayerCtrl.LocalPlayerInstance.photonView.owner;
        if (_photonPlayer != null)
        {
            DebugGame.Log("切换房主为："+PlayerCtrl.LocalPlayerInstance.PlayerID, DebugColor.Custom_GreenPlus);
            PhotonNetwork.SetMasterClient(_photonPlayer);
        }
    }

    /// <summary>
    /// On pause, the pause time is recorded and the listener's peer is disconnected. On resume, the
    /// paused duration is taken off the countdown; for example, 40.5 seconds left and 15 seconds
    /// paused leave 25.5, and it is clamped at 0.
    /// </summary>
    private void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            _isParse = true;
            lastPauseUnityRealtime = Time.realtimeSinceStartup;
            MyIOPhotonListener.peer.Disconnect();
        }
        else
        {
            // The pause adjustment is skipped when no time remains, so a countdown that has
            // already ended is never pushed below zero.
            if (gameTimeFloat > 0)
            {
                //计算时间
                float _value = Time.realtimeSinceStartup - lastPauseUnityRealtime;
                gameTimeFloat -= _value;
                if (gameTimeFloat < 0)
                {
                    gameTimeFloat = 0;
                }
            }
        }
    }

    bool _isParse = false;
    public void SetPauseConnectTime()
    {
        if (_isParse)
        {
        }
    }

    private void OnApplicationFocus(bool isFocus)
    {
        if (!isFocus)
        {
        }
    }

    /// <summary>
    /// Yields every frame until OnJoinedLobby sets inLobby.
    /// </summary>
    System.Collections.IEnumerator WaittingForJoinRoom(string _roomName, string _rankLevel, int _rankLvl, string[] _friendNames)
    {
        DebugGame.Log("开始等到加入大厅······", DebugColor.Yellow);
        while (!inLobby)
        {
            yield return null;
        }
    }

    /// <summary>
    /// 游戏结束回调
    /// </summary>
    private void GameOverCallBack()
    {
        // Marks the listener as holding battle results and points it at this class's result list;
        // the list reference is assigned, so both objects share the same list.
        DebugGame.Log("<Color=Cyan>执行游戏结束回调</Color>", DebugColor.Null);
        MyIOPhotonListener.instance.IsBattleResultData = true;
        MyIOPhotonListener.instance.allPlayerDataList.Clear();
        MyIOPhotonListener.instance.allPlayerDataList = allPlayerDataList;
    }

    public override void OnConnectedToMaster()
    {
        DebugGame.Log("成功连接云服务器Region:" + PhotonNetwork.networkingPeer.CloudRegion, DebugColor.Null);
        // The login start-up runs only if a connection was requested, user info exists and the
        // listener reports it is connected.
        if (isConnecting && BaseMgrSingleton<MgrLogin>.Instance.UserInfo != null && MyIOPhotonListener.instance.isConnnet)
        {
            BaseMgrSingleton<MgrLogin>.Instance.UserInfo.InitStart();
        }
    }

    /// <summary>
    /// Sets the flag that WaittingForJoinRoom polls before calling the base handler.
    /// </summary>
    public override void OnJoinedLobby()
    {
        inLobby = true;
        DebugGame.Log("加入大厅成功！", DebugColor.Null);
        base.OnJoinedLobby();
    }

    public override void OnLeftLobby()
    {
        inLobby = false;
        DebugGame.Log("离开大厅成功！", DebugColor.Null);
        base.OnLeftLobby();
    }

    /// <summary>
    /// Other code reads NickName as a user id (Connect sets playerName to the id), so a non-numeric
    /// name would make int.Parse throw here.
    /// </summary>
    public override void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        DebugGame.Log("<Color=Cyan>更换房主为" + newMasterClient.NickName + "</Color>", DebugColor.Null);

        // Only the new master reports itself to the game room, creates robots, and rebuilds flag
        // counts and flag score counters from the room properties, taking over the work that
        // RPC_FlagTimeAdd and the backups need a master for.
        if (PhotonNetwork.isMasterClient)
        {
            BaseMgrSingleton<MgrGameRoom>.Instance.ReqUpdateMasterIdToRoom(int.Parse(newMasterClient.NickName));
            RoomDataManager.instance.CreateRobot(true);
            teamFlagCountArray = GetTeamFlagCountArray(RoomDataExtensions.GetCaptureFlagBelongTo_Dic(PhotonNetwork.room));
            teamFlagAddCount.Clear();
            teamFlagAddCount = RoomDataExtensions.GetTeamFlagTimesCount_Dic(PhotonNetwork.room);
            
        }
    }

    /// <summary>
    /// PUN passes the error code at index 0 and the message at index 1 of codeAndMsg. The team
    /// manager's reconnect fallback runs before the failure is logged.
    /// </summary>
    public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        BaseMgrSingleton<MgrTeam>.Instance.OnReConnectOpBak();
        DebugGame.Log("<Color=Red>加入指定房间失败</Color>\nErrorCode = " + codeAndMsg[0] + "\n" + codeAndMsg[1], DebugColor.Null);
    }

    /// <summary>
    /// Checks the cached room list that Photon keeps while the client is in a lobby; outside a
    /// lobby the list can be empty, giving false.
    /// </summary>
    public bool OnPhotonRoomIsExist(string roomName)
    {
        RoomInfo[] roomArray = PhotonNetwork.GetRoomList();
        foreach (RoomInfo room in roomArray)
        {
            DebugGame.Log("获取到房间名：" + room.Name, DebugColor.Null);
            if (room.Name == roomName)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 随机加入房间失败
    /// </summary>
    /// <param name="codeAndMsg"></param>
    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        DebugGame.Log("<Color=Red>随机加入房间失败</Color>\nErrorCode = " + codeAndMsg[0] + "\n" + codeAndMsg[1], DebugColor.Null);
        if (BaseWndSingleton<WndTeam, WndTeamMono>.Instance.IsShow)
        {
        }
    }

    /// <summary>
    /// 断开云服务器连接
    /// </summary>
    public override void OnDisconnectedFromPhoton()
    {
        // Clears isConnecting and calls Connect, which sets it again and starts a new
        // ConnectUsingSettings, so a dropped connection retries straight away.
        DebugGame.Log("与云服务断开连接", DebugColor.Red);
        isConnecting = false;
        isResetConnectint = true;
        Connect();
    }

    /// <summary>
    /// 创建或加入房间【包含电脑端和匹配界面端】
    /// </summary>
    public override void OnJoinedRoom()
    {
        // There are three entry paths. A reconnecting player initialises and loads the battle
        // scene directly. The master initialises and asks the server to enter. Any other client
        // first waits for the master's room data.
        onReconnect = BaseMgrSingleton<MgrTeam>.Instance.GetIsCanConnect();
        DebugGame.Log("加入房间成功！ + 重连状态=" + BaseMgrSingleton<MgrTeam>.Instance.GetIsCanConnect(), DebugColor.Blue);

        if (BaseMgrSingleton<MgrTeam>.Instance.GetIsCanConnect())
        {
            InitGameRoom();
            EnterGameRoom();
            return;
        }
        if (PhotonNetwork.isMasterClient)
        {
            InitGameRoom();
            BaseMgrSingleton<MgrGameRoom>.Instance.ReqEnterRoomToRoom();
        }
        else
        {
            StartCoroutine(Method_WaittingRoomDataReady);
        }
    }

    /// <summary>
    /// Polls the room every 0.5 seconds for five items: team ids, spawn positions, the map name,
    /// this user's JSON and the start time. An item, once seen, stays marked, and initialisation
    /// runs only when all five are present.
    /// </summary>
    System.Collections.IEnumerator WaittingRoomDataReady()
    {
        bool[] isReadyArray = new bool[5];
        bool isReady = false;
        while (!isReady)
        {
            yield return new WaitForSeconds(0.5F);
            if (!isReadyArray[0])
            {
                Dictionary<int, int> teamDic = RoomDataExtensions.GetTeamID_Dic(PhotonNetwork.room);
                if (teamDic != null)
                {
                    isReadyArray[0] = true;
                    DebugGame.Log("房间队伍分配ID数据准备完毕", DebugColor.White);
                }
            }

            if (!isReadyArray[1])
            {
                Dictionary<int, int> posDic = RoomDataExtensions.GetTeamPosID_Dic(PhotonNetwork.room);
                if (posDic != null)
                {
                    isReadyArray[1] = true;
                    DebugGame.Log("房间队伍坐标数据准备完毕", DebugColor.White);
                }
            }

            if (!isReadyArray[2])
            {
                string mapName = RoomDataExtensions.GetRoomMapName(PhotonNetwork.room);
                if (mapName.Length > 0)
                {
                    isReadyArray[2] = true;
                    DebugGame.Log("房间地图数据准备完毕", DebugColor.White);
                }
            }

            if (!isReadyArray[3])
            {
                string jsonStr = RoomDataExtensions.GetJson(PhotonNetwork.room, BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id);
                if (jsonStr != null)
                {
                    isReadyArray[3] = true;
                    DebugGame.Log("房间个人Json数据准备完毕", DebugColor.White);
                }
            }

            if (!isReadyArray[4])
            {
                string startTime = RoomDataExtensions.GetRoomStartTime(PhotonNetwork.room);
                if (!string.IsNullOrEmpty(startTime))
                {
                    isReadyArray[4] = true;
                    DebugGame.Log("房间开始时间数据准备完毕", DebugColor.White);
                }
            }
            // Readiness is recomputed each pass from all five flags; a single missing item keeps
            // the loop waiting.
            isReady = true;
            foreach (bool isOk in isReadyArray)
            {
                if (!isOk)
                {
                    isReady = false;
                }
            }
        }
        InitGameRoom();
        BaseMgrSingleton<MgrGameRoom>.Instance.ReqEnterRoomToRoom();
    }

    /// <summary>
    /// Builds a player's data with skills in the order skill1, skill2, skill3, hero skill. When
    /// needSend is true, the JSON is also stored in the room under the player id, where SetTeamIds
    /// and WaittingRoomDataReady find it. The object is returned either way.
    /// </summary>
    public PlayerPrivateData SendPPDataToRoomData(int _playerID, string _nickName,bool isRobot, int _heroId, int _heroSkinId, int _skillId1, int _skillId2, int _skillId3,int _heroSkillId,int _ping, int teamId,bool needSend=true)
    {
        PlayerPrivateData pPData = new PlayerPrivateData();
        pPData.PlayerID = _playerID;
        pPData.NickName = _nickName;
        pPData.isRobot = isRobot;
        pPData.HeroID = _heroId;
        pPData.HeroSkinId = _heroSkinId;
        pPData.TeamID = teamId;
        pPData.Ping = _ping;
        pPData.SkillIDList.Add(_skillId1);
        pPData.SkillIDList.Add(_skillId2);
        pPData.SkillIDList.Add(_skillId3);
        pPData.SkillIDList.Add(_heroSkillId);
        if (needSend)
        {
            string _tempStr = JsonUtility.ToStringForJS(pPData.ToJson());
            RoomDataExtensions.SetJson(PhotonNetwork.room, _playerID, _tempStr);
        }
        return pPData;
    }

    /// <summary>
    /// 创建房间并初始化数据
    /// </summary>
    public override void OnCreatedRoom()
    {
        DebugGame.Log("<Color=Blue>---------------创建房间回调，理应房主才能看到，如果非房主客户端看到则需改变调用逻辑！---------------</Color>", DebugColor.Null);

        string _mapName;
        // Guided matches use an empty map name; every other match draws a random map from the map
        // table.
        if (MyIOPhotonListener.instance.IsOpenGuid && BaseMgrSingleton<MgrLogin>.Instance.UserInfo.IsOpenGuid == 1)
        {
            _mapName = "";
        }
        else
        {
            _mapName = BaseRefDataSingleton<RefMapList>.Instance.GetRandomMapInfo().mapName;
        }

        TargetMapName = _mapName;

        Dictionary<int, int> teamDic = new Dictionary<int, int>();
        Dictionary<int, int> posDic = GetRandomPosID_Dic();
        int _robotNum = 0;

        List<RefRandomRobotNameInfo> _tempRefList = new List<RefRandomRobotNameInfo>();
        _tempRefList.AddRange(BaseRefDataSingleton<RefRandomRobotName>.Instance.refList);

        // In Warlock battles, a player's team id is their position in the server's player list (0,
        // 1, 2, …). _playerPos advances even for null entries, so positions stay aligned with the
        // list.
        string[] playerIds=BaseMgrSingleton<MgrGameRoom>.Instance.GetPlayerIds().GetKeys();
        int _playerPos = 0;
        foreach (string s in playerIds)
        {
            JsonValue itemValue = BaseMgrSingleton<MgrGameRoom>.Instance.GetPlayerIds().Get(s);
            if (!itemValue.IsNull())
            {
                int _teamId = 0;
                GameRoomItemClass playIdItem = new GameRoomItemClass(itemValue);
                if (BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType() != (int)BattleType.Warlock)
                {
                    _teamId = playIdItem.TeamId;
                } else {
                    _teamId = _playerPos;
                }
                // Human players keep their own hero, skin and skills, with the hero skill from the
                // hero table. Robots get a random unused name, a random hero and three random
                // active skills.
                if (playIdItem.IsRobot == 0)
                {
                    RefHero _refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(playIdItem.HeroId);
                    SendPPDataToRoomData(playIdItem.UserId, playIdItem.RoleName, false, playIdItem.HeroId, playIdItem.HeroSkinId, playIdItem.SkillId1, playIdItem.SkillId2, playIdItem.SkillId3, _refHero.heroSkillId, 0, _teamId);
                }
                else
                {
                    _robotNum++;
                    RefRandomRobotNameInfo item = _tempRefList[UnityEngine.Random.Range(0, _tempRefList.Count - 1)];
                    _tempRefList.Remove(item);
                    string _nickName = item.name;
                    RefHero _refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRandomHero();
                    List<int> _skillIdList = new List<int>();
                    List<RefSkill> _skillsList = BaseRefDataSingleton<RefSkillList>.Instance.GetRandomSkill(MySkillType.ACTIVE, 3);
                    for (int j = 0; j < _skillsList.Count; j++)
                    {
                        _skillIdList.Add(_skillsList[j].skillId);
                    }
                    _skillIdList.Add(_refHero.heroSkillId);
                    SendPPDataToRoomData(playIdItem.UserId, _nickName, true, _refHero.heroId, _refHero.heroId, _skillIdList[0], _skillIdList[1], _skillIdList[2], _skillIdList[3], 0, _teamId);
                }
            }
            _playerPos++;
        }

        Dictionary<int, int> _teamFlag_1_Dic=new Dictionary<int, int>();
        Dictionary<int, int> _teamFlag_2_Dic = new Dictionary<int, int>();
        Dictionary<int, int> _teamFlag_3_Dic = new Dictionary<int, int>();
        Dictionary<int, int> _FlagBelongDic = new Dictionary<int, int>();
        Dictionary<int, string> _passiveDic=new Dictionary<int, string>();
        Dictionary<int,int> _flagCountDic=new Dictionary<int, int>();
        // The master publishes every shared key, so clients can read them: the dictionaries start
        // empty, and TeamID_Dic is filled by SetTeamIds just after.
        ExitGames.Client.Photon.Hashtable customValue = new ExitGames.Client.Photon.Hashtable {
            { "RoomMap", _mapName },
            { "RoomStartTime", BaseMgrSingleton<MgrGameRoom>.Instance.GetStartTime()},
            { "RoomRobotNum", _robotNum },
            { "TeamID_Dic", teamDic },
            { "TeamPosID_Dic", posDic },
            { "CaptureFlagTime_Dic_1", _teamFlag_1_Dic },
            {  "CaptureFlagTime_Dic_2", _teamFlag_2_Dic },
            {  "CaptureFlagTime_Dic_3", _teamFlag_3_Dic },
            {  "CaptureFlagBelongTo_Dic", _FlagBelongDic },
            {  "TeamPassive_Dic", _passiveDic },
            {  "TeamFlagTimesCount_Dic",_flagCountDic},
            {"RoomDisconnectArrayStr",string.Empty }
        };
        // Order matters: properties are set, team ids are derived from the per-player JSON, the
        // server is told, and mode-specific keys are added last.
        PhotonNetwork.room.SetCustomProperties(customValue);
        SetTeamIds();
        BaseMgrSingleton<MgrGameRoom>.Instance.ReqInitDataToRoom();
        SetModeConfig();
    }

    /// <summary>
    /// Only Warlock battles get extra room keys: a random lava plan index in [0, planList.Length),
    /// area 0, a start countdown of 7 and an empty dead-count dictionary.
    /// </summary>
    private void SetModeConfig() {
        int _curWarModeType = BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType();
        switch (_curWarModeType)
        {
            case (int)BattleType.Warlock:
                RoomDataExtensions.SetRoomLavaPlan(PhotonNetwork.room, UnityEngine.Random.Range(0, GameMode_WarlockBattle.planList.Length));
                RoomDataExtensions.SetCurAreaIndex(PhotonNetwork.room,0);
                RoomDataExtensions.SetStartCountDown(PhotonNetwork.room, 7);
                RoomDataExtensions.SetModeDeadCount(PhotonNetwork.room, new Dictionary<int, int>());
                break;
        }
    }

    public override void OnPhotonPlayerConnected(PhotonPlayer player)
    {
    }
    public override void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
    }

    /// <summary>
    /// A scratch list rebuilt from the room's '|'-joined "RoomDisconnectArrayStr" on each activity
    /// change.
    /// </summary>
    List<string> disconnectPlayerList = new List<string>();

    /// <summary>
    /// Every client rebuilds the list, but only the master writes it back. For example, "101|205"
    /// becomes "101|205|330" when player 330 goes inactive, and "101|205" again when 330 returns.
    /// </summary>
    public override void OnPhotonPlayerActivityChanged(PhotonPlayer otherPlayer)
    {
        DebugGame.Log(otherPlayer.NickName + "玩家状态发生变化：" + "IsInactive=" + otherPlayer.IsInactive, DebugColor.Null);
        if (otherPlayer.IsInactive)
        {
            DebugGame.Log("失去连接，玩家：" + otherPlayer.NickName, DebugColor.Blue);

            //重新整理数组
            string[] tempStr = RoomDataExtensions.GetRoomDisconnectArrayStr(PhotonNetwork.room).Split('|');

            // Empty pieces and repeats are dropped while rebuilding, so the stored string never
            // keeps a name twice.
            disconnectPlayerList.Clear();
            for (int i = 0; i < tempStr.Length; i++)
            {
                if (tempStr[i] != string.Empty && (!disconnectPlayerList.Contains(tempStr[i])))
                {
                    disconnectPlayerList.Add(tempStr[i]);
                }
            }

            if (!disconnectPlayerList.Contains(otherPlayer.NickName))
            {
                disconnectPlayerList.Add(otherPlayer.NickName);
            }

            if (PhotonNetwork.isMasterClient)
            {
                string newDataString = string.Empty;
                for (int i = 0; i < disconnectPlayerList.Count; i++)
                {
                    newDataString += disconnectPlayerList[i];
                    if (i != disconnectPlayerList.Count - 1)
                    {
                        newDataString += "|";
                    }
                }
                DebugGame.Log("失联名单更新为:" + newDataString, DebugColor.Custom_SkyBlue);
                RoomDataExtensions.SetRoomDisconnectArrayStr(PhotonNetwork.room, newDataString);
            }
        }
        else
        {
            //重新整理数组
            string[] tempStr = RoomDataExtensions.GetRoomDisconnectArrayStr(PhotonNetwork.room).Split('|');

            // An empty stored string splits into one empty piece, so there is nobody to remove and
            // the method returns.
            if (tempStr[0].Length<1)
            {
                return;
            }

            disconnectPlayerList.Clear();

            for (int i = 0; i < tempStr.Length; i++)
            {
                if (tempStr[i] != string.Empty && (!disconnectPlayerList.Contains(tempStr[i])))
                {
                    disconnectPlayerList.Add(tempStr[i]);
                }
            }

            if (disconnectPlayerList.Contains(otherPlayer.NickName))
            {
                disconnectPlayerList.Remove(otherPlayer.NickName);
            }

            if (PhotonNetwork.isMasterClient)
            {
                string newDataString = string.Empty;
                for (int i = 0; i < disconnectPlayerList.Count; i++)
                {
                    newDataString += disconnectPlayerList[i];
                    if (i != disconnectPlayerList.Count - 1)
                    {
                        newDataString += "|";
                    }
                }
                DebugGame.Log("失联名单更新为:" + newDataString, DebugColor.Custom_SkyBlue);
                RoomDataExtensions.SetRoomDisconnectArrayStr(PhotonNetwork.room, newDataString);
            }
        }
    }

    /// <summary>
    /// Stopping the countdown by name means leaving mid-match ends it without computing results.
    /// Team sizes, robot ids and the map name are reset for the next room.
    /// </summary>
    public override void OnLeftRoom()
    {
        DebugGame.Log("离开房间了", DebugColor.Blue);
        teamSize = new int[3];
        RobotIDs.Clear();
        StopCoroutine(Method_GameTimeCountDown);
        TargetMapName = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            GVoiceInit.instance.m_voiceengine.QuitRoom(LocalTeamTalkRoomName, 15000);
        }
    }

    /// <summary>
    /// 机器人ID
    /// </summary>
    public List<int> RobotIDs = new List<int>();
    /// <summary>
    /// 各个队伍成员数量
    /// </summary>
    private int[] teamSize = new int[3];

    [HideInInspector]
    public string LocalRoomName = string.Empty;
    [HideInInspector]
    public string LocalTeamTalkRoomName = string.Empty;
    /// <summary>
    /// 准备进入房间初始化自己及发送给房间数据
    /// </summary>
    private void InitGameRoom() {
        DebugGame.Log("准备进入游戏初始化数据！！", DebugColor.Red);
        // Warlock battles skip this block, so localPlayerTeamID and teamColor_Dic keep their
        // previous values there.
        if (BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType() != (int)BattleType.Warlock)
        {
            LocalTeamDic = RoomDataExtensions.GetTeamID_Dic(PhotonNetwork.room);
            if (LocalTeamDic.ContainsKey(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id))
            {
                localPlayerTeamID = LocalTeamDic[BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id];
            }
            else
            {
                localPlayerTeamID = 1;
                DebugGame.Log("未获取到分配队伍数据请检查！！", DebugColor.Red);
            }
            teamColor_Dic.Clear();
            DebugGame.Log("初始化血条颜色localPlayerTeamID:" + localPlayerTeamID, DebugColor.Null);
            // The local player's team always gets "5EEE3CFF". When the local team is 1 or 3, team
            // 2 gets "FF8400FF"; when it is 2, team 1 does. The remaining team gets "FF00E3FF". A
            // team id outside 1 to 3 leaves the dictionary empty.
            switch (localPlayerTeamID)
            {
                case 1:
                    teamColor_Dic.Add(1, "5EEE3CFF");
                    teamColor_Dic.Add(2, "FF8400FF");
                    teamColor_Dic.Add(3, "FF00E3FF");
                    break;
                case 2:
                    teamColor_Dic.Add(2, "5EEE3CFF");
                    teamColor_Dic.Add(1, "FF8400FF");
                    teamColor_Dic.Add(3, "FF00E3FF");
                    break;
                case 3:
                    teamColor_Dic.Add(3, "5EEE3CFF");
                    teamColor_Dic.Add(2, "FF8400FF");
                    teamColor_Dic.Add(1, "FF00E3FF");
                    break;
            }
        }
    }

    /// <summary>
    /// 进入游戏房间准备复苏地图场景
    /// </summary>
    public void EnterGameRoom()
    {
        // Stops the matchmaking timeout and the rotating tips, and closes both scrolling-text
        // windows before the scene changes.
        EnterGameRoomRemoveTimer();
        //关闭轮循提示
        BaseRefDataSingleton<RefRandomTipsList>.Instance.EnterRoomGameRemoveTimer();
        DebugGame.Log("准备进入游戏场景！！", DebugColor.Red);
        if (BaseWndSingleton<WndLoopText, WndLoopTextMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndLoopText, WndLoopTextMono>.Instance.OnClose();
        }
        if (BaseWndSingleton<WndLoopHornText, WndLoopHornTextMono>.Instance.isOpen) {
            BaseWndSingleton<WndLoopHornText, WndLoopHornTextMono>.Instance.OnClose();
        }
        teamFlagAddCount.Clear();
        // int.Parse throws if "RoomStartTime" is missing or not numeric. The value feeds
        // BeginGameTimeCountDown in the loaded scene.
        _gameStartTime = int.Parse(RoomDataExtensions.GetRoomStartTime(PhotonNetwork.room));
        TargetMapName = RoomDataExtensions.GetRoomMapName(PhotonNetwork.room);
        // Scene choice: the guided scene for guide users, and PunBasics_Room_7 for reconnects and
        // every non-Warlock battle. Warlock battles load PunBasics_Room_10001.
        if (MyIOPhotonListener.instance.IsOpenGuid && BaseMgrSingleton<MgrLogin>.Instance.UserInfo.IsOpenGuid == 1)
        {
            PhotonNetwork.LoadLevel("PunBasics-Room for Guid");
        }
        else if (BaseMgrSingleton<MgrTeam>.Instance.GetIsCanConnect())
        {
            PhotonNetwork.LoadLevel(GameMapName.PunBasics_Room_7.ToString());
        }
        else if(BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType() !=(int)BattleType.Warlock){
            PhotonNetwork.LoadLevel(GameMapName.PunBasics_Room_7.ToString());
        }else{
            PhotonNetwork.LoadLevel("PunBasics_Room_10001");
        }
    }

    /// <summary>
    /// Adds the sent scores element by element to the player's "a@b@c" score string. For example,
    /// "10@2@1" plus [5, 1, 0] gives "15@3@1". A non-robot target is always the local player, and
    /// an unknown robot id is ignored.
    /// </summary>
    [PunRPC]
    void RPC_AddScoreToPlayer(int[] scoreArray, bool isRobot, int targetID)
    {
        PlayerCtrl playerCtrl = LocalPlayerCtrl;
        if (isRobot)
        {
            playerCtrl = RoomDataManager.instance.GetPlayerCtrl(targetID);
        }
        if (playerCtrl == null)
        {
            return;
        }

        string str = playerCtrl.ppDataScoreStr;
        string[] scoreStrArray = str.Split('@');
        // The received array itself is changed before being joined back into the '@' string.
        scoreArray[0] += int.Parse(scoreStrArray[0]);
        scoreArray[1] += int.Parse(scoreStrArray[1]);
        scoreArray[2] += int.Parse(scoreStrArray[2]);
        string targetStr = scoreArray[0] + "@" + scoreArray[1] + "@" + scoreArray[2];
        DebugGame.Log("当前客户端接到" + targetID + "分数信息:" + targetStr, DebugColor.Null);
        playerCtrl.ppDataScoreStr = targetStr;
    }

    /// <summary>
    /// Only checks that a map name is known, logging an error if it is not.
    /// </summary>
    [PunRPC]
    void RPC_LoadRoomMap()
    {
        if (TargetMapName.Length < 1)
        {
            DebugGame.LogError("未获取到地图名称");
        }
    }

    /// <summary>
    /// Filled by RPC_AddDyingMsg and drained by Update at one message per half second.
    /// </summary>
    Queue<List<string>> KillMsgQueue = new Queue<List<string>>();
    [PunRPC]
    void RPC_AddDyingMsg(string killer, string beKilled, int times)
    {
        List<string> msg = new List<string>();
        msg.Add(killer);
        msg.Add(beKilled);
        msg.Add(times.ToString());
        KillMsgQueue.Enqueue(msg);
    }
    /// <summary>
    /// Each receiver leaves the room. The organiser then builds the list of everyone except itself
    /// and waits for the lobby under a new room name "room_&lt;userId&gt;_&lt;timestamp&gt;".
    /// </summary>
    [PunRPC]
    void RPC_LeaveRoomAndReJoin(string[] allPlayerNames,bool isMaster)
    {
        DebugGame.Log("接收到踢出房间重新加入通知，玩家个数："+ allPlayerNames.Length +"|是否是组织者："+ isMaster,DebugColor.Cyan);
        PhotonNetwork.LeaveRoom();
        // Fewer than two names leaves no one to invite, so the receiver stops after leaving.
        if (allPlayerNames.Length < 2)
        {
            Debug.LogError("踢出房间数据出错！!");
            return;
        }

        if (isMaster)
        {
            string[] tempName = new string[allPlayerNames.Length - 1];
            int i = 0;
            for(int j = 0; j < allPlayerNames.Length; j++)
            {
                if (allPlayerNames[j] != PhotonNetwork.player.NickName)
                {
                    tempName[i] = allPlayerNames[j];
                    i++;
                }
            }
            RefRank _curRefRank = BaseRefDataSingleton<RefRankList>.Instance.GetCurRank(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.PlayerRanking);

            string roomName = "room_" + BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id + "_" + BaseMgrSingleton<MgrTeam>.Instance.GenerateTimeStamp();
            StartCoroutine(WaittingForJoinRoom(roomName, "RankLevel", _curRefRank.levelRank, tempName));
        }
    }

    /// <summary>
    /// 更新游戏时间
    /// </summary>
    /// <param name="_times"></param>
    [PunRPC]
    void RPC____UpdateTime(int _times)
    {
        // Negative times are shown as 0.
        _times = Mathf.Max(0, _times);
        MyGameManager.Instance.WarlockTimeText.text = "塌陷:" + _times;
    }

    [PunRPC]
    void RPC_ShowWarning()
    {
        GameModeManager.Instance.GameMode.Notify.broadcast((ushort)405);
    }

    [PunRPC]
    void RPC_CountDownOver()
    {
        GameModeManager.Instance.GameMode.Notify.broadcast((ushort)409);
    }

    /// <summary>
    /// Cleared in EnterGameRoom and reloaded from the room when this client becomes master.
    /// </summary>
    Dictionary<int, int> teamFlagAddCount = new Dictionary<int, int>();

    /// <summary>
    /// 强制玩家向下运动
    /// </summary>
    [PunRPC]
    void PlayerControllerUpdate(int _seconds)
    {
        // Started by name, so StopCoroutine("UpdatePlayController") would also work.
        StartCoroutine("UpdatePlayController", _seconds);
    }

    /// <summary>
    /// Flag capture progress runs from 0 to 10 per team and flag, and only the master applies
    /// changes. The master then broadcasts the display update and, when a flag's owner changes, the
    /// team flag counts.
    /// </summary>
    [PunRPC]
    void RPC_FlagTimeAdd(int teamid, int flagNum, int addTime)
    {
       if (!PhotonNetwork.isMasterClient) {
            return;
        }

        DebugGame.Log("旗帜时间增加flagNum = " + flagNum + "teamid = " + teamid, DebugColor.Custom_PurplePlus);
        Dictionary<int, int> belongDic = RoomDataExtensions.GetCaptureFlagBelongTo_Dic(PhotonNetwork.room);
        // A flag that has not been seen yet is registered with owner -1 (no owner) before any
        // progress is applied.
        if (!belongDic.ContainsKey(flagNum))
        {
            belongDic.Add(flagNum, -1);
            RoomDataExtensions.SetCaptureFlagBelongTo(PhotonNetwork.room, belongDic);
        }

        // With no owner, the calling team's progress rises, clamped at 10. For example, team 2 at
        // 8 adding 3 reaches 10, takes ownership, and the other teams' progress on that flag is
        // erased.
        if (belongDic[flagNum] == -1)//无主
        {
            //没有属主,则直接增加
            Dictionary<int, int> infoDic = RoomDataExtensions.GetCaptureFlagTime_Dic(PhotonNetwork.room, teamid);
            if (!infoDic.ContainsKey(flagNum))
            {
                infoDic.Add(flagNum, 0);
            }

            // Progress already at 10 means the team's capture is complete, so nothing is changed
            // or sent.
            if (infoDic[flagNum] >= 10)
            {
                return;
            }

            infoDic[flagNum] = Mathf.Clamp(infoDic[flagNum] + addTime, 0, 10);
            RoomDataExtensions.SetCaptureFlagTime(PhotonNetwork.room, teamid, infoDic);
            if (MyGameManager.Instance != null)
            {
                MyGameManager.Instance.photonView.RPC("RefreshFlagShow", PhotonTargets.All, flagNum, teamid, infoDic[flagNum], false);
            }

            if (infoDic[flagNum] >= 10)//满时占领成功，属主变化
            {
                belongDic[flagNum] = teamid;
                RoomDataExtensions.SetCaptureFlagBelongTo(PhotonNetwork.room, belongDic);
                photonView.RPC(Method_RPC_TeamFlagCount, PhotonTargets.All, GetTeamFlagCountArray(belongDic));
                DebugGame.Log("成功占领旗帜！！！", DebugColor.Custom_GreenPlus);
                //清空其他队伍数据 (当其他队伍修旗帜时不会继续走其他队伍数据逻辑 直接生成数据)
                for (int i = 1; i <= 3; i++)
                {
                    if (i != teamid)
                    {
                        Dictionary<int, int> infoDic1 = RoomDataExtensions.GetCaptureFlagTime_Dic(PhotonNetwork.room, i);
                        infoDic1.Remove(flagNum);
                        RoomDataExtensions.SetCaptureFlagTime(PhotonNetwork.room, i, infoDic1);
                    }
                }
            }
        }
        else//已有属主
        {
            // For an owned flag, only the owner's progress matters. Another team's time is
            // subtracted, while the owner can refill it up to 10. For example, owner 1 at 10 with
            // team 3 adding 4 three times goes 6, 2, 0, and the flag becomes unowned.
            int belongTeam = belongDic[flagNum];
            Dictionary<int, int> infoDic = RoomDataExtensions.GetCaptureFlagTime_Dic(PhotonNetwork.room, belongTeam);
            if (teamid != belongTeam)//不是属主自己占领，值扣除
            {
                addTime = -addTime;
            }
            else {
                if (infoDic[flagNum] >= 10)
                {
                    return;
                }
            }
            infoDic[flagNum] = Mathf.Clamp(infoDic[flagNum] + addTime, 0, 10);
            RoomDataExtensions.SetCaptureFlagTime(PhotonNetwork.room, belongTeam, infoDic);
            if (MyGameManager.Instance != null)
            {
                // The last argument is true when progress has dropped to zero, so displays can
                // show that the owner was lost.
                MyGameManager.Instance.photonView.RPC("RefreshFlagShow", PhotonTargets.All, flagNum, belongTeam, infoDic[flagNum], infoDic[flagNum] <= 0);
            }
            if (infoDic[flagNum] <= 0)//归零时，重新变为无人状态
            {
                belongDic[flagNum] = -1;
                RoomDataExtensions.SetCaptureFlagBelongTo(PhotonNetwork.room, belongDic);
                photonView.RPC(Method_RPC_TeamFlagCount, PhotonTargets.All, GetTeamFlagCountArray(belongDic));
                DebugGame.Log("flagNum ：" + flagNum + " 重置成为无主之地！",DebugColor.Yellow);
            }
        }
    }

    /// <summary>
    /// 更新旗帜数量
    /// </summary>
    /// <param name="countArray"></param>
    [PunRPC]
    void RPC_TeamFlagCount(byte[] countArray)
    {
        // Arrays shorter than three are not stored, but the tower display is still refreshed with
        // them.
        if (countArray.Length >= 3)
        {
            teamFlagCountArray = countArray;
        }
        if(MyGameManager.Instance != null){
            MyGameManager.Instance.RefreshTowerCount(countArray);
        }
    }
    /// <summary>
    /// Stores the per-team flag score totals in RoomDataManager and refreshes its display; arrays
    /// shorter than three are ignored.
    /// </summary>
    [PunRPC]
    void RPC_TeamFlagAddScoreCount(int[] countArray)
    {
        if (countArray.Length >= 3)
        {
            if (RoomDataManager.instance != null)
            {
                RoomDataManager.instance.teamFlagScoreArray = countArray;
                RoomDataManager.instance.RefreshShowData();
            }
        }
    }

    /// <summary>
    /// Counts the flags owned by teams 1 to 3; owners -1 and 0 are not counted. For example, {1:2,
    /// 2:2, 3:-1, 4:1} gives [1, 2, 0].
    /// </summary>
    public byte[] GetTeamFlagCountArray(Dictionary<int, int> dict)
    {
        byte[] flagCountArray = new byte[3];
        foreach (int key in dict.Keys)
        {
            if (dict[key] > 0 && dict[key] <= flagCountArray.Length)
            {
                flagCountArray[dict[key] - 1]++;
            }
        }
        return flagCountArray;
    }
    /// <summary>
    /// Pushes the living local player down by Gravity × that frame's delta once per realtime
    /// second, _seconds times. The do-while makes 0 or less still run once; for example, 3 gives
    /// three pushes over about three seconds.
    /// </summary>
    System.Collections.IEnumerator UpdatePlayController(int _seconds)
    {
        do
        {
            if (!PlayerCtrl.LocalPlayerInstance.HasDead)
            {
                Vector3 _vector = Vector3.down * PlayerCtrl.LocalPlayerInstance.Gravity * Time.deltaTime;
                PlayerCtrl.LocalPlayerInstance.playController.Move(_vector);
            }
            _seconds--;
            yield return new WaitForSecondsRealtime(1);
        } while (_seconds > 0);
    }

    /// <summary>
    /// 刷新目标地图 用户断线重连
    /// </summary>
    public void ReconnectLoadRoomMap()
    {
        // Reloads the map name from the room for a reconnecting player, logging an error if it is
        // missing.
        TargetMapName = RoomDataExtensions.GetRoomMapName(PhotonNetwork.room);
        if (TargetMapName.Length < 1)
        {
            DebugGame.LogError("未获取到地图名称");
        }
    }

    #region Unity事件函数
    /// <summary>
    /// 当检测到一个场景载入的时候
    /// </summary>
    /// <param name="level"></param>
    void CalledOnLevelWasLoaded(int level)
    {
        // nowLevel also gates WaitTimeRepeating. Returning to build index 1 fires the queued
        // game-over callback once and then clears it.
        nowLevel = level;
        DebugGame.Log("nowLevel=" + level, DebugColor.Null);
        if (level == 1 && GameOverDelegate != null)//回到匹配界面
        {
            GameOverDelegate();
            ClearGameOverDelegate();
        }
    }

    /// <summary>
    /// Adapts SceneManager.sceneLoaded, subscribed in Awake, to the index-based handler.
    /// </summary>
    void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode loadingMode)
    {
        CalledOnLevelWasLoaded(scene.buildIndex);
    }

    /// <summary>
    /// Removes the sceneLoaded handler that Awake added.
    /// </summary>
    public void OnDisable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
    }
    #endregion

}

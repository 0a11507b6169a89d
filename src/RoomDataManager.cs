/*
 * Keeps the roster of player data for a Photon room and serves it to gameplay, scoring and the
 * rank UI. Start reads the room's custom properties, where numeric keys hold one JSON player
 * record each, into the initial roster and per-team passive lists, and on the master client starts
 * robot creation from the same properties. Each PlayerCtrl registers through AddPlayer, which
 * keeps allPlayer_Dic, the ordered _list and the per-side lists in step, then redraws the ranking
 * and applies hero and skill strings from LaunchManager. Death handlers send score RPCs to the
 * owners of the dead and assisting players. Query helpers search _list for skill targets, weak
 * teammates and near enemies, and a backup writes each record back to the room as JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class RoomDataManager : Photon.MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last RoomDataManager to wake wins; other components such as
    /// SearchSystem reach the roster through it, and it stays null until then.
    /// </summary>
    public static RoomDataManager instance = null;

    [HideInInspector]
    public PlayerCtrl firstPC;
    [HideInInspector]
    Dictionary<int, PlayerPrivateData> allPlayer_Dic = new Dictionary<int, PlayerPrivateData>();
    [HideInInspector]
    Dictionary<int, List<PlayerCtrl>> OneTeamPlayer_Dic = new Dictionary<int, List<PlayerCtrl>>();
    //开始游戏之前的全部数据
    Dictionary<int, PlayerPrivateData> allInitPlayer_Dic = new Dictionary<int, PlayerPrivateData>();

    /// <summary>
    /// Holds the same entries as allPlayer_Dic in insertion order. An ID that is added again
    /// replaces the dictionary value and the entry here in place.
    /// </summary>
    List<PlayerPrivateData> _list = new List<PlayerPrivateData>();
    [HideInInspector]
    public Dictionary<int, List<int>> localPassiveDic = new Dictionary<int, List<int>>();
    public GUIStyle textStyle;
    public GUIStyle deathMsgStyle;
    public int[] teamFlagScoreArray = new int[3];
    private bool onDeath;
    private bool showDeathMsg;
    [HideInInspector]
    public bool InitDown = false;
    /// <summary>
    /// The three team lists are created here so that Start can Clear and index them without
    /// checking for missing keys.
    /// </summary>
    void Awake()
    {
        instance = this;

        localPassiveDic.Add(1, new List<int>());
        localPassiveDic.Add(2, new List<int>());
        localPassiveDic.Add(3, new List<int>());
    }

    void Start()
    {
        BaseRefDataSingleton<AIConfigList>.Instance.ResetAIConfig();
        // Sizes are scaled against a 1080-pixel-tall screen and truncated by the int cast; at a
        // height of 540 a size of 30 becomes (int)(30 * 0.5) = 15.
        textStyle.fontSize = (int)(textStyle.fontSize * (Screen.height / 1080.0f));
        deathMsgStyle.fontSize = (int)(deathMsgStyle.fontSize * (Screen.height / 1080.0f));

        //初始化数据初始化
        ExitGames.Client.Photon.Hashtable hTable = PhotonNetwork.room.CustomProperties;
        // Keys that do not parse as integers are skipped, and null values are only logged, so a
        // key enters allInitPlayer_Dic only when it is numeric and has JSON text.
        foreach (System.Collections.DictionaryEntry item in hTable)
        {
            //初始化时，key一定是 playerid ，所以要是有不是playerid的key，那就是麻烦了
            int key = 0;
            if(int.TryParse(item.Key.ToString(), out key))
            {
                if (item.Value != null)
                {
                    string v = item.Value.ToString();
                    DebugGame.Log("获取到房间初始化列表数据：\n" + v, DebugColor.Null);
                    JsonValue js = JsonUtility.ToObjectFromJS(v);
                    PlayerPrivateData d = new PlayerPrivateData(js);
                    allInitPlayer_Dic.Add(key, d);
                }
                else
                {
                    DebugGame.Log("获取到房间初始化列表数据为空：" + key, DebugColor.Null);
                }
            }
        }
        //每个英雄都要检查是否有添加被动技能
        localPassiveDic[1].Clear();
        localPassiveDic[2].Clear();
        localPassiveDic[3].Clear();
        foreach (PlayerPrivateData item in allInitPlayer_Dic.Values)
        {

            //反正用不着了，就全遍历一遍挨着判断查表更方便
            RefHero refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(item.HeroID);
            //被动技能1，被动泰坦猎手，个人装备海外滩头(右破)
            int n1 = refHero.HeroPassiveSkillID;

            // Only passive ID 80007 is collected; each team gets it at most once whatever the
            // number of heroes carrying it, and none is recorded while the battle type is 9.
            switch(n1)
            {
                //海外滩头
                case 80007:
                    //判断是否有重复，练习场不添加
                    if (BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType() != 9 && !localPassiveDic[item.TeamID].Contains(refHero.HeroPassiveSkillID))
                    {
                        localPassiveDic[item.TeamID].Add(refHero.HeroPassiveSkillID);
                    }
                    break;
            }
        }

        InitDown = true;


        // Robots are only spawned by the master client; other clients stop after building their
        // own roster.
        if (PhotonNetwork.isMasterClient)
        {
            CreateRobot();
        }
    }
    /// <summary>
    /// Rescans the room properties for robot records whose JSON has no "IsCreated" field or has it
    /// as "0", puts their IDs in LaunchManager.RobotIDs and, on the master, calls
    /// MyGameManager.BeginCreate. With no robots in the room it returns at once unless a reconnect
    /// is in progress. On reconnect with nothing found and ignoreCheck false, it schedules
    /// DelayCheckRobotNumber instead, so passing true skips that delayed pass.
    /// </summary>
    public void CreateRobot(bool ignoreCheck = false)
    {
        //解析机器人的数目，开始执行创建机器人的代码
        int robot_count = PhotonNetwork.room.GetRoomRobotNum();
        if (robot_count <= 0 && !LaunchManager.instance.onReconnect)
            return;

        //这个就用来存储创建机器人的ID，在Mgr里不在场景内
        LaunchManager.instance.RobotIDs.Clear();
        ExitGames.Client.Photon.Hashtable hTable = PhotonNetwork.room.CustomProperties;
        foreach (System.Collections.DictionaryEntry item in hTable)
        {
            //初始化时，key一定是 playerid ，所以要是有不是playerid的key，那就是麻烦了
            int key = 0;
            if (int.TryParse(item.Key.ToString(), out key))
            {
                if (item.Value != null)
                {
                    string v = item.Value.ToString();
                    DebugGame.Log("获取到房间初始化列表数据：\n" + v, DebugColor.Null);
                    JsonValue js = JsonUtility.ToObjectFromJS(v);
                    PlayerPrivateData d = new PlayerPrivateData(js);
                    if (d.isRobot)
                    {
                        if (js.Get("IsCreated").IsNull() || js.Get("IsCreated").GetString() == "0")
                        {
                            LaunchManager.instance.RobotIDs.Add(d.PlayerID);
                        }
                    }
                }
                else
                {
                    DebugGame.Log("获取到房间初始化列表数据为空：" + key, DebugColor.Null);
                }
            }
        }

        //只有主机才来创建这个机器人列表
        if (PhotonNetwork.isMasterClient)
        {
            if (MyGameManager.Instance != null)
            {
                if (LaunchManager.instance.RobotIDs.Count > 0) //在所有情况下都以列表内存储的机器人ID创建机器人
                {
                    MyGameManager.Instance.BeginCreate();
                }
                else if (LaunchManager.instance.onReconnect && ignoreCheck == false)//只有在重连时的情况下，会进行一个csd检查，来防止数据延迟过长导致机器人丢失
                {
                    StartCoroutine(DelayCheckRobotNumber());
                }
            }
            else
            {
                DebugGame.LogError("MyGameManager.Instance == null");
            }
            
        }
    }

    //只有重连情况下才会检查的延迟机器人
    IEnumerator DelayCheckRobotNumber()
    {
        yield return new WaitForSeconds(3.0f);

        LaunchManager.instance.RobotIDs.Clear();
        ExitGames.Client.Photon.Hashtable hTable = PhotonNetwork.room.CustomProperties;
        foreach (System.Collections.DictionaryEntry item in hTable)
        {
            //这里跟上面一样，只是多一个机器人重复性判断
            int key = 0;
            if (int.TryParse(item.Key.ToString(), out key))
            {
                if (item.Value != null)
                {
                    string v = item.Value.ToString();
                    DebugGame.Log("重连检查列表数据：\n" + v, DebugColor.Custom_SkyBlue);
                    JsonValue js = JsonUtility.ToObjectFromJS(v);
                    PlayerPrivateData d = new PlayerPrivateData(js);
                    if (d.isRobot)
                    {
                        if (!allPlayer_Dic.ContainsKey(d.PlayerID) || allPlayer_Dic[d.PlayerID].playerCtrl == null)
                        {
                            LaunchManager.instance.RobotIDs.Add(d.PlayerID);
                            DebugGame.Log("重连决定添加机器人：\n" + v, DebugColor.Yellow);
                        }
                    }
                }
                else
                {
                    DebugGame.Log("获取到房间初始化列表数据为空：" + key, DebugColor.Null);
                }
            }
        }
        if (LaunchManager.instance.RobotIDs.Count > 0) //在所有情况下都以列表内存储的机器人ID创建机器人
        {
            MyGameManager.Instance.BeginCreate();
        }
    }

    void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable propertiesThatChanged)
    {
    }

    /// <summary>
    /// Only logs the three score slots; scoreArray needs at least three entries or the indexing
    /// throws.
    /// </summary>
    void OnScoreChanged(int id,int[] scoreArray)
    {

        DebugGame.Log("玩家ID: 分数:" + scoreArray[0]+"|"+scoreArray[1] + "|" + scoreArray[2] + "|", DebugColor.Null);
    }

    /// <summary>
    /// Draws the ranking in descending score order from getSortedPlayPrivateDataList, or hands over
    /// to RefreshShowDataFor10001 when the battle type is 9. The local player's panel is updated at
    /// whatever rank they hold, while the shared rows show only the first nine. Score slot 0 feeds
    /// skillNum, slot 1 feeds beSkillNum and slot 2 feeds assistNum; the arrays OnDeath sends,
    /// {0,1,0} for the dead player and {0,0,1} for assisters, match slots 1 and 2.
    /// </summary>
    public void RefreshShowData()//刷新玩家排序
    {
        //练习场不显示排名
        if (BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType() == 9)
        {
            RefreshShowDataFor10001();
            return;
        }

        List<PlayerPrivateData> sortList = getSortedPlayPrivateDataList();
        if (sortList.Count > 0)
        {
            if (firstPC == null || firstPC.PlayerID != sortList[0].PlayerID)//只有改变时才会执行
            {
                firstPC = sortList[0].playerCtrl;//重新向血条组件里绑定第一个玩家
                HpUIRoot.Instance.SetFirstPlayer(firstPC);
            }
        }
        // Stays -1 while the local user has no roster entry, so no row is highlighted unless some
        // TeamID is also -1.
        int localTeamID = -1;
        if (allPlayer_Dic.ContainsKey(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id))
        {
            localTeamID = allPlayer_Dic[BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id].TeamID;
        }

        for (int i = 0; i < sortList.Count; i++)
        {
            int rank = i + 1;

            PlayerPrivateData data = sortList[i];

            //设置自己的数据
            if (data.PlayerID == BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id)
            {
                CommonFunction.SetText(MyGameManager.Instance.rankItemSelf.playerRankTxt, rank.ToString());
                CommonFunction.SetObjActive(MyGameManager.Instance.rankItemSelf.rankFirstImage, rank == 1);
                CommonFunction.SetObjActive(MyGameManager.Instance.rankItemSelf.playerRankTxt.gameObject, rank != 1);
                CommonFunction.SetText(MyGameManager.Instance.rankItemSelf.playerNameTxt, data.NickName);
                CommonFunction.SetText(MyGameManager.Instance.rankItemSelf.playerExpTxt, data.PlayerScore.ToString());

                CommonFunction.SetText(MyGameManager.Instance.skillNum, data.ScoreArray[0].ToString());
                CommonFunction.SetText(MyGameManager.Instance.beSkillNum, data.ScoreArray[1].ToString());
                CommonFunction.SetText(MyGameManager.Instance.assistNum, data.ScoreArray[2].ToString());
            }

            // Placed after the local-player block so a player ranked 12th still sees their own
            // rank and counts; rankItemList needs nine entries once nine or more players are
            // listed.
            if (i >= 9)//最多显示9个玩家
                continue;

            WndPlayerRankMono item = MyGameManager.Instance.rankItemList[i];

            CommonFunction.SetText(item.playerNameTxt, data.NickName);
            CommonFunction.SetText(item.playerExpTxt, data.PlayerScore.ToString());

            if (localTeamID == data.TeamID)
            {
                item.playerRankTxt.color = BaseMgrSingleton<MgrTeam>.Instance.HexToColor("5EEE3CFF");
                item.playerNameTxt.color = BaseMgrSingleton<MgrTeam>.Instance.HexToColor("5EEE3CFF");
                item.playerExpTxt.color = BaseMgrSingleton<MgrTeam>.Instance.HexToColor("5EEE3CFF");
            }
            else
            {
                item.playerRankTxt.color = Color.white;
                item.playerNameTxt.color = Color.white;
                item.playerExpTxt.color = Color.white;
            }

            CommonFunction.SetObjActive(item.gameObject, true);
            // Activated inside the loop, so the self panel appears only when at least one player
            // is ranked.
            CommonFunction.SetObjActive(MyGameManager.Instance.rankItemSelf.gameObject, true);
        }

        
    }

    /// <summary>
    /// Practice-mode ranking: takes the live sorted list, then appends, in allInitPlayer_Dic order,
    /// any initial player not yet registered, so everyone expected still gets a row. Rows show
    /// Level instead of score, and only the local player is highlighted; the self panel is
    /// activated even when the list is empty.
    /// </summary>
    void RefreshShowDataFor10001()
    {
        List<PlayerPrivateData> sortList = getSortedPlayPrivateDataList();

        //新增的逻辑 判断是不是全部的玩家都在
        Dictionary<int, PlayerPrivateData> copyDic = new Dictionary<int,PlayerPrivateData>();
        foreach (var item in sortList)
        {
            if (!copyDic.ContainsKey(item.PlayerID))
            {
                copyDic.Add(item.PlayerID, item);
            }
        }

        //如果指定玩家不满数量，循环玩家数据，找到没在队伍中出现的，添加
        if (copyDic.Count < allInitPlayer_Dic.Count)
        {
            foreach (var item in allInitPlayer_Dic)
            {
                if (!copyDic.ContainsKey(item.Key))
                {
                    copyDic.Add(item.Key, item.Value);
                    sortList.Add(item.Value);
                }
            }
        }



        for (int i = 0; i < sortList.Count; i++)
        {
            int rank = i + 1;

            PlayerPrivateData data = sortList[i];

            //设置自己的数据
            if (data.PlayerID == BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id)
            {                
                CommonFunction.SetText(MyGameManager.Instance.rankItemSelf.playerRankTxt, rank.ToString());
                CommonFunction.SetObjActive(MyGameManager.Instance.rankItemSelf.rankFirstImage, rank == 1);
                CommonFunction.SetObjActive(MyGameManager.Instance.rankItemSelf.playerRankTxt.gameObject, rank != 1);
                CommonFunction.SetText(MyGameManager.Instance.rankItemSelf.playerNameTxt, data.NickName);
                CommonFunction.SetText(MyGameManager.Instance.rankItemSelf.playerExpTxt, data.PlayerScore.ToString());

                CommonFunction.SetText(MyGameManager.Instance.skillNum, data.ScoreArray[0].ToString());
                CommonFunction.SetText(MyGameManager.Instance.beSkillNum, data.ScoreArray[1].ToString());
                CommonFunction.SetText(MyGameManager.Instance.assistNum, data.ScoreArray[2].ToString());
            }

            if (i >= 9)//最多显示9个玩家
                continue;

            WndPlayerRankMono item = MyGameManager.Instance.rankItemList[i];

            CommonFunction.SetText(item.playerNameTxt, data.NickName);
            CommonFunction.SetText(item.playerExpTxt, data.Level.ToString());
            
            if (data.PlayerID == BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id)
            {
                item.playerRankTxt.color = BaseMgrSingleton<MgrTeam>.Instance.HexToColor("5EEE3CFF");
                item.playerNameTxt.color = BaseMgrSingleton<MgrTeam>.Instance.HexToColor("5EEE3CFF");
                item.playerExpTxt.color = BaseMgrSingleton<MgrTeam>.Instance.HexToColor("5EEE3CFF");
            }
            else
            {
                item.playerRankTxt.color = Color.white;
                item.playerNameTxt.color = Color.white;
                item.playerExpTxt.color = Color.white;
            }

            CommonFunction.SetObjActive(item.gameObject, true);
        }

        CommonFunction.SetObjActive(MyGameManager.Instance.rankItemSelf.gameObject, true);
    }

    /// <summary>
    /// Registers a controller's data or replaces an existing entry under the same PlayerID; the
    /// replacement looks up the old object in _list by reference, so it relies on every dictionary
    /// value also being in _list. After the maps are updated, MyGameManager is notified, the
    /// ranking is redrawn and RefreshPPDataSkillID rewrites hero and skill data for every
    /// registered player, not only the new one.
    /// </summary>
    public void AddPlayer(PlayerCtrl pc, bool needRefreshRoomData = false)//add时也要刷新
    {
        DebugGame.Log("添加玩家"+pc.ppData.NickName, DebugColor.Null);
        if (!allPlayer_Dic.ContainsKey(pc.PlayerID))
        {
            allPlayer_Dic.Add(pc.PlayerID, pc.ppData);
            _list.Add(pc.ppData);
        }
        else
        {
            _list[_list.IndexOf(allPlayer_Dic[pc.PlayerID])] = pc.ppData;
            allPlayer_Dic[pc.PlayerID] = pc.ppData;
        }


        if (!OneTeamPlayer_Dic.ContainsKey(pc.SideID))
        {
            OneTeamPlayer_Dic.Add(pc.SideID, new List<PlayerCtrl>());
            OneTeamPlayer_Dic[pc.SideID].Add(pc);
        }
        else if (!OneTeamPlayer_Dic[pc.SideID].Contains(pc))
        {
            OneTeamPlayer_Dic[pc.SideID].Add(pc);
        }

        MyGameManager.Instance.OnAddPlayer(pc);
        RefreshShowData();

        //将初始化记录的字符串与实际的英雄阵容绑定上
        RefreshPPDataSkillID();
    }

    /// <summary>
    /// Leaves every map untouched and only redraws the ranking.
    /// </summary>
    public void RemovePlayer(int v_id)
    {
        RefreshShowData();
    }

    /// <summary>
    /// Sends the dead player's owner a {0,1,0} score change, then gives {0,0,1} to each damager in
    /// the roster other than the killer, in descending damage order. Assisters without an owner are
    /// scored through the master client. For example DamageList {5:120, 8:300, 9:50} with killer 8
    /// sorts to [8,5,9] and credits assists to 5 and 9.
    /// </summary>
    public void OnDeath(int deadID)
    {
        //死亡者添加死亡数值
        PhotonPlayer pp = GetPlayerCtrl(deadID).photonView.owner;
        if (pp != null)
        {
            LaunchManager.instance.photonView.RPC("RPC_AddScoreToPlayer", pp,
                new int[] { 0, 1, 0 }, false, deadID);
        }
        else
        {
            DebugGame.LogError("添加分数时无法获取到对应玩家，请检查deadID=" + deadID);
        }

        //协助者添加协助数值
        List<int> damageSortList = getSortedDamegeList(allPlayer_Dic[deadID].DamageList);
        int lastHitId = allPlayer_Dic[deadID].wasKilledby_ID;

        //练习场，因为已经把lastHitId方向处理了，所以这里需要提前判断
        if (lastHitId == 0 && BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType() == 9)
        {
            lastHitId = allPlayer_Dic[deadID].lastHitPlayerID;
        }
        for (int i = 0; i < damageSortList.Count; i++)
        {
            if (allPlayer_Dic.ContainsKey(damageSortList[i]) && damageSortList[i] != lastHitId)
            {
                PlayerCtrl pc = GetPlayerCtrl(damageSortList[i]);
                if (pc == null)
                {
                    DebugGame.LogError("添加分数时无法获取到对应玩家，请检查AssistID=" + damageSortList[i]);
                    continue;
                }
                PhotonPlayer pp2 = pc.photonView.owner;
                if (pp2 != null)
                {
                    LaunchManager.instance.photonView.RPC("RPC_AddScoreToPlayer", pp2,
                        new int[] { 0, 0, 1 }, pc.isRobot, damageSortList[i]);
                }
                else
                {
                    LaunchManager.instance.photonView.RPC("RPC_AddScoreToPlayer", PhotonTargets.MasterClient,
                        new int[] { 0, 0, 1 }, pc.isRobot, damageSortList[i]);
                }
            }
        }

        onDeath = true;
    }
    /// <summary>
    /// Same scoring as OnDeath but with the robot flag set on the death RPC, a master-client
    /// fallback when the dead robot has no owner, no practice-mode killer fallback, and no change
    /// to the death flag.
    /// </summary>
    public void OnRobotDeath(int deadID)
    {
        PlayerCtrl pc2 = GetPlayerCtrl(deadID);
        if (pc2 != null)
        {
            PhotonPlayer pp = pc2.photonView.owner;
            if (pp != null)
            {
                LaunchManager.instance.photonView.RPC("RPC_AddScoreToPlayer", pp,
                    new int[] { 0, 1, 0 }, true,deadID);
            }
            else
            {
                LaunchManager.instance.photonView.RPC("RPC_AddScoreToPlayer", PhotonTargets.MasterClient,
                    new int[] { 0, 1, 0 }, true, deadID);
            }
        }
        else
        {
            DebugGame.LogError("添加分数时无法获取到对应玩家，请检查deadID=" + deadID);
        }
      
        //协助者添加协助数值
        List<int> damageSortList = getSortedDamegeList(allPlayer_Dic[deadID].DamageList);
        int lastHitId = allPlayer_Dic[deadID].wasKilledby_ID;
        for (int i = 0; i < damageSortList.Count; i++)
        {
            if (allPlayer_Dic.ContainsKey(damageSortList[i]) && damageSortList[i] != lastHitId)
            {
                PlayerCtrl pc = GetPlayerCtrl(damageSortList[i]);
                if (pc == null)
                {
                    DebugGame.LogError("添加分数时无法获取到对应玩家，请检查AssistID=" + damageSortList[i]);
                    continue;
                }
                PhotonPlayer pp2 = pc.photonView.owner;
                if (pp2 != null)
                {
                    LaunchManager.instance.photonView.RPC("RPC_AddScoreToPlayer", pp2,
                        new int[] { 0, 0, 1 }, pc.isRobot, damageSortList[i]);
                }
                else
                {
                    LaunchManager.instance.photonView.RPC("RPC_AddScoreToPlayer", PhotonTargets.MasterClient,
                        new int[] { 0, 0, 1 }, pc.isRobot, damageSortList[i]);
                }
            }
        }


    }

    /// <summary>
    /// Clears the flags OnDeath sets, so the next death starts from a clean state.
    /// </summary>
    public void OnReborn()
    {
        onDeath = false;
        showDeathMsg = false;
    }



    /// <summary>
    /// Insertion sort of player IDs by damage, highest first: each key goes before the first entry
    /// with strictly less damage, so ties keep enumeration order. {3:50, 7:80, 2:50} becomes [3],
    /// then [7,3], then [7,3,2]; an empty dictionary gives an empty list.
    /// </summary>
    public List<int> getSortedDamegeList(Dictionary<int, int> damagelist)//从大到小
    {
        List<int> sort_list = new List<int>();
        int rawValue = 0;
        int compareValue = 0;
        int index = 0;
        foreach (int item in damagelist.Keys)
        {
            rawValue = damagelist[item];//当前的要插入的伤害数
            index = 0;//从头开始比较

            for (int i = 0; i < sort_list.Count; i++)
            {
                compareValue = damagelist[sort_list[i]];//已经存在的数据的伤害数

                if (rawValue > compareValue)
                {
                    break;
                }

                index++;//index++代表插入index的后面
            }
            sort_list.Insert(index, item);
        }
        return sort_list;
    }

    /// <summary>
    /// Insertion sort of allPlayer_Dic values where _judge(a, b) returning true puts a before b; a
    /// value for which _judge never returns true goes to the end, after any equal entries already
    /// placed. Cost grows with the square of the player count.
    /// </summary>
    public List<PlayerPrivateData> getSortedList(Func<PlayerPrivateData, PlayerPrivateData, bool> _judge)
    {
        List<PlayerPrivateData> args_list = new List<PlayerPrivateData>();
        //插入排序算法，可以自动的排除掉null项
        PlayerPrivateData rawValue = null;
        PlayerPrivateData compareValue = null;
        int index = 0;
        foreach (int key in allPlayer_Dic.Keys)
        {
            rawValue = allPlayer_Dic[key];//当前的要插入的数据

            if (rawValue == null) continue;//跳过无效值

            index = 0;//从头开始比较

            for (int i = 0; i < args_list.Count; i++)
            {
                compareValue = args_list[i];//已经存在的数据

                if (compareValue == null) continue;//跳过无效值

                if (_judge(rawValue, compareValue))
                {
                    break;
                }

                index++;//index++代表插入index的后面
            }
            args_list.Insert(index, rawValue);
        }
        return args_list;    
    }

    /// <summary>
    /// Descending order by score: when both entries have a controller its live PlayerScore is
    /// compared, otherwise the score stored on the data record is used, so a player without a
    /// controller is ranked by that stored value.
    /// </summary>
    public List<PlayerPrivateData> getSortedPlayPrivateDataList()
    {
        List<PlayerPrivateData> targetList = new List<PlayerPrivateData>();//项里面包含了双方的ID
        targetList = getSortedList((PlayerPrivateData _preInfo, PlayerPrivateData _judgeInfo) =>
         {
             if(_preInfo.playerCtrl != null && _judgeInfo.playerCtrl != null)
             {
                 if (_preInfo.playerCtrl.PlayerScore > _judgeInfo.playerCtrl.PlayerScore)
                 {
                     return true;
                 }
                 else
                 {
                     return false;
                 }
             }
             else
             {
                 if (_preInfo.PlayerScore > _judgeInfo.PlayerScore)
                 {
                     return true;
                 }
                 else
                 {
                     return false;
                 }
             }
         });

        return targetList;
    }


    /// <summary>
    /// Rejects IDs of 0 or below, whereas GetPlayerCtrl rejects only negative IDs and still looks
    /// up 0.
    /// </summary>
    public Transform GetPlayerTransform(int playerID)
    {
        Transform result = null;
        if (playerID <= 0)
        {
            return null;
        }
        if (allPlayer_Dic.ContainsKey(playerID) && allPlayer_Dic[playerID].playerCtrl != null)
        {
            result = allPlayer_Dic[playerID].playerCtrl.transform;
        }

        return result;

    }

    public PlayerCtrl GetPlayerCtrl(int playerID)
    {
        PlayerCtrl result = null;
        if (playerID < 0)
        {
            return null;
        }
        if (allPlayer_Dic.ContainsKey(playerID) && allPlayer_Dic[playerID].playerCtrl != null)
        {
            result = allPlayer_Dic[playerID].playerCtrl;
        }

        return result;

    }

    /// <summary>
    /// Team -1 scans the whole roster by each controller's SideID, so every registered entry needs
    /// a controller there. Any other known team returns the stored list itself, so changes a caller
    /// makes to it change OneTeamPlayer_Dic; an unknown team logs an error and returns an empty
    /// list.
    /// </summary>
    public List<PlayerCtrl> GetTeamPlayerCtrl(int teamId)
    {
        List<PlayerCtrl> list = new List<PlayerCtrl>();

        //添加特判
        if (teamId == -1)
        {
            foreach (var __pp in allPlayer_Dic)
            {
                if (__pp.Value.playerCtrl.SideID == teamId)
                {
                    list.Add(__pp.Value.playerCtrl);
                }
            }
        }
        else if (OneTeamPlayer_Dic.ContainsKey(teamId))
        {
            list = OneTeamPlayer_Dic[teamId];
        }
        else
        {
            DebugGame.LogError("不该出现，检查初始化！");
        }

        return list;
    }

    //初始化编号转化为真的英雄ID和技能
    public void RefreshPPDataSkillID()
    {
        var m_dic = LaunchManager.instance.masterSkillAndHeroID_Dic;
        foreach (int item in allPlayer_Dic.Keys)
        {
            if (m_dic.ContainsKey(item))
            {
                string[] strArr = m_dic[item].Split('@');
                allPlayer_Dic[item].HeroID = int.Parse(strArr[0]);//赋值英雄ID
                for (int i = 1; i < strArr.Length; i++)
                {
                    int skillid = int.Parse(strArr[i]);
                    if (!allPlayer_Dic[item].SkillIDList.Contains(skillid))
                    {
                        allPlayer_Dic[item].SkillIDList.Add(skillid);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the live list itself, not a copy, in registration order; callers see later additions
    /// and replacements.
    /// </summary>
    public List<PlayerPrivateData> GetAllPlayerData()
    {
        return _list;
    }

    /// <summary>
    /// Cache for TrulyPlayerCount; it is filled on the first read that finds a human player and is
    /// not recounted once nonzero, so humans registered later are not added.
    /// </summary>
    int RoomTrulyPlayerCount = 0;
    public int TrulyPlayerCount
    {
        get
        {
            //第一次计数
            if (RoomTrulyPlayerCount == 0)
            {
                foreach (int key in allPlayer_Dic.Keys)
                {
                    if (!allPlayer_Dic[key].isRobot)
                    {
                        RoomTrulyPlayerCount++;
                    }
                }
            }
            return RoomTrulyPlayerCount;
        }
    }

    /// <summary>
    /// Subtracts one per non-empty '|' segment of the room's disconnect string from the human
    /// count, and clamps results of 0 or below to 1 after logging. With four humans and "5|9|" the
    /// segments are "5", "9" and "", giving 4 - 2 = 2.
    /// </summary>
    public int TrulyPlayerOnLineCount
    {
        get
        {
            int result = TrulyPlayerCount;
            string[] tempStr = PhotonNetwork.room.GetRoomDisconnectArrayStr().Split('|');
            for (int i = 0; i < tempStr.Length; i++)
            {
                if (tempStr[i] != string.Empty)
                    result--;
            }
            if (result <= 0)
            {
                Debug.LogError("在线玩家计数错误，请检查！！array = " + PhotonNetwork.room.GetRoomDisconnectArrayStr());
                result = 1;
            }
            return result;
        }
    }

    /// <summary>
    /// 战报数据备份，写入房间的CP！
    /// </summary>
    public void BackupAllPlayerDataInRoom()
    {
        if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo.IsOpenGuid == 1)
        {
            return;
        }
        StartCoroutine(IE_BackupPlayerData());
    }

    IEnumerator IE_BackupPlayerData()
    {
        for (int i = 0; i < _list.Count; i++)
        {
            string msg = JsonUtility.ToStringForJS(_list[i].ToJson());
            
            PhotonNetwork.room.SetJson(_list[i].PlayerID,msg);
            // Spaces writes 0.2 seconds apart, so ten records finish 1.8 seconds after the first;
            // Count is re-read each pass, so records added meanwhile are also written.
            yield return new WaitForSeconds(0.2f);
        }
    }



    /// <summary>
    /// 根据技能解析出本次释放技能对应的目标们
    /// </summary>
    public List<PlayerPrivateData> GetPlayersBySkillTarget(int teamId, int selfId, SkillTarget targetType)
    {
        // Self uses the dictionary lookup; the team cases scan _list by TeamID, with Teammate
        // leaving out selfId and SeldAndTeammate keeping it, and Enemy takes every other TeamID.
        // Any other target type returns an empty list.
        List<PlayerPrivateData> _result = new List<PlayerPrivateData>();
        int roomCount = _list.Count;
        if (targetType == SkillTarget.Self)
        {
            if (allPlayer_Dic.ContainsKey(selfId))
            {
                _result.Add(allPlayer_Dic[selfId]);
            }
        }
        else if (targetType == SkillTarget.Teammate)
        {
            for (int i = 0; i < roomCount; i++)
            {
                PlayerPrivateData ppdata = _list[i];
                if (ppdata != null && ppdata.TeamID == teamId && ppdata.PlayerID != selfId)
                {
                    _result.Add(ppdata);
                }
            }
        }
        else if (targetType == SkillTarget.SeldAndTeammate)
        {
            for (int i = 0; i < roomCount; i++)
            {
                PlayerPrivateData ppdata = _list[i];
                if (ppdata != null && ppdata.TeamID == teamId)
                {
                    _result.Add(ppdata);
                }
            }
        }
        else if (targetType == SkillTarget.Enemy)
        {
            for (int i = 0; i < roomCount; i++)
            {
                PlayerPrivateData ppdata = _list[i];
                if (ppdata != null && ppdata.TeamID != teamId)
                {
                    _result.Add(ppdata);
                }
            }
        }
        return _result;
    }

    /// <summary>
    /// Checks the live roster first and consults allInitPlayer_Dic only when useInitDic is true;
    /// null means the ID is in neither.
    /// </summary>
    public PlayerPrivateData GetPlayerDataByPlayerId(int playerId,bool useInitDic = false)
    {
        foreach (var key in allPlayer_Dic.Keys)
        {
            if (key == playerId)
            {
                return allPlayer_Dic[key];
            }
        }
        //如果没找到，从初始化字典查找
        if (useInitDic)
        {
            foreach (var key in allInitPlayer_Dic.Keys)
            {
                if (key == playerId)
                {
                    DebugGame.Log("常用字典未查到数据，返回初始化的房间数据", DebugColor.Null);
                    return allInitPlayer_Dic[key];
                }
            }
        }
        return null;
    }
    

    /// <summary>
    /// Picks, among the local player's living teammates within 10 units, excluding the local
    /// player, the one with the lowest positive Health; the strict comparison keeps the earlier one
    /// in _list on ties, and 0 means none qualified. PlayerCtrl.LocalPlayerInstance must be set.
    /// </summary>
    public int GetLowBloodPlayerID()
    {
        int _tagetPlayerID = 0;
        int nearbyLowBlood = 9999999;
        for (int i = 0, len = _list.Count; i < len; i++)
        {
            if (_list[i] != null)
            {
                PlayerCtrl _pc = _list[i].playerCtrl;
                if (_pc != null && _pc.SideID == PlayerCtrl.LocalPlayerInstance.SideID && !_pc.HasDead && _pc.PlayerID != PlayerCtrl.LocalPlayerInstance.PlayerID)
                {
                    float distance = Vector3.Distance(_pc.transform.position, PlayerCtrl.LocalPlayerInstance.transform.position);
                    if (distance <= 10f)
                    {
                        if (nearbyLowBlood > _pc.Health)
                        {
                            if (_pc.Health > 0)
                            {
                                nearbyLowBlood = _pc.Health;
                                _tagetPlayerID = _pc.PlayerID;
                            }
                        }
                    }
                }
            }
        }
        return _tagetPlayerID;
    }

    public Transform GetNearOtherTeamPlayerTrans(PlayerCtrl self)
    {
        Transform tempTran = null;
        // Compared with squared distances, so the search reaches 100 units; on equal distance the
        // earlier player in _list is kept, and null is returned when no living enemy is that
        // close.
        float nearDis = 10000.0f;
        for (int i = 0, len = _list.Count; i < len; i++)
        {
            if (_list[i] != null)
            {
                PlayerCtrl _pc = _list[i].playerCtrl;
                if (_pc != null && !_pc.HasDead && _pc.SideID != self.SideID)
                {
                    float crtSqrDis = Vector3.SqrMagnitude(_pc.transform.position - self.transform.position);
                    if (crtSqrDis < nearDis)
                    {
                        tempTran = _pc.transform;
                        nearDis = crtSqrDis;
                    }
                }
            }
        }
        return tempTran;
    }

    /// <summary>
    /// Looks up only the live roster, so the ID must be registered; returns the owning
    /// PhotonPlayer, or null after logging when the entry has no controller or view.
    /// </summary>
    public PhotonPlayer GetPhotonPlayerByPlayerID(int playerid)
    {
        PlayerPrivateData ppData = GetPlayerDataByPlayerId(playerid);
        if (ppData.playerCtrl != null && ppData.playerCtrl.photonView != null)
        {
            return ppData.playerCtrl.photonView.owner;
        }
        else
        {
            if (ppData.playerCtrl == null)
            {
               DebugGame.Log("GetPhotonPlayerByPlayerID   ppdata.playerCtrl == null",DebugColor.Custom_PurplePlus);
            }
            else if (ppData.playerCtrl.photonView == null)
            {
                DebugGame.Log("GetPhotonPlayerByPlayerID   ppdata.playerCtrl.photonView == null",DebugColor.Custom_PurplePlus);
            }
        }
        return null;
    }

    /// <summary>
    /// Counts robots over _list; every entry must be non-null.
    /// </summary>
    public int GetRobotCount()
    {
        int robotCount = 0;
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i].isRobot)
            {
                robotCount++;
            }
        }
        return robotCount;
    }
}

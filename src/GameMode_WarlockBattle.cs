/*
 * Runs a collapse battle in which map areas sink in a fixed order. Photon room properties share
 * the countdown, the plan choice, the current area index and the death record. Init registers
 * notification handlers and calls GameStart, which parses the room's plan and starts a one-second
 * countdown timer. On the master client, the countdown ends with an RPC that calls CountDownOver.
 * That starts a ten-minute game timer whose ticks run DropLand, and the master then sends a
 * DropArea RPC each time the drop clock reaches its limit. PlayerDie records deaths; GameOver runs
 * at most once and computes the local rank after a delay.
 */
using ExitGames.Client.Photon;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using IO.Operations;

public class GameMode_WarlockBattle : GameModeBasic
{
    /// <summary>
    /// 坍塌方案
    /// </summary>
    public static readonly string[] planList = {
        "1,2,3,4,5,6,7,8,9,10,11",
        "1,2,3,4,5,6,7,10,9,8,11",
        "7,6,5,4,3,2,1,10,9,8,11",
        "7,6,5,4,3,2,1,8,9,10,11"
    };
    /// <summary>
    /// Y position an area is moved to when it has already dropped before this client caught up.
    /// </summary>
    public static readonly int MinHeight = -5;
    /// <summary>
    /// Area ids from the chosen plan, in the order they drop.
    /// </summary>
    int[] _plans;
    /// <summary>
    /// Number of one-second DropLand ticks between drops.
    /// </summary>
    int _dropTime = 12;
    /// <summary>
    /// Ticks since the last drop; DropArea and GameStart reset it to 0.
    /// </summary>
    int _dropClockTime;
    /// <summary>
    /// Next plan index the master will drop.
    /// </summary>
    int _planIndex;
    int _localIndex;

    WarLockScene _warlockScene;
    TimerSystem.Timer _countDownTimer;
    private int CountDownSecond;

    /// <summary>
    /// Maps player id to death order (0 for the first death); it is replaced by the room's copy
    /// whenever read.
    /// </summary>
    Dictionary<int, int> _deadIdList;
    List<int> _disConnectList;

    public GameMode_WarlockBattle()
        : base()
    {
    }

    public override void Init()
    {
        base.Init();
        _disConnectList = new List<int>();
        _deadIdList = new Dictionary<int, int>();
        // CheckMaster, ShowWarning and CountDownOver take no payload; PlayerDie, DropArea and
        // GetDisConnectList take an int.
        _notify.add((ushort)ModeMsg.CheckMaster, CheckPlanIndexByMaster);
        _notify.add<int>((ushort)ModeMsg.PlayerDie, PlayerDie);
        _notify.add<int>((ushort)ModeMsg.DropArea, DropArea);
        _notify.add((ushort)ModeMsg.ShowWarning,ShowWarning);
        _notify.add((ushort)ModeMsg.CountDownOver, CountDownOver);
        _notify.add<int>((ushort)ModeMsg.GetDisConnectList, GetDisconnectList);
        // WarLockScene must sit on the same GameObject as GameModeManager.
        _warlockScene = GameModeManager.Instance.GetComponent<WarLockScene>();
        MyGameManager.Instance.PanelRank.SetActive(false);
        MyGameManager.Instance.TowerCountPanel.SetActive(false);
        MyGameManager.Instance.AlivePanel.SetActive(true);

        GameStart(null);
    }
    protected override void GameStart(object[] data)
    {
        // Reading the countdown from the room lets a late joiner continue from the remaining
        // seconds.
        CountDownSecond = PhotonNetwork.room.GetStartCountDown();
        // The room's lava plan value indexes planList; for example, plan 1 gives the 11 ids
        // 1,2,3,4,5,6,7,10,9,8,11.
        string[] planArr = planList[PhotonNetwork.room.GetRoomLavaPlan()].Split(',');
        _plans = new int[planArr.Length];
        for (int i = 0; i < planArr.Length; i++)
        {
            _plans[i] = int.Parse(planArr[i]);
        }
        StartCountDown();

        // Plan entries before the room's current area index have already dropped. They are moved
        // straight to MinHeight with no warning; for example, index 3 sinks the areas for
        // _plans[0], [1] and [2].
        int startIndex = PhotonNetwork.room.GetCurAreaIndex();
        for (int i = 0; i < startIndex; i++)
        {
            int id = _plans[i];
            for (int j = 0; j < _warlockScene.DropAreaList.Count; j++)
            {
                if (id == _warlockScene.DropAreaList[j].AreaId)
                {
                    Transform tf = _warlockScene.DropAreaList[j].AreaObj.transform;
                    tf.position = new Vector3(tf.position.x, MinHeight, tf.position.z);
                    _dropClockTime = 0;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 同步断线玩家
    /// </summary>
    /// <param name="id"></param>
    void GetDisconnectList(int id)
    {
        // Duplicate ids are ignored, but every report reruns KillDisConnect.
        if (!_disConnectList.Contains(id))
            _disConnectList.Add(id);

        KillDisConnect();
    }
    /// <summary>
    /// 杀死断线玩家
    /// </summary>
    void KillDisConnect()
    {
        // Only the master applies damage. Ids without player data or already dead are skipped, and
        // the others take damage equal to their maxHealth.
        if (PhotonNetwork.isMasterClient)
        {
            int count = _disConnectList.Count;
            for (int i = 0; i < count; i++)
            {
                int disID = _disConnectList[i];
                PlayerPrivateData ppd = RoomDataManager.instance.GetPlayerDataByPlayerId(disID);
                if (ppd == null)
                    continue;
                if (!ppd.playerCtrl.HasDead)
                    ppd.playerCtrl.OnDamage(ppd.playerCtrl.maxHealth, 0, new List<SkillEffect>(), 0);
            }
        }
    }

    /// <summary>
    /// 开始倒计时
    /// </summary>
    void StartCountDown()
    {
        // If the countdown is already over on entry, UI input through the raycaster is turned back
        // on.
        if (CountDownSecond <= 0 && PlayerButtonEventReg.instance != null)
            PlayerButtonEventReg.instance.GetComponent<GraphicRaycaster>().enabled = true;
        MyGameManager.Instance.countDownText.text = string.Empty;
        MyGameManager.Instance.countDownText.gameObject.SetActive(true);
        _countDownTimer = new TimerSystem.Timer();
        // A countdown of 10 gives an 11000 ms timer that ticks every 1000 ms.
        _countDownTimer.lifeTime = (CountDownSecond + 1) * 1000;
        _countDownTimer.interval = 1000;
        _countDownTimer.intervalCallback = ShowCounDownTxt;
        TimerSystem.Inst.AddTimer(_countDownTimer);
    }
    /// <summary>
    /// 显示倒计时文字
    /// </summary>
    void ShowCounDownTxt(int delta)
    {
        // While the mode is still in Init, each tick blocks UI input and broadcasts the state
        // again.
        if (_modeState == ModeState.Init && PlayerButtonEventReg.instance != null)
        {
            GraphicRaycaster graphigRaycaster = PlayerButtonEventReg.instance.GetComponent<GraphicRaycaster>();
            graphigRaycaster.enabled = false;
            _notify.broadcast((ushort)ModeMsg.SendModeState, _modeState);
        }
        // The master decrements and publishes the count; other clients take the room value, so all
        // show the master's number.
        if (PhotonNetwork.isMasterClient)
            PhotonNetwork.room.SetStartCountDown(CountDownSecond -= 1);
        else
            CountDownSecond = PhotonNetwork.room.GetStartCountDown();
        if (!MyGameManager.Instance.countDownText.gameObject.activeSelf)
            MyGameManager.Instance.countDownText.gameObject.SetActive(true);
        // Digits appear only in the last five seconds; before that the text stays empty.
        if (CountDownSecond <= 5)
            MyGameManager.Instance.countDownText.text = CountDownSecond.ToString();
        // Only the master fires RPC_CountDownOver, and only once the count hits 0 while still in
        // Init.
        if (PhotonNetwork.isMasterClient && CountDownSecond == 0 && _modeState == ModeState.Init)
            LaunchManager.instance.photonView.RPC("RPC_CountDownOver", PhotonTargets.All);
    }
    /// <summary>
    /// 倒计时结束
    /// </summary>
    void CountDownOver()
    {
        // Reached through the RPC or from CheckPlanIndexByMaster. It stops the countdown timer and
        // starts a 600000 ms game timer with 1000 ms ticks, which calls DropLand each tick and
        // GameOver on expiry.
        PlayerButtonEventReg.instance.GetComponent<GraphicRaycaster>().enabled = true;
        TimerSystem.Inst.Remove(_countDownTimer);
        _modeState = ModeState.Start;
        _gameTime.lifeTime = 600000;
        _gameTime.interval = 1000;
        _gameTime.intervalCallback = DropLand;
        _gameTime.callback = GameOver;
        TimerSystem.Inst.AddTimer(_gameTime);

        MyGameManager.Instance.countDownText.gameObject.SetActive(false);
        _notify.broadcast((ushort)ModeMsg.SendModeState, _modeState);
    }
    void ShowWarning()
    {
        PlayerButtonEventReg.instance.WarningPanel.SetActive(true);
        // WarningTime is in seconds and is rounded up to milliseconds, so 2.5 becomes 2500. The
        // panel hides when that timer fires.
        TimerSystem.Inst.AddTimer(Mathf.CeilToInt(PlayerButtonEventReg.instance.WarningTime * 1000)
            , () => { PlayerButtonEventReg.instance.WarningPanel.SetActive(false); });
    }
    /// <summary>
    /// 倒计时后，才开始掉落
    /// </summary>
    void DropLand(int delta)
    {
        // Every third tick shows one bubble near the local player. lastTime counts down from 12,
        // so at tick 9 the display reads 3 and the master broadcasts the warning.
        _dropClockTime++;
        if (_dropClockTime % 3 == 0)
            _warlockScene.ShowBubbleNear(PlayerCtrl.LocalPlayerInstance.transform, 1);
        int lastTime = _dropTime - _dropClockTime;
        MyGameManager.Instance.WarlockTimeText.text = "塌陷:" + lastTime;
        if (PhotonNetwork.isMasterClient)
        {
            LaunchManager.instance.photonView.RPC("RPC____UpdateTime", PhotonTargets.All, lastTime);
            if (_dropClockTime == _dropTime - 3)
            {
                LaunchManager.instance.photonView.RPC("RPC_ShowWarning", PhotonTargets.All);
            }
        }
        // From tick 12 on, the master stores the plan index in the room, sends the DropArea RPC to
        // all and advances. DropArea resets the clock only when it finds an area that has not
        // dropped yet.
        if (_dropClockTime >= _dropTime && _planIndex < _plans.Length && PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.room.SetCurAreaIndex(_planIndex);
            MyGameManager.Instance.photonView.RPC("DropArea", PhotonTargets.All, _planIndex);
            _planIndex++;
        }
    }
    /// <summary>
    /// 玩家死亡
    /// </summary>
    void PlayerDie(int playerId)
    {
        // Unknown player ids are ignored.
        PlayerPrivateData ppData = RoomDataManager.instance.GetPlayerDataByPlayerId(playerId);
        if (ppData == null)
            return;
        _deadIdList = PhotonNetwork.room.GetModeDeadCount();
        if (PhotonNetwork.isMasterClient)
        {
            // The value is the count before adding, so the first death gets 0 and the third gets
            // 2.
            if (!_deadIdList.ContainsKey(playerId))
            {
                //记录玩家死亡编号（不是排名）
                _deadIdList.Add(playerId, _deadIdList.Keys.Count);
            }
            PhotonNetwork.room.SetModeDeadCount(_deadIdList);
            MyGameManager.Instance.AliveCount.text = (9 - _deadIdList.Count).ToString();
        }
        else
        {
            // Non-master clients subtract one extra death from 9 on top of the room's count.
            MyGameManager.Instance.AliveCount.text = (9 - _deadIdList.Count - 1).ToString();
        }
        // When the local user dies, sounds pause, shot sound 5 plays and the game ends for this
        // client.
        if (ppData.PlayerID == BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id)
        {
            MgrMusic.Instance.SoundAllPause();
            MgrMusic.Instance.SoundPlayShot(5, 1);
            GameOver();
        }
    }

    /// <summary>
    /// 检查当前坍塌平台是否等于碰撞区块
    /// </summary>
    void CheckPlanIndexByMaster()
    {
        // Resyncs a client with the room. It refreshes deaths, kills disconnected players,
        // finishes the countdown if time is up but the mode is still in Init, and then replays the
        // areas already dropped.
        _deadIdList = PhotonNetwork.room.GetModeDeadCount();
        KillDisConnect();
        if(CountDownSecond <= 0 && _modeState == ModeState.Init)
        {
            CountDownOver();
        }
        int startIndex = PhotonNetwork.room.GetCurAreaIndex();
        for (int i = 0; i < startIndex; i++)
        {
            int id = _plans[i];
            for (int j = 0; j < _warlockScene.DropAreaList.Count; j++)
            {
                if (id == _warlockScene.DropAreaList[j].AreaId)
                {
                    // The most recent area is dropped again through the RPC and _planIndex is set
                    // to startIndex + 1. Earlier areas are snapped to MinHeight and their effects
                    // shown.
                    if (i == startIndex - 1)
                    {
                        //塌陷已经下沉到底部，按最后区块掉落处理
                        MyGameManager.Instance.photonView.RPC("DropArea", PhotonTargets.All, i);
                        _planIndex = startIndex + 1;
                    }
                    else
                    {
                        //塌陷还在下沉
                        Transform tf = _warlockScene.DropAreaList[j].AreaObj.transform;
                        tf.position = new Vector3(tf.position.x, MinHeight, tf.position.z);
                        SyncFx(j);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 掉落指定号码的区块
    /// </summary>
    /// <param name="index">方案下标</param>
    void DropArea(int index)
    {
        // Only the first scene area whose AreaId matches _plans[index] and has not dropped is
        // handled. It gets a warning of 6, its bubbles are added after 8000 ms, its Fx is shown
        // and the drop clock resets. An id that has already dropped changes nothing.
        int id = _plans[index];
        for (int i = 0; i < _warlockScene.DropAreaList.Count; i++)
        {
            if (id == _warlockScene.DropAreaList[i].AreaId && !_warlockScene.DropAreaList[i].HasDrop)
            {
                _warlockScene.DropAreaList[i].HasDrop = true;
                _warlockScene.DropAreaList[i].AreaObj.GetComponent<LavaCubeSystem>().FallWarnning(6);
                //以下是加载预警特效
                TimerSystem.Inst.AddTimer(8000, () => { _warlockScene.AddBubble(i); });
                if (_warlockScene.DropAreaList[i].Fx != null)
                    _warlockScene.DropAreaList[i].Fx.SetActive(true);
                _dropClockTime = 0;
                break;
            }
        }
    }

    /// <summary>
    /// 同步塌陷区块掉落
    /// </summary>
    /// <param name="index">区块列表下标</param>
    void SyncFx(int index)
    {
        // Index is a position in DropAreaList, not a plan index.
        _warlockScene.AddBubble(index);
        if (_warlockScene.DropAreaList[index].Fx != null)
            _warlockScene.DropAreaList[index].Fx.SetActive(true);
    }

    public override void OnUpdate()
    {
        // Eight or more recorded deaths during Start end the game.
        if (_modeState == ModeState.Start && _deadIdList.Count >= 8)
        {
            GameOver();
        }
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public override void GameOver()
    {
        // The End check keeps GameOver to one run, although PlayerDie, OnUpdate and the game timer
        // can all call it.
        if (_modeState != ModeState.End)
        {
            _modeState = ModeState.End;
            _notify.broadcast((ushort)ModeMsg.SendModeState, _modeState);
            LaunchManager.instance.SetGameOverDelegate();
            GameModeManager.Instance.GameMode.Notify.broadcast((ushort)ModeMsg.GameOver);
            TimerSystem.Inst.Remove(_gameTime);
            CalculateRank();
        }
    }

    /// <summary>
    /// 计算排名
    /// </summary>
    void CalculateRank()
    {
        // Whether the local player is dead is read now, and the rank is computed after 1000 ms
        // from a fresh room copy.
        bool meDead = PlayerCtrl.LocalPlayerInstance.HasDead;
        TimerSystem.Inst.AddTimer(1000, () =>
        {
            _deadIdList = PhotonNetwork.room.GetModeDeadCount();
            
            int rank = 9;
            if (_deadIdList.ContainsKey(PlayerCtrl.LocalPlayerInstance.PlayerID))
            {
                // Rank is 9 minus the death order, so the first death ranks 9 and the fifth ranks
                // 5. A player alive and not in the record ranks 1, and a dead player not in the
                // record keeps 9.
                rank = 9 - _deadIdList[PlayerCtrl.LocalPlayerInstance.PlayerID];
            }
            //玩家是胜利方
            else if (!meDead)
            {
                rank = 1;
            }
            PlayerCtrl.LocalPlayerInstance.ppData.Rank = rank;
            // The matching rank object at position rank - 1 is shown only when the rank is within
            // the list.
            if (rank > 0 && rank <= MyGameManager.Instance.Rank_ObjList.Count)
            {

                CommonFunction.SetObjActive(MyGameManager.Instance.Rank_ObjList[rank - 1], true);
            }
            BaseMgrSingleton<MgrTeam>.Instance.ReqSendResetRoomInfoToUser();
            MgrMusic.Instance.SoundPlayShot(6, 1);
            // After reset and the sound, the room is left 3000 ms later.
            TimerSystem.Inst.AddTimer(3000, MyGameManager.Instance.LeaveRoom);
        });
    }

    public override void Clear()
    {
        base.Clear();
        // Removes every timer in TimerSystem, not just this mode's.
        TimerSystem.Inst.RemoveAll();
    }
}

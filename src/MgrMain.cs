/*
 * Drives the game's per-frame upkeep from one MonoBehaviour. Start sets up the UI, input and
 * reference-data managers. Update ticks two optional windows and adds frame time to two counters.
 * Once a second it advances MgrLogin's serverTime, recomputes ServerNowTimeSpan and refreshes
 * red-dot and horn-message state; every 0.1 s it fires MgrTimeDelegate. It also runs coroutines
 * for other managers, and InitLogout resets both counters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MgrMain : MonoBehaviour
{
    public WndMono wndMono;
    public float Btn_Duration;
    public float Btn_Strength;

    public static MgrMain instance;
    bool isInit = false;
    public int Version = 0;

    private bool _startInvoke;
    /// <summary>
    /// 服务器当前时间
    /// </summary>
	[HideInInspector]
    public TimeSpan ServerNowTimeSpan;

    /// <summary>
    /// Keeps the first instance; a later one does not replace it.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
            instance = this;
    }

    private void Start()
    {
        // MgrInputController is given this object, and other managers (MgrModel among them) start
        // their coroutines through it.
        BaseMgrSingleton<MgrUi>.Instance.Init(wndMono);
        BaseMgrSingleton<MgrInputController>.Instance.Init(this);
        BaseMgrSingleton<MgrRefData>.Instance.Init();
        StartGameInvoke();
        isInit = true;
    }

    public void InitLogout()
    {
        _startInvoke = false;
        nowTimes = 0;
        _mgrTimeDeltime = 0;
    }

    /// <summary>
    /// Looks up Canvas/Ui_Main only when the inspector reference is gone, then hands the window
    /// root to MgrUi again.
    /// </summary>
    public void ReInit()
    {
        if (wndMono == null)
        {
            wndMono = GameObject.Find("Canvas/Ui_Main").GetComponent<WndMono>();
        }
        BaseMgrSingleton<MgrUi>.Instance.Init(wndMono);
    }

    float nowTimes;
    private float _mgrTimeDeltime = 0;
    void Update()
    {
        if (BaseWndSingleton<WndFps, WndFpsMono>.Instance != null)
        {
            BaseWndSingleton<WndFps, WndFpsMono>.Instance.update();
        }

        if (BaseWndSingleton<WndBattleEnd, WndBattleEndMono>.Instance != null)
        {
            BaseWndSingleton<WndBattleEnd, WndBattleEndMono>.Instance.update();
        }

        nowTimes += Time.deltaTime;
        _mgrTimeDeltime += Time.deltaTime;
        // InvokeRepeating is a plain method called here every frame, not through Unity's Invoke
        // scheduling.
        InvokeRepeating();
    }
    #region 游戏所有协程。

    public void StartCoroutineGame(IEnumerator loadTable)
    {
        StartCoroutine(loadTable);
    }

    /// <summary>
    /// StopCoroutine with an IEnumerator only stops the coroutine that was started with that same
    /// enumerator object.
    /// </summary>
    public void StopCoroutineGame(IEnumerator loadTable)
    {
        StopCoroutine(loadTable);
    }


    #endregion


    #region 游戏所有invoke 
    //启动invoke执行
    private void StartGameInvoke()
    {
        // _startInvoke is only set here and cleared in InitLogout.
        _startInvoke = true;
    }

    //禁止invoke执行
    private void CancelGameInvoke()
    {
        CancelInvoke("InvokeRepeating");
    }

    //game实现循环逻辑
    private void InvokeRepeating()
    {
        // The counter is reset to zero, so the leftover fraction is dropped and at most one second
        // is counted per frame, unlike the 0.1 s tick below.
        if (nowTimes >= 1)
        {
            nowTimes = 0;
            BaseMgrSingleton<MgrLogin>.Instance.serverTime++;
            // serverTime is treated as a count of seconds added to 1970-01-01 converted to local
            // time.
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            DateTime cNowTime = startTime.AddSeconds(BaseMgrSingleton<MgrLogin>.Instance.serverTime);
            int year = cNowTime.Year;
            int month = cNowTime.Month;
            int day = cNowTime.Day;
            // Midnight of the current date, converted to local time and moved back eight hours,
            // serves as the day start; d1 below is the next day start.
            DateTime thisNowDayTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(year, month, day, 0, 0, 0));
            thisNowDayTime = thisNowDayTime.AddHours(-8);

            DateTime d1 = thisNowDayTime.AddDays(1);
            TimeSpan timeSpan1 = new TimeSpan(d1.Ticks);
            TimeSpan timeSpan2 = new TimeSpan(cNowTime.Ticks);
            // ServerNowTimeSpan is the absolute time left until d1: five seconds after the day
            // start, it reads 24:00:00 minus 5 s, which is 23:59:55.
            ServerNowTimeSpan = timeSpan1.Subtract(timeSpan2).Duration();
            // The daily refresh of tasks, random heroes and skills, the shop list and the combat
            // config runs only on the tick where the span's hour, minute and second parts read
            // 23:59:55.
            if (ServerNowTimeSpan.Hours == 23 && ServerNowTimeSpan.Minutes == 59 && ServerNowTimeSpan.Seconds == 55)
            {
                BaseMgrSingleton<MgrTasks>.Instance.TaskCallaback = BaseWndSingleton<WndDailyQuest, WndDailyQuestMono>.Instance.SetTasksInfo;
                BaseMgrSingleton<MgrTasks>.Instance.Init();
                BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.Init();
                BaseMgrSingleton<MgrShop>.Instance.ReqNormalTradeList();
                BaseMgrSingleton<MgrHeroCombatConfig>.Instance.GetCombatComfig(()=> { return; });
            }
            OnLoadRed();
        }
        // Subtracting 0.1 keeps the remainder, so long frames build a backlog that later frames
        // work off at one tick per frame.
        if (_mgrTimeDeltime >= 0.1f)
        {
            _mgrTimeDeltime -= 0.1f;
            BaseMgrSingleton<MgrTimeDelegate>.Instance.OnInvokeRepeating();
        }
    }
    #region 加载红点数据
    /// <summary>
    /// Acts only in the scene with build index 1, once user info is loaded and its IsOpenGuid is
    /// not 1.
    /// </summary>
    public void OnLoadRed()
    {

        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo != null)
            {
                if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo.IsOpenGuid != 1)
                {
                    BaseWndSingleton<WndMain, WndMainMono>.Instance.OnSetBattleLock();
                    BaseWndSingleton<WndMain, WndMainMono>.Instance.OnSetRedTogQuest();
                    BaseWndSingleton<WndMain, WndMainMono>.Instance.SetRedTogEvent();
                    BaseWndSingleton<WndMain, WndMainMono>.Instance.OnSetInfo();
                    BaseWndSingleton<WndMain, WndMainMono>.Instance.SetRedTogMail();
                    BaseWndSingleton<WndMain, WndMainMono>.Instance.UpdatePrivateChatIsNew();

                    // The first horn message is loaded into the chat window, and the looping text
                    // window is opened if it is closed; its CanvasGroup alpha is 1 while the main
                    // window is active and 0 otherwise, so the window stays open but hidden.
                    if (BaseMgrSingleton<MgrChat>.Instance._chatHornInfoList.Count > 0)
                    {
                        ChatHornInfo chatHornInfo = BaseMgrSingleton<MgrChat>.Instance._chatHornInfoList[0];
                        BaseWndSingleton<WndChat, WndChatMono>.Instance.OnLoadHornData(chatHornInfo);
                        if (!BaseWndSingleton<WndLoopHornText, WndLoopHornTextMono>.Instance.isOpen)
                        {
                            BaseWndSingleton<WndLoopHornText, WndLoopHornTextMono>.Instance.OnOpen();
                            if (instance.wndMono.wndMainMono.gameObject.activeSelf)
                            {
                                instance.wndMono.wndLoopHornTextMono.GetComponent<CanvasGroup>().alpha = 1;
                            }
                            else
                            {
                                instance.wndMono.wndLoopHornTextMono.GetComponent<CanvasGroup>().alpha = 0;
                            }
                        }
                    }
                    else
                    {
                        // With no horn messages, the loop window is closed and the chat window is
                        // given null.
                        if (BaseWndSingleton<WndLoopHornText, WndLoopHornTextMono>.Instance.isOpen)
                        {
                            BaseWndSingleton<WndLoopHornText, WndLoopHornTextMono>.Instance.OnClose();
                        }
                        BaseWndSingleton<WndChat, WndChatMono>.Instance.OnLoadHornData(null);
                    }
                }
            }
        }
    }
    #endregion
    #endregion 游戏所有invoke 
}

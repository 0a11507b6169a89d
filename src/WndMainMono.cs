using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 大厅界面
/// </summary>
public class WndMainMono : BaseMono
{
    /// <summary>
    /// 聊天
    /// </summary>
    public GameObject Btn_Chat;

    /// <summary>
    /// 邮箱
    /// </summary>
    public GameObject Btn_Mail;

    /// <summary>
    /// 社交
    /// </summary>
    public GameObject Btn_Relation;

    /// <summary>
    /// 设置
    /// </summary>
    public GameObject Btn_Setting;

    /// <summary>
    /// 分享
    /// </summary>
    public GameObject Btn_Share;

    /// <summary>
    /// 单排
    /// </summary>
    public GameObject Btn_BattleSignle;

    /// <summary>
    /// 双排
    /// </summary>
    public GameObject Btn_BattleTeam;

    /// <summary>
    /// 人机
    /// </summary>
    public GameObject Btn_battleRobot;

    /// <summary>
    /// 排位赛开启时间opentime锁定对象
    /// </summary>
    public GameObject objBattleLock;

    /// <summary>
    /// 特效赛锁定对象
    /// </summary>
    public GameObject objBattleSFXLock;

    /// <summary>
    /// 任务
    /// </summary>
    public GameObject Btn_Quest;

    /// <summary>
    /// 活动
    /// </summary>
    public GameObject Btn_Event;

    /// <summary>
    /// 赛季
    /// </summary>
    public GameObject Btn_Season;

    /// <summary>
    /// 排行
    /// </summary>
    public GameObject Btn_Rank;

    /// <summary>
    /// 召唤
    /// </summary>
    public GameObject Btn_Summon;

    /// <summary>
    /// 商店
    /// </summary>
    public GameObject Btn_Shop;

    /// <summary>
    /// Txt_跑马灯-名称
    /// </summary>
    public Text Txt_ChatName;

    /// <summary>
    /// Txt_跑马灯-内容
    /// </summary>
    public Text Txt_ChatContent;

    /// <summary>
    /// 红点功能-社交
    /// </summary>
    public GameObject Obj_RedTogRelation;

    /// <summary>
    /// 红点功能-任务
    /// </summary>
    public GameObject Obj_RedTogQuest;

    /// <summary>
    /// 红点功能-邮箱
    /// </summary>
    public GameObject Obj_RedTogMail;

    /// <summary>
    /// 红点功能-活动
    /// </summary>
    public GameObject Obj_RedTogEvent;

    /// <summary>
    /// 红点功能-聊天
    /// </summary>
    public GameObject Obj_RedTogChat;

    /// <summary>
    /// The marquee layers are shown only while the lobby is active; they are faded with CanvasGroup
    /// alpha instead of being deactivated, so their state is kept.
    /// </summary>
    private void OnEnable()
    {
        if (MgrMain.instance != null)
        {
            // The window root is found by scene path when it is not cached yet; this needs the
            // Canvas/Ui_Main object with a WndMono component.
            if (MgrMain.instance.wndMono == null)
            {
                MgrMain.instance.wndMono = GameObject.Find("Canvas/Ui_Main").GetComponent<WndMono>();
            }
            MgrMain.instance.wndMono.wndLoopHornTextMono.GetComponent<CanvasGroup>().alpha = 1;
            MgrMain.instance.wndMono.wndLoopTextMono.GetComponent<CanvasGroup>().alpha = 1;
        }
    }
    private void OnDisable()
    {
        // Unlike OnEnable, this does not fill in wndMono, so it relies on OnEnable having already
        // set it.
        if (MgrMain.instance != null)
        {
            MgrMain.instance.wndMono.wndLoopHornTextMono.GetComponent<CanvasGroup>().alpha = 0;
            MgrMain.instance.wndMono.wndLoopTextMono.GetComponent<CanvasGroup>().alpha = 0;
        }
    }
}

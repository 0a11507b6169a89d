/*
 * Runs a skill button's cooldown overlay. SetReuseTime stores the duration and shows ReuseIcon
 * full; Update then shrinks its fill each frame by the elapsed time and hides it once the fill
 * reaches zero. Awake hides the silence overlay, or logs an error when it is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 位置在 SkillJoyStick 和 SkillButtonPanel => skillButton1 的身上，有的只有一个统一脚本，说白了就是我方的技能图标
/// 除此之外还包含一个小的倒计时推杆，推杆方向是能看到的我方的释放技能的轨迹。
/// 技能摇杆和普通技能按钮共存
/// </summary>
public class SkillJsComponent : MonoBehaviour
{
    public NORRIVIK_JoyStick Js;                                // 技能方向的确认
    public SkillClockSystem skillClock;
    [Tooltip("非摇杆单击技能专用")]
    public Button skillButton;                              //当没有摇杆时，需要绑定一个技能按钮
    [HideInInspector]
    public SkillEventComponent skillEventComponent;
    [Tooltip("沉默遮罩")]
    public Transform slienceShow_Trans;                 //只配置英雄技能和1001技能
    public Image skillImage;
    public GameObject Obj_SkillCover;
    public GameObject Obj_HeroSkillCover;
    public Image ReuseIcon;

    float _reuseTime = 0f;
    float _reuseRunTime;

    void Awake()
    {
        if (slienceShow_Trans != null)
        {
            slienceShow_Trans.gameObject.SetActive(false);
        }
        else
        {
            DebugGame.LogError("请配置技能按钮沉默图片！");
        }
    }


    /// <summary>
    /// 设置技能重用时间
    /// 显示重用时间遮罩
    /// </summary>
    /// <param name="time"></param>
    public void SetReuseTime(float time)
    {
        _reuseTime = time;
        _reuseRunTime = 0f;
        ReuseIcon.gameObject.SetActive(true);
        ReuseIcon.fillAmount = 1f;
    }

    void Update()
    {
        // The icon being active is the running flag, so no separate timer state exists.
        if (ReuseIcon.IsActive())
        {
            _reuseRunTime += Time.deltaTime;
            // Fill is the remaining fraction; for example time 4 after 1 s gives (4 - 1) / 4 =
            // 0.75.
            ReuseIcon.fillAmount = (_reuseTime - _reuseRunTime) / _reuseTime;
            if (ReuseIcon.fillAmount <= 0f)
            {
                ReuseIcon.gameObject.SetActive(false);
            }
        }
    }
}

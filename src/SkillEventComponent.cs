/// <summary>
/// 技能系统：不同于按钮方式的技能系统，主要用于管理摇杆方式的技能
/// 也是管理普通技能的主要技能处理类，需要被SkillActivation调用
/// 使用SkillActivation控制是哪种瞄准攻击方式
/// 注意，没有经过开关技能按钮显示的技能，将不能被释放
/// </summary>
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class SkillEventComponent : MonoBehaviour
{
    /// <summary>
    /// Set by CanRemoveDebuff when Init runs. CanUseSkill combines it with a state check so that a
    /// skill can still be used while playerCtrl.CanAttack is false.
    /// </summary>
    private bool _canRemoveDebuff = false;      //是否可以驱散debuff
    /// <summary>
    /// Set when SkillAimShow reports a wall hit during circle aiming (InTriggerCollis). While it is
    /// true, BeginCircleAim leaves the outer circle where the callback placed it instead of
    /// resetting the circle's local position.
    /// </summary>
    private bool _isTriggerCollis = false;      //是否触发了对撞机，修改了位置
    /// <summary>
    /// Looked up in Awake from the same GameObject. Both Init overloads read it through
    /// CanRemoveDebuff, so Awake has to run before Init.
    /// </summary>
    private PlayerCtrl playerCtrl;         //主角控制

    public RefSkillInfo skillInfo;                    //技能刷新数据
    /// <summary>
    /// Assigned only by the two-argument Init. The joystick handlers and the cooldown and silence
    /// checks all read it, so the one-argument Init depends on an earlier call having set it.
    /// </summary>
    private SkillJsComponent skillJs;      //技能摇杆管理器

    #region 指向攻击相关
    /// <summary>
    /// Raised by AimAttackBegin. Update then turns the character toward targerQ each frame and
    /// calls AimAttack once the turn is close enough, so directional skills fire after the turn
    /// rather than on release.
    /// </summary>
    private bool needTurnback = false;             //是否需要转向
    private Quaternion targerQ;                    //目标朝向
    /// <summary>
    /// Update clears it on first use. The attack animation and RPC_AttackTrigger are therefore sent
    /// once per AimAttackBegin, even though the turn spans several frames.
    /// </summary>
    private bool needPlayAttackAniWhenTurnBack;   //转身过程中需要放技能的技能标记
    private bool isWalkingAim;                    //是否处于行走瞄准状态
    /// <summary>
    /// Seconds since TouchStartWalkingAim. Update auto-releases at skillContinueTime, and
    /// TouchUpWalkingAim uses it to tell a tap (under 1 s) from a hold.
    /// </summary>
    private float walkingAimTime = 0;               //行走瞄准状态时间
    private bool hasDrag = false;                   //技能用摇杆是否拖动过
    private bool hasDrag_3 = false;                 //圆瞄准摇杆是否拖动过
    /// <summary>
    /// Shared by InDirectionAim and InWalkingAim, so each rebuilds its aim rotation only when the
    /// stick value differs from the previous call.
    /// </summary>
    private Vector2 lastDir;                        //上一帧瞄准摇杆的方向
    /// <summary>
    /// Cached result of the last stick direction in walking aim. InWalkingAim keeps lerping toward
    /// it on every call, including calls where the stick has not moved.
    /// </summary>
    private Quaternion lastQuaternion;            //行走瞄准的朝向参考
    #endregion

    private Vector3 searchTargetLastPos = Vector3.zero;      //上次锁定的寻敌对象的位置
    /// <summary>
    /// Takes only the values 1 and 2. ClickSkill advances it for 2101, 1101 and 6102 and wraps 3
    /// back to 1; AutoCountDownDelay drops it back to 1 if the second press never comes.
    /// </summary>
    private int skillStep = 1;                                //当前技能的阶段

    /// <summary>
    /// Hides the stick thumb until an aim starts. The debuff flag is recomputed because the effect
    /// list is looked up by the new skillId.
    /// </summary>
    public void Init(RefSkillInfo _refSkillInfo, SkillJsComponent js)
    {
        skillJs = js;
        skillInfo = _refSkillInfo;
        skillJs.Js.thumbTransform.gameObject.SetActive(false);

        CanRemoveDebuff();
    }

    /// <summary>
    /// Scans the player's effect list for this skill and stops at the first RemoveDeBuff entry. The
    /// result is cached until the next Init, so effect changes made later are not seen.
    /// </summary>
    private void CanRemoveDebuff()
    {
        _canRemoveDebuff = false;
        List<SkillEffect> effectlist = playerCtrl.GetSelfSkillEffectList(skillInfo.skillId);
        int num = effectlist.Count;
        for (int i = 0; i < num; i++)
        {
            if (effectlist[i].effectType == SkillEffectType.RemoveDeBuff)
            {
                _canRemoveDebuff = true;
                break;
            }
        }
    }

    /// <summary>
    /// Swaps in new skill data without touching skillJs, so it keeps whatever joystick an earlier
    /// two-argument call set.
    /// </summary>
    public void Init(RefSkillInfo _refSkillInfo)
    {
        skillInfo = _refSkillInfo;
        CanRemoveDebuff();
    }

    #region Mono生命周期

    // Use this for initialization
    void Awake()
    {
        // Only logs when the component is missing. Every later method dereferences playerCtrl.
        playerCtrl = GetComponent<PlayerCtrl>();
        if (playerCtrl == null)
        {
            DebugGame.LogError("技能组件未获得玩家控制器");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Dying cancels both per-frame modes, so no pending turn-and-fire and no walking-aim
        // timeout runs after death.
        if (playerCtrl.HasDead)
        {
            needTurnback = false;
            isWalkingAim = false;
        }
        if (needTurnback)
        {
            // A lerp with t = 0.9 closes 90% of the remaining gap each frame. From 100° off it is
            // 10° off after one frame and 1° off after two, which passes the 2° test on that
            // frame.
            playerCtrl.playerAni.transform.rotation = 
                Quaternion.Lerp(playerCtrl.playerAni.transform.rotation, targerQ, 0.9f);

            float angleDis = Mathf.Abs(playerCtrl.playerAni.transform.rotation.eulerAngles.y - targerQ.eulerAngles.y);
			if (angleDis < 360f)//偶发性出现目标与当前正好在360时，仍然没旋转完成的情况
            {
                if (needPlayAttackAniWhenTurnBack)
                {
                    needPlayAttackAniWhenTurnBack = false;
                    // Selects the skill's animation slot before the attack trigger is sent to all
                    // clients, so the trigger plays that skill's clip.
                    playerCtrl.playerAni.SetInteger("SkillNum", skillInfo.skillAniNum);
                    playerCtrl.photonView.RPC("RPC_AttackTrigger", PhotonTargets.All);
                }
                if (angleDis < 2 || skillInfo.skillId == 6002)//兼容老版本的直射类技能，旋转后直接发射的情况
                {
                    if (skillInfo.skillId == 1005 || skillInfo.skillId == 2008
                        || skillInfo.skillId == 3103 || skillInfo.skillId == 7004)
                    {
                        // AimAttackBegin forced isAttack to true for these four ids. It is
                        // released here when the turn ends rather than through
                        // skillDoNotMoveWhenAttack.
                        playerCtrl.isAttack = false;
                    }
                    needTurnback = false;
                    // Snapping to the exact target before AimAttack makes the fired angle equal
                    // targerQ rather than the lerped angle, so every client receives the same
                    // direction.
                    playerCtrl.playerAni.transform.rotation = targerQ;
                    AimAttack(playerCtrl.playerAni.transform.rotation.eulerAngles);

                }
            }
        }

        if (isWalkingAim)
        {
            // Counts only while walking aim is active. TouchStartWalkingAim zeroes it at each new
            // touch.
            walkingAimTime += Time.deltaTime;
            if (walkingAimTime >= skillInfo.skillContinueTime)
            {
                // This is the time-out release and follows the same path as lifting the finger.
                // The stick reset afterwards means a later touch-up finds isWalkingAim false and
                // fires nothing more.
                TouchUpWalkingAim();
                skillJs.Js.ResetJoyStick();
            }
        }
    }
    #endregion

    /// <summary>
    /// 是否可以使用技能
    /// </summary>
    /// <returns></returns>
    private bool CanUseSkill()
    {
        // Requires the skill to carry a RemoveDeBuff effect and state slot 21 to be zero or less.
        // Callers test `!CanAttack && !CanUseSkill()`, so a skill is refused only when both are
        // false.
        if (_canRemoveDebuff && playerCtrl.playerStateNum[21] <= 0)   //可以使用
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 圆瞄准（按钮方式）
    /// </summary>
    public void BeginClickCircleAim()
    {
        // The aim entry points share this check order: attack rights (or the debuff override),
        // then cooldown, then silence. The first failing check returns before any aim UI is shown.
        if (!playerCtrl.CanAttack && !CanUseSkill())
        {
            return;
        }

        if(skillJs.skillClock.isCD)
        {
            return;
        }

        if(skillJs.Js.isSlient)
        {
            return;
        }

        // Broadcast before any aim visuals are shown; the same notification opens each aim entry
        // point in this component.
        playerCtrl.Notify.broadcast(101);
        PlayerButtonEventReg.instance.skillCancel_T.gameObject.SetActive(true);
        float radius = 0;
        Vector3 scale_V3 = new Vector3(0, 0, 0);
        playerCtrl.CircleAimRoot_T.gameObject.SetActive(true);
        CommonFunction.SetObjActive(
            playerCtrl.CircleAimRoot_T.GetComponent<SkillAimShow>().needChangeColorImageList[2].transform.gameObject,
            false);
        // 4001 and 6008 use a fixed small marker. Other skills scale with range: FinalSkillRange 5
        // gives radius 2.
        if (skillInfo.skillId == 4001 || skillInfo.skillId == 6008)
        {
            radius = 0.35f;
        }
        else
        {
            radius = FinalSkillRange * 0.4f;
        }
        scale_V3 = new Vector3(radius, radius, radius);
        Transform trans = playerCtrl.CircleAimRoot_T.GetComponent<SkillAimShow>().needChangeColorImageList[1].transform;
        trans.localPosition = new Vector3(0, -1.06f, 0);
        // Dividing by playerScaleRate cancels the parent's scale so the marker keeps its world
        // size, e.g. radius 2 on a player scaled 2 becomes a local scale of 1.
        trans.localScale = scale_V3 / playerCtrl.ppData.playerScaleRate;
    }

    /// <summary>
    /// 点击式周围技能
    /// </summary>
    public void ClickSkill()
    {
        // The aim UI is hidden before any check, so it disappears even when the press is cancelled
        // or refused.
        PlayerButtonEventReg.instance.skillCancel_T.gameObject.SetActive(false);
        playerCtrl.AimAtTarget_T.gameObject.SetActive(false);
        playerCtrl.CircleAimRoot_T.gameObject.SetActive(false);
        // The cancel flag is consumed here, so one cancel drops exactly one release.
        if(PlayerButtonEventReg.instance.inSkillCancel)  //意思是选择取消
        {
            PlayerButtonEventReg.instance.inSkillCancel = false;
            return;
        }
        if (!playerCtrl.CanAttack && !CanUseSkill())
        {
            // The second press of 2101 is exempt from the attack gate, so its follow-up can be
            // used while CanAttack is false.
            if (skillStep != 2 || skillInfo.skillId != 2101)
            {
                return;
            }
        }

        if (skillJs.skillClock.isCD)
        {
            return;
        }

        if(skillJs.Js.isSlient)
        {
            return;
        }


        BeforeAttack();
        // The first press of these three skills opens a window for step 2 (6 s for 6102, 3 s for
        // 1101 and 2101) instead of starting the cooldown. AutoCountDownDelay closes the window
        // when it lapses.
        if (skillInfo.skillId == 6102 && skillStep == 1)
        {
            // Started by name so that the StopCoroutine("AutoCountDownDelay") in the last branch
            // can stop it. Unity stops string-started coroutines only through the same string.
            StartCoroutine("AutoCountDownDelay", 6f);
            skillJs.SetReuseTime(6f);
        }
        else if(skillInfo.skillId == 1101 && skillStep == 1)
        {
            StartCoroutine("AutoCountDownDelay", 3f);
            skillJs.SetReuseTime(3f);
        }
        else if(skillInfo.skillId == 2101 && skillStep == 1)
        {
            StartCoroutine("AutoCountDownDelay", 3f);
            skillJs.SetReuseTime(3f);
        }
        else
        {
            // Reached by a second step or by any other skill. The pending timeout is dropped so it
            // cannot start a second clock, the reuse window is cleared, and the normal cooldown
            // starts.
            StopCoroutine("AutoCountDownDelay");
            skillJs.SetReuseTime(0);
            skillJs.skillClock.NeedShowClock(
                GetSkillCDTime(),
                playerCtrl.ppData.playerCoolCDRate, delegate ()
                {
				});
        }

        // Sound and task progress run before the skill switch, so they also happen for ids that
        // fall to the default error branch.
        MgrMusic.Instance.SoundPlay(skillInfo.skillId);     //释放技能时的音效
        BaseMgrSingleton<MgrTasks>.Instance.RefreshSkillUseTask(skillInfo.skillId);

        //开始释放
        playerCtrl.BreakIfInvisible();
        playerCtrl.BeginAttackAni(skillInfo.skillId);

        //技能传送数据
        SkillParameterData skillPara = new SkillParameterData();
        skillPara.playerID          = playerCtrl.PlayerID;
        skillPara.skillID           = skillInfo.skillId;
        // Each press takes a fresh bullet ID from the player, which the RPC handlers and
        // RPC_DestroyBullet use to tell instances apart.
        skillPara.instanceID        = playerCtrl.GetBulletID();
        skillPara.adjustScale       = GetSkillScale();
        skillPara.damageRate        = GetSkillDamageRate();
        skillPara.moveSpeedEveryFrame = GetSkillMoveSpeed();


        switch (skillInfo.skillId)//这些直接放出的技能不需要进行角色方向调整，最后直接RPC
        {
            case 1007:
                skillPara.playerID = playerCtrl.PlayerID;
                skillPara.bornV3    = transform.position;
                // The parameters travel as a JSON string in an RPC to all clients, including the
                // sender. Every field the handler needs must be set before ToJson is called.
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(skillPara.ToJson()));
                break;
            case 7004:
                PlayerButtonEventReg.instance.SilenceAllSkill(true);
                skillPara.bornV3 = transform.position;
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(skillPara.ToJson()));
                StartCoroutine(SlienceReset(skillInfo.skillId));
                break;
            case 6104:
            case 6106:
            case 2104:
            case 4005:
                skillPara.bornV3 = transform.position;
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(skillPara.ToJson()));
                break;
            case 4001:
                skillPara.isReflect = false;
                // These skills run a locally registered baseSkillEvent instead of an RPC. A
                // missing dictionary entry only logs an error; sound, animation and cooldown have
                // already happened.
                if (playerCtrl.baseSkillEventDic.ContainsKey(skillInfo.skillId))
                {
                    playerCtrl.baseSkillEventDic[skillInfo.skillId].SkillActionLocal(skillPara);
                }
                else
                {
                    DebugGame.LogError("调用了未配置baseSkillEvent的技能,ID =" + skillInfo.skillId);
                }
                break;
            case 2101:
                skillPara.step = skillStep;
                if (playerCtrl.baseSkillEventDic.ContainsKey(skillInfo.skillId))
                {
                    playerCtrl.baseSkillEventDic[skillInfo.skillId].SkillActionLocal(skillPara);
                }
                else
                {
                    DebugGame.LogError("调用了未配置baseSkillEvent的技能,ID =" + skillInfo.skillId);
                }
                // Toggles the step: the first press goes 1→2, and the second goes 2→3, which wraps
                // to 1.
                skillStep++;
                if (skillStep > 2) skillStep = 1;
                break;
            case 6003:
            case 6005:
            case 6006:
            case 6008:
            case 6105:
            case 4002:
            case 3003:
            case 3104:
                if (playerCtrl.baseSkillEventDic.ContainsKey(skillInfo.skillId))
                {
                    // These handlers receive null rather than the prepared parameters.
                    playerCtrl.baseSkillEventDic[skillInfo.skillId].SkillActionLocal(null);
                }
                else
                {
                    DebugGame.LogError("调用了未配置baseSkillEvent的技能,ID =" + skillInfo.skillId);
                }
                break;
            case 1101:
                skillPara.targetPos = transform.position;   //原地执行前后跳转动画
                if (playerCtrl.baseSkillEventDic.ContainsKey(skillInfo.skillId))
                {
                    playerCtrl.baseSkillEventDic[skillInfo.skillId].SkillActionLocal(skillPara);      //SkillActionLocal调用代参数
                }
                else
                {
                    DebugGame.LogError("调用了未配置baseSkillEvent的技能,ID =" + skillInfo.skillId);
                }
                skillStep++;
                if (skillStep > 2) skillStep = 1;
                break;
            case 6007:
            case 6101:
                // stayTime passes the configured destroy time straight through, without the
                // passive bonus that GetSkillMoveSpeed applies.
                skillPara.stayTime = skillInfo.skillDestroyTimes;
                if (playerCtrl.baseSkillEventDic.ContainsKey(skillInfo.skillId))
                {
                    playerCtrl.baseSkillEventDic[skillInfo.skillId].SkillActionLocal(skillPara);      //SkillActionLocal调用代参数
                }
                else
                {
                    DebugGame.LogError("调用了未配置baseSkillEvent的技能,ID =" + skillInfo.skillId);
                }
                break;
            case 6102:
                skillPara.step = skillStep;
                skillPara.stayTime = skillInfo.skillDestroyTimes;
                if (playerCtrl.baseSkillEventDic.ContainsKey(skillInfo.skillId))
                {
                    playerCtrl.baseSkillEventDic[skillInfo.skillId].SkillActionLocal(skillPara);      //SkillActionLocal调用代参数
                }
                else
                {
                    DebugGame.LogError("调用了未配置baseSkillEvent的技能,ID =" + skillInfo.skillId);
                }
                skillStep++;
                if (skillStep > 2) skillStep = 1;
                break;
            case 2102:
            case 1003:
                if (playerCtrl.bulletDic.ContainsKey(skillInfo.skillId)) //同时最多只能存在两个
                {
                    // With bullets A and B already listed, A (index 0) is destroyed on every
                    // client before the new bullet C is sent, so B and C remain.
                    if (playerCtrl.bulletDic[skillInfo.skillId].Count >= 2)
                    {
                        playerCtrl.photonView.RPC("RPC_DestroyBullet", PhotonTargets.All, skillInfo.skillId, playerCtrl.bulletDic[skillInfo.skillId][0].SSP.instanceID, 0);
                    }
                }
                // The spawn point uses the player's x and z but the shot point's height.
                skillPara.bornV3 = new Vector3(transform.position.x, playerCtrl.bulletShotPoint_T.position.y, transform.position.z);
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(skillPara.ToJson()));
                break;
            default: DebugGame.LogError("调用未匹配技能类型" + skillInfo.skillId); break;
        }

    }

    /// <summary>
    /// 重置技能静默
    /// </summary>
    /// <param name="_skillId"></param>
    /// <returns></returns>
    private IEnumerator SlienceReset(int _skillId)
    {
        // The id is compared when the coroutine starts. After continue time plus attack delay,
        // silence is lifted only if state slot 10 is zero; otherwise every skill stays silenced.
        if (skillInfo.skillId == _skillId)
        {
            yield return new WaitForSeconds(skillInfo.skillContinueTime + skillInfo.skillAttackDelayTimes);
            if(playerCtrl.playerStateNum[10] == 0)
            {
                PlayerButtonEventReg.instance.SilenceAllSkill(false);
            }
        }
    }

    /// <summary>
    /// 指向式攻击的开始（即开始拖动摇杆时触发）
    /// </summary>
    public void TouchStartDirectionAim()
    {
        if (!playerCtrl.CanAttack && !CanUseSkill())
        {
            return;
        }

        if(skillJs.skillClock.isCD)
        {
            return;
        }

        if(skillJs.Js.isSlient)
        {
            return;
        }

        playerCtrl.Notify.broadcast(101);
        skillCancel_TSetActive(true);

        // Records where the search system's current target stood when aiming began, or
        // Vector3.zero if there is none.
        Transform searchTar = playerCtrl.search_T.GetComponent<SearchSystem>().temp_T;   //获取扫描器找到的目标
        if (searchTar != null)
        {
            searchTargetLastPos = searchTar.position;
        }
        else
        {
            searchTargetLastPos = Vector3.zero;
        }
    }

    /// <summary>
    /// 扇形瞄准中 取消键是否出现，以及多段预警逻辑
    /// </summary>
    /// <param name="_bol"></param>
    public void skillCancel_TSetActive(bool _bol)
    {
        PlayerButtonEventReg.instance.skillCancel_T.gameObject.SetActive(_bol);
        skillJs.Js.thumbTransform.gameObject.SetActive(_bol);
        if (_bol)
        {
            // The arrow starts from the search direction. 6001 and 6002 start from the shot
            // point's facing instead.
            playerCtrl.AimAtTarget_T.rotation = playerCtrl.search_T.rotation;
            if (skillInfo.skillId == 6001 || skillInfo.skillId == 6002)
            {
                playerCtrl.AimAtTarget_T.rotation = playerCtrl.bulletShotPoint_T.rotation;
            }
        }

        // All marker sizes derive from range and are divided by playerScaleRate. For range 5 at
        // scale 1: orange 5/2.55 ≈ 1.96, green 1.0, arrow (0.45, 0.5, 0.35), and marker 3 at
        // 1.175.
        float range = FinalSkillRange;
        //绿色预警范围
        Vector3 BDdisplay_v3 = new Vector3(range * 0.2f, range * 0.2f, range * 0.2f);
        //橙色预警范围
        Vector3 BDdisplay_v1 = new Vector3(range / 2.55f, range / 2.55f, range / 2.55f);
        playerCtrl.AimAtTarget_T.GetComponent<SkillAimShow>().needChangeColorImageList[0].transform.localScale = BDdisplay_v1 / playerCtrl.ppData.playerScaleRate;
        CommonFunction.SetObjActive(playerCtrl.AimAtTarget_T.GetComponent<SkillAimShow>().needChangeColorImageList[1].transform.gameObject, false);
        playerCtrl.AimAtTarget_T.GetComponent<SkillAimShow>().needChangeColorImageList[2].transform.localScale = BDdisplay_v3 / playerCtrl.ppData.playerScaleRate;

        CommonFunction.SetObjActive(
            playerCtrl.AimAtTarget_T.GetComponent<SkillAimShow>().needChangeColorImageList[2].transform.gameObject,
            false);
        CommonFunction.SetObjActive(
            playerCtrl.AimAtTarget_T.GetComponent<SkillAimShow>().needChangeColorImageList[3].transform.gameObject,
            false);

        //不同技能存在不同的指示机制
        playerCtrl.AimAtTarget_T.GetComponent<SkillAimShow>().needChangeColorImageList[1].transform.localScale = new Vector3(0.45f, range * 0.1f, range * 0.07f) / playerCtrl.ppData.playerScaleRate;
        playerCtrl.AimAtTarget_T.GetComponent<SkillAimShow>().needChangeColorImageList[3].transform.localScale = new Vector3(range*0.235f, range * 0.235f, range * 0.235f) / playerCtrl.ppData.playerScaleRate;

        // Exactly one of markers 1–3 is shown: marker 2 for 1002, marker 3 for 2008, and marker 1
        // for 6108 and every other id.
        switch (skillInfo.skillId)
        {
            case 1002:
                CommonFunction.SetObjActive(
                    playerCtrl.AimAtTarget_T.GetComponent<SkillAimShow>().needChangeColorImageList[2].transform.gameObject,
                    true);
                break;
            case 2008:
               CommonFunction.SetObjActive(
                    playerCtrl.AimAtTarget_T.GetComponent<SkillAimShow>().needChangeColorImageList[3].transform.gameObject,
                    true);
                break;
            case 6108:
                CommonFunction.SetObjActive(
                    playerCtrl.AimAtTarget_T.GetComponent<SkillAimShow>().needChangeColorImageList[1].transform.gameObject,
                    true);
                break;
            default:
                CommonFunction.SetObjActive(
                    playerCtrl.AimAtTarget_T.GetComponent<SkillAimShow>().needChangeColorImageList[1].transform.gameObject,
                    true);
                break;
        }
        //子弹变长，超出预警显示范围
        if (range > 6)
        {
            CommonFunction.SetObjActive(
                    playerCtrl.AimAtTarget_T.GetComponent<SkillAimShow>().needChangeColorImageList[0].transform.gameObject,
                    false);
        }
        else
        {
            CommonFunction.SetObjActive(
                    playerCtrl.AimAtTarget_T.GetComponent<SkillAimShow>().needChangeColorImageList[0].transform.gameObject,
                    true);
        }

        // The root is toggled last, so the markers are already sized when it becomes visible.
        playerCtrl.AimAtTarget_T.gameObject.SetActive(_bol);
    }

    /// <summary>
    /// 开始方向瞄准
    /// </summary>
    public void BeginDirectionAim()
    {
        if(!playerCtrl.CanAttack && !CanUseSkill())
        {
            return;
        }
        if(skillJs.skillClock.isCD)
        {
            return;
        }
        if (skillJs.Js.isSlient)
        {
            return;
        }
        // Set when the stick drag begins; TouchEndDirectionAim clears it after firing.
        hasDrag = true;
        skillCancel_TSetActive(true);
    }

    /// <summary>
    /// 瞄准攻击正在进行  direction为摇杆方向值
    /// </summary>
    /// <param name="direction"></param>
    public void InDirectionAim(Vector2 direction)
    {
        if (!playerCtrl.CanAttack && !CanUseSkill())
        {
            return;
        }
        if (skillJs.Js.isSlient)
        {
            return;
        }

        // Values are ignored until the joystick reports that its drag has started, so a plain
        // touch does not turn the arrow.
        if(!skillJs.Js._isInitDrag)
        {
            return;
        }

        if(direction != lastDir)            //摇杆方向变化
        {
            lastDir = direction;
            // The stick's (x, y) becomes a ground-plane direction, then is rotated by the camera
            // yaw so that stick-up points away from the camera. Stick (0, 1) with a camera yaw of
            // 90 gives an aim yaw of 90.
            playerCtrl.AimAtTarget_T.rotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.y))
                                                * Quaternion.Euler(0f, Camera.main.transform.eulerAngles.y, 0f);
        }
    }

    /// <summary>
    /// 瞄准攻击结束
    /// </summary>
    public void TouchEndDirectionAim()
    {
        if (skillJs.skillClock.isCD)
        {
            return;
        }

        if(skillJs.Js.isSlient)
        {
            return;
        }
        // The aim UI is hidden before the cancel check, so a cancelled aim still clears the arrow.
        skillCancel_TSetActive(false);
        if(PlayerButtonEventReg.instance.inSkillCancel)             //选择取消
        {
            PlayerButtonEventReg.instance.inSkillCancel = false;
            return;
        }
        if (!playerCtrl.CanAttack && !CanUseSkill())
        {
            return;
        }

        BeforeAttack();
        MgrMusic.Instance.SoundPlay(skillInfo.skillId);
        BaseMgrSingleton<MgrTasks>.Instance.RefreshSkillUseTask(skillInfo.skillId);
        
        // The stick stays disabled until the cooldown callback fires, which blocks a new aim
        // during cooldown.
        skillJs.Js.SetEnable(false);
        skillJs.skillClock.NeedShowClock(
                GetSkillCDTime(),
                playerCtrl.ppData.playerCoolCDRate, delegate()
                {
                    skillJs.Js.SetEnable(true);
                });

        playerCtrl.BreakIfInvisible();

        // Firing is deferred. AimAttackBegin only records the target rotation, and Update calls
        // AimAttack once the character has turned.
        AimAttackBegin(playerCtrl.AimAtTarget_T.rotation);

        hasDrag = false;
    }



    /// <summary>
    /// 选定方向，进行射击攻击
    /// </summary>
    public void AimAttack(Vector3 skillAngle)
    {
        // Called from Update when the turn completes. skillAngle holds the character's euler
        // angles at that moment.
        int id = skillInfo.skillId;
        SkillParameterData skillPara = new SkillParameterData();
        skillPara.playerID              = playerCtrl.PlayerID;
        skillPara.skillID               = id;
        skillPara.instanceID            = playerCtrl.GetBulletID();
        skillPara.isReflect             = false;
        skillPara.adjustScale           = GetSkillScale();
        skillPara.damageRate            = GetSkillDamageRate();
        skillPara.moveSpeedEveryFrame   = GetSkillMoveSpeed();
        switch (id)
        {
            case 1001:
            case 6004:
            case 2001:
            case 3001:
            case 3002:
            case 3102:
            case 4003:
            case 4004:
            case 6107:
            case 4101:
                skillPara.bornV3 = playerCtrl.bulletShotPoint_T.position;
                skillPara.skillAngle = skillAngle;
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(skillPara.ToJson()));
                break;
            case 9007:
                // 9007 replaces the passive-based scale with a fixed 0.8.
                skillPara.adjustScale = 0.8f;
                skillPara.bornV3 = playerCtrl.bulletShotPoint_T.position;
                skillPara.skillAngle = skillAngle;
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(skillPara.ToJson()));
                break;
            case 9001:
                skillPara.bornV3 = playerCtrl.bulletShotPoint_T.position;
                skillPara.skillAngle = skillAngle;
                StartCoroutine(delayShotMore(skillPara));
                break;
            case 2103:
                // The teleport point lies FinalSkillRange along the direction from the shot point
                // toward flashDistancePoint_T. With range 4 and that point 2 units ahead, the
                // teleport lands 4 units ahead.
                Vector3 BDdisplay_v3 = playerCtrl.inductorMgr.flashDistancePoint_T.position - playerCtrl.bulletShotPoint_T.position;
                Vector3 teleportPos = playerCtrl.bulletShotPoint_T.position + BDdisplay_v3.normalized * FinalSkillRange;    //控制传送位置
                skillPara.targetPos = teleportPos;
                skillPara.bornV3    = playerCtrl.bulletShotPoint_T.position;//用于播放特效几断墙检测
                skillPara.skillAngle = skillAngle;
                // Two RPCs with the same instanceID carry steps 1 and 2 back to back.
                skillPara.step = 1;
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(skillPara.ToJson()));
                skillPara.step = 2;
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(skillPara.ToJson()));
                break;
            case 7002:
                skillPara.bornV3 = playerCtrl.bulletShotPoint_T.position;
                skillPara.skillAngle = skillAngle;
                // For 7002 the step field carries the shot count from SkillShotMax.
                skillPara.step = SkillShotMax();
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(skillPara.ToJson()));
                break;
            case 1002:
                skillPara.bornV3 = transform.position;
                skillPara.distance = 10;
                skillPara.radius = 0.5f;
                // Stores the target yaw truncated to whole degrees, so 123.9 becomes 123.
                skillPara.center = (int)(targerQ.eulerAngles.y);
                skillPara.width = 25;//θ
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(skillPara.ToJson()));
                break;
            case 7001:
            case 2003:
                Vector3 shadowImageWalkShootEffect_V32 = playerCtrl.inductorMgr.flashDistancePoint_T.position - playerCtrl.bulletShotPoint_T.position;
                // A range under 0.5 returns before StopAttack and PassiveCheck, so this call does
                // not clear the attack state that AimAttackBegin set.
                if(FinalSkillRange < 0.5f)
                {
                    DebugGame.LogError("回旋镖技能设置距离过短请检查！");
                    return;
                }
                Vector3 tpPos = playerCtrl.bulletShotPoint_T.position + shadowImageWalkShootEffect_V32.normalized * FinalSkillRange;    //控制传送位置
                skillPara.bornV3 = playerCtrl.bulletShotPoint_T.position;//用于播放特效几断墙检测
                skillPara.targetPos = tpPos;
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(skillPara.ToJson()));
                break;
            case 6001:
            case 7005:
            case 6108:
                // These three also turn WalkingDir_T to the fired angle.
                playerCtrl.WalkingDir_T.rotation = Quaternion.Euler(skillAngle);
                skillPara.bornV3 = transform.position;
                skillPara.skillAngle = skillAngle;
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(skillPara.ToJson()));
                break;
            case 1005:
            case 3103:
            case 2008:
                // Silences every skill button. SlienceReset lifts the silence after continue time
                // plus attack delay.
                PlayerButtonEventReg.instance.SilenceAllSkill(true);
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(skillPara.ToJson()));
                StartCoroutine(SlienceReset(skillInfo.skillId));
                break;
            case 6002:
                if (playerCtrl.baseSkillEventDic.ContainsKey(id))
                {
                    playerCtrl.baseSkillEventDic[id].SkillActionLocal(null);
                }
                else
                {
                    DebugGame.LogError("调用了未配置baseSkillEvent的技能,ID =" + id);
                }
                break;
            default: DebugGame.LogError("调用未匹配技能类型" + id); break;
        }
        //判定：这几个技能按持续时间结束攻击状态
        if (id == 1005 || id == 2008)
        {
            // 1005 and 2008 hold the attack state for the full continue time; every other id
            // releases it after the attack delay.
            StartCoroutine(StopAttack(skillInfo.skillContinueTime));
        }
        else
        {
            StartCoroutine(StopAttack(skillInfo.skillAttackDelayTimes));
        }
        // The same parameter object is handed on, and ShotAgain reuses it 0.3 s later.
        PassiveCheck(skillAngle, skillPara);
    }

    /// <summary>
    /// Sends SkillShotMax shots 0.1 s apart from one shared parameter object. Each shot gets a new
    /// instance ID and a spawn point jittered by up to 0.5 on x and z; serializing at send time
    /// keeps earlier shots unchanged.
    /// </summary>
    private IEnumerator delayShotMore(SkillParameterData spdata)
    {
        Vector3 pos = spdata.bornV3;
        int count = SkillShotMax();
        for (int i = 0; i < count; i++)
        {
            spdata.instanceID = playerCtrl.GetBulletID();
            spdata.bornV3 = pos + new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), 0, UnityEngine.Random.Range(-0.5f, 0.5f));
            playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(spdata.ToJson()));
            
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator delayShakeCamera(float t)
    {
        yield return new WaitForSeconds(t);
    }

    /// <summary>
    /// Ends the attack pose after the delay: the animation returns to SkillNum 0, the run trigger
    /// goes to all clients, and isAttack is cleared only on the owning client.
    /// </summary>
    private IEnumerator StopAttack(float delayTime)
    {
        DebugGame.Log("|原时间为" + delayTime, DebugColor.Cyan);
        // In animation test mode a global delay replaces the per-skill one, so every skill's
        // attack pose lasts the same time.
        if (LaunchManager.instance.inAniTestMode)
        {
            DebugGame.LogWarning("使用测试模式动作时间=" + LaunchManager.instance.testModeAniDelayTime, DebugColor.Cyan);
            delayTime = LaunchManager.instance.testModeAniDelayTime;
        }
        yield return new WaitForSeconds(delayTime);
        playerCtrl.playerAni.SetInteger("SkillNum", 0);      //重置技能动画为0，表示回到跑步方式
        playerCtrl.photonView.RPC("RPC_RunTrigger", PhotonTargets.All);
        if (playerCtrl.photonView.isMine)
        {
            playerCtrl.isAttack = false;
        }

    }

    /// <summary>
    /// 瞄准位置后 通过方向旋转调用AimAttack，这个函数的主要目的在于进行朝向矫正，以使本地和其他人看到的都是一样的
    /// </summary>
    /// <param name="targer"></param>
    public void AimAttackBegin(Quaternion targer)
    {
        // Movement lock comes from config, except for the four ids below. Those are set to true
        // here and released by Update when the turn ends.
        playerCtrl.isAttack = skillInfo.skillDoNotMoveWhenAttack;
        needTurnback = true;
        needPlayAttackAniWhenTurnBack = true;
        targerQ = targer;//技能旋转目标
        if (skillInfo.skillId == 1005 || skillInfo.skillId == 2008
            || skillInfo.skillId == 3103 || skillInfo.skillId == 7004)
        {
            playerCtrl.isAttack = true;
        }
    }

    /// <summary>
    /// 圆瞄准开始，指定位置范围内的攻击
    /// </summary>
    public void BeginCircleAim()
    {
        if (!playerCtrl.CanAttack && !CanUseSkill())
        {
            return;
        }
        if (skillJs.skillClock.isCD)
        {
            return;
        }
        if (skillJs.Js.isSlient)
        {
            return;
        }

        playerCtrl.Notify.broadcast(101);

        //检测是否有墙体 更改校正
        SkillAimShow skillAimShow = playerCtrl.CircleAimRoot_T.GetComponent<SkillAimShow>();
        // Only 3005 and 4007 run the wall search. Its callback moves the outer circle to the
        // reported point.
        if (skillInfo.skillId == 3005 || skillInfo.skillId == 4007)
        {
            skillAimShow.BeginSearch(playerCtrl, FinalSkillRange);
            // Reset before the callback is wired, so a wall hit from a previous aim does not pin
            // the circle.
            _isTriggerCollis = false;
            skillAimShow.onTriggerCollis = InTriggerCollis;
        }


        PlayerButtonEventReg.instance.skillCancel_T.gameObject.SetActive(true);
        float radius = 0;
        playerCtrl.CircleAimRoot_T.gameObject.SetActive(true);
        playerCtrl.AimAtTarget_T.gameObject.SetActive(false);
        skillJs.Js.thumbTransform.gameObject.SetActive(true);


        // list[1] gets the fixed size 0.7, while list[2] gets the range-based size (range 5 gives
        // 2 before scaling).
        Transform bigCircle = skillAimShow.needChangeColorImageList[1].transform;
        Transform smallCircle = skillAimShow.needChangeColorImageList[2].transform;


        CommonFunction.SetObjActive(smallCircle.gameObject, true);
        radius = 0.7f;
        Vector3 v31 = new Vector3(radius, radius, radius);
        radius = FinalSkillRange * 0.4f;
        Vector3 v32 = new Vector3(radius, radius, radius);


        if (!_isTriggerCollis)
        {
            bigCircle.localPosition = new Vector3(0, -1.06f, 0);
        }
        bigCircle.localScale = v31 / playerCtrl.ppData.playerScaleRate;

        smallCircle.localPosition = new Vector3(0, -1.06f, 0);
        smallCircle.localScale = v32 / playerCtrl.ppData.playerScaleRate;

        // Rotating the root to the camera yaw lines InCircleAim's local stick offset up with
        // screen directions.
        playerCtrl.CircleAimRoot_T.rotation = Quaternion.Euler(0, Camera.main.transform.eulerAngles.y, 0);


    }

    /// <summary>
    /// SkillAimShow calls this with a hit point. Only its x and z are used, at a fixed height.
    /// </summary>
    private void InTriggerCollis(Vector3 v3)
    {
        _isTriggerCollis = true;
        Transform bigCircle = playerCtrl.CircleAimRoot_T.GetComponent<SkillAimShow>().needChangeColorImageList[1].transform;
        bigCircle.position = new Vector3(v3.x, 0.07f, v3.z); //这个高度极其关键，不能高于地面，不能高于跳过墙
    }

    /// <summary>
    /// 圆瞄准结束
    /// </summary>
    public void TouchUpCircleAim()
    {

        // The UI is hidden before any check, so a refused or cancelled release still clears it.
        PlayerButtonEventReg.instance.skillCancel_T.gameObject.SetActive(false);
        playerCtrl.CircleAimRoot_T.gameObject.SetActive(false);
        skillJs.Js.thumbTransform.gameObject.SetActive(false);
        if (skillJs.skillClock.isCD)
        {
            return;
        }
        if (PlayerButtonEventReg.instance.inSkillCancel)
        {
            PlayerButtonEventReg.instance.inSkillCancel = false;
            return;
        }
        if (!playerCtrl.CanAttack && !CanUseSkill())
        {
            return;
        }
        if (skillJs.Js.isSlient)
        {
            return;
        }

        int id = skillInfo.skillId;
        //跳跃技能如果没有瞄准直接放，则取消
        if (id == 6009 && !hasDrag_3)
        {
            DebugGame.Log("跳跃技能没拖动，则不释放技能！",DebugColor.Red);
            return;
        }

        //---开始攻击---
        BeforeAttack();
        // The drag flag is cleared only when the skill goes ahead; a refused release keeps it for
        // the next attempt.
        hasDrag_3 = false;
        MgrMusic.Instance.SoundPlay(skillInfo.skillId);     //释放技能时的音效
        BaseMgrSingleton<MgrTasks>.Instance.RefreshSkillUseTask(skillInfo.skillId);

        // The character takes the rotation that InCircleAim last set from the stick.
        playerCtrl.playerAni.transform.rotation = playerCtrl.AimAtTarget_T.rotation;      //角色朝向矫正

        //预警范围碰撞检测
        Vector3 target = Vector3.zero;
        
        if (id == 6009 || id == 3101)
        {
            // Both ends are flattened to height 0.6, so the step-back direction is horizontal.
            Vector3 shadowImagePoint_V3 = new Vector3(playerCtrl.CircleAimTarget_T.position.x, 0.6f, playerCtrl.CircleAimTarget_T.position.z);
            Vector3 playerMpPoint_V3 = new Vector3(transform.position.x, 0.6f, transform.position.z);

            Vector3 finalDirection = (shadowImagePoint_V3 - playerMpPoint_V3).normalized;
            RaycastHit hit1;
            // The probe radius grows with player scale (scale 0.5 gives 0.2). 3101 uses a fixed
            // 1.4.
            float radius = 0.4f * playerCtrl.ppData.playerScaleRate;
            if (id == 3101)
            {
                radius = 1.4f;
            }
            bool isCheckSuccess = false;
            LayerMask mask = 1 << LayerMask.NameToLayer("Wall") | 1 << LayerMask.NameToLayer("BoundWall");   //墙与边界墙
            // Walks back from the aimed point toward the player in 0.333 steps, up to 24 tries
            // (about 7.66 units). Each try sweeps a sphere 18 units down from 20 above against
            // Wall and BoundWall; the first clear try is the landing point, e.g. three blocked
            // tries put it 0.999 nearer.
            for (int i = 0; i < 24; i++)
            {
                target = shadowImagePoint_V3 - finalDirection * i * 0.333f;
                DebugGame.DrawLine(target, target + new Vector3(0, 20, 0), Color.cyan, 2);
                if (!Physics.SphereCast(target + new Vector3(0, 20, 0), radius, Vector3.down,
                                                 out hit1, 18, mask.value))
                {
                    isCheckSuccess = true;
                    break;
                }
            }
            // If all 24 probes hit, the skill is dropped before the cooldown starts, although
            // BeforeAttack, the sound and the task refresh have already run.
            if (!isCheckSuccess)
            {
                DebugGame.LogWarning("选中位置有墙体", DebugColor.Null);
                return;
            }
            // The landing y comes from the aim marker, replacing the 0.6 probe height.
            target = new Vector3(target.x, playerCtrl.CircleAimTarget_T.position.y, target.z);
        }

        playerCtrl.BreakIfInvisible();

        //进入技能CD状态
        skillJs.Js.SetEnable(false);
        skillJs.skillClock.NeedShowClock(
                GetSkillCDTime(),
                playerCtrl.ppData.playerCoolCDRate, delegate()
                {
                    skillJs.Js.SetEnable(true);
            }
        );

        // 预设发送数据
        SkillParameterData skillPara = new SkillParameterData();
        skillPara.playerID = playerCtrl.PlayerID;
        skillPara.instanceID = playerCtrl.GetBulletID();
        skillPara.skillID = id;
        skillPara.adjustScale = GetSkillScale();
        skillPara.damageRate = GetSkillDamageRate();
        skillPara.moveSpeedEveryFrame = GetSkillMoveSpeed();
        switch (id)
        {
            case 3005:
            case 4007:
            case 6103:
            case 7003:
                playerCtrl.BeginAttackAni(id);
                // The area skill is born at the aim marker's world position.
                skillPara.bornV3 = playerCtrl.CircleAimTarget_T.position;
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(skillPara.ToJson()));
                break;
            case 6009:
                playerCtrl.BeginAttackAni(id);
                skillPara.targetPos = target;
                if (playerCtrl.baseSkillEventDic.ContainsKey(id))
                {
                    playerCtrl.baseSkillEventDic[id].SkillActionLocal(skillPara);
                }
                else
                {
                    DebugGame.LogError("调用了未配置baseSkillEvent的技能,ID =" + id);
                }
                break;
            case 3101:
                playerCtrl.BeginAttackAni(id);
                // targetPos holds the horizontal offset from player to landing point. Player (1,
                // 0, 1) and target (4, y, 5) give (3, 0, 4).
                Vector3 lastVector3 = new Vector3(target.x, transform.position.y, target.z);
                skillPara.bornV3 = target;
                skillPara.targetPos = lastVector3 - transform.position;
                if (playerCtrl.baseSkillEventDic.ContainsKey(id))
                {
                    playerCtrl.baseSkillEventDic[id].SkillActionLocal(skillPara);
                }
                else
                {
                    DebugGame.LogError("调用了未配置baseSkillEvent的技能,ID =" + id);
                }
                break;
            default:DebugGame.LogError("技能释放组件接收到未知技能类型" + id);break;
        }
    }

    /// <summary>
    /// 摇杆位置
    /// </summary>
    /// <param name="direction"></param>
    public void InCircleAim(Vector2 direction)
    {
        if (skillJs.Js.isSlient)
        {
            return;
        }

        if (!skillJs.Js._isInitDrag)
        {
            return;
        }
        // InCircleAim sets this flag, and TouchUpCircleAim requires it before 6009 may fire.
        hasDrag_3 = true;       //有拖动，锁定圆瞄准的另一个圆

        // The stick maps to a local offset of up to FinalSkillRange per axis, divided by player
        // scale, at the marker's current height. Stick (0.5, 0) with range 6 at scale 1 targets x
        // = 3, and the 0.9 lerp moves from 0 to 2.7 on the first call.
        Vector3 Ljoystickv3 = new Vector3(direction.x * FinalSkillRange / playerCtrl.ppData.playerScaleRate,
                                          playerCtrl.CircleAimTarget_T.localPosition.y,
                                          direction.y * FinalSkillRange / playerCtrl.ppData.playerScaleRate);

        playerCtrl.CircleAimTarget_T.localPosition = Vector3.Lerp(playerCtrl.CircleAimTarget_T.localPosition, Ljoystickv3, 0.9f);
            
        // Keeps AimAtTarget_T pointing along the stick, because TouchUpCircleAim copies this
        // rotation to the character.
        playerCtrl.AimAtTarget_T.rotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.y)) 
                                            * Quaternion.Euler(0,Camera.main.transform.eulerAngles.y, 0);
    }

    /// <summary>
    /// 两种瞄准方式的摇杆取消状态
    /// </summary>
    /// <param name="cancel"></param>
    public void SetInCancel(bool cancel)
    {
        // Only aim roots that are currently active are tinted.
        if(playerCtrl.CircleAimRoot_T.gameObject.activeSelf)
        {
            playerCtrl.CircleAimRoot_T.GetComponent<SkillAimShow>().SetShowColor(cancel);
        }

        if(playerCtrl.AimAtTarget_T.gameObject.activeSelf)
        {
            playerCtrl.AimAtTarget_T.GetComponent<SkillAimShow>().SetShowColor(cancel);
        }

    }

    /// <summary>
    /// 行走方式，开始触摸
    /// </summary>
    public void TouchStartWalkingAim()
    {
        // Walking aim does not check attack rights or cooldown here, only silence.
        if (skillJs.Js.isSlient)
        {
            return;
        }

        playerCtrl.Notify.broadcast(101);
        PlayerButtonEventReg.instance.skillCancel_T.gameObject.SetActive(true);
        isWalkingAim = true;
        walkingAimTime = 0;
        playerCtrl.BreakIfInvisible();
    }

    /// <summary>
    /// 行走方式，摇杆方向改变
    /// </summary>
    /// <param name="direction"></param>
    public void InWalkingAim(Vector2 direction)
    {
        // This is a forced release through the normal touch-up path, followed by a stick reset.
        // The skill still fires unless it was cancelled or silenced.
        if ((playerCtrl.GetPlayerState()[3] > 0 && !CanUseSkill()) || playerCtrl.HasDead)             //减速状态不准行走瞄准 且不是净化状态下，角色死亡禁止行走
        {
            TouchUpWalkingAim();
            skillJs.Js.ResetJoyStick();
            return;
        }
        if(skillJs.Js.isSlient)
        {
            return;
        }

        if(direction != lastDir)
        {
            lastDir = direction;
            lastQuaternion = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.y)) 
                             * Quaternion.Euler(0f, Camera.main.transform.eulerAngles.y, 0f);              //LookRotation 返回指定的朝前和朝上方向的旋转   欧拉角
        }
        // Each call moves 90% of the remaining way toward the stick direction, even when the stick
        // is unchanged.
        playerCtrl.playerAni.transform.rotation = Quaternion.Lerp(playerCtrl.playerAni.transform.rotation, 
                                                                  lastQuaternion, 0.9f);//使用技能强制朝向移动方向
    }

    /// <summary>
    /// 行走方式，触摸取消
    /// </summary>
    public void TouchUpWalkingAim()
    {
        PlayerButtonEventReg.instance.skillCancel_T.gameObject.SetActive(false);
        // The cancel flag is consumed before the isWalkingAim check, so a cancel returns without
        // clearing isWalkingAim.
        if(PlayerButtonEventReg.instance.inSkillCancel)
        {
            PlayerButtonEventReg.instance.inSkillCancel = false;
            return;
        }
        // Update's time-out and the finger lift both reach this point, and only the first to
        // arrive finds isWalkingAim true and fires.
        if (!isWalkingAim)
        {
            return;
        }
        if (skillJs.Js.isSlient)
        {
            return;
        }

        BeforeAttack();
        MgrMusic.Instance.SoundPlay(skillInfo.skillId);     //释放技能时的音效
        BaseMgrSingleton<MgrTasks>.Instance.RefreshSkillUseTask(skillInfo.skillId);

        isWalkingAim = false;
        // The stick stays disabled until a cooldown clock's callback re-enables it.
        skillJs.Js.SetEnable(false);
        float delay = 0f;
        // Holds under 1 s count as a tap; its CD clock starts after delay (delayBreak).
        if (walkingAimTime < 1)     //点击技能，几乎不留时间给瞄准效果
        {
            // With a continue time of 3 and a 0.4 s tap, the cooldown clock starts 2.9 s later
            // through delayBreak.
            delay = skillInfo.skillContinueTime - 0.1f;            
        }
        else
        {
            skillJs.skillClock.NeedShowClock(
            GetSkillCDTime(),
            playerCtrl.ppData.playerCoolCDRate, delegate()
            {
                skillJs.Js.SetEnable(true);
            });
        }
        // Started in both branches. With delay 0 it waits the minimum and starts no second clock.
        StartCoroutine(delayBreak(delay));
    }

    private IEnumerator delayBreak(float t)
    {
        yield return new WaitForSeconds(t);
        // A non-zero delay marks the tap path, whose cooldown clock starts only now.
        if (t != 0)
        {
            skillJs.skillClock.NeedShowClock(
                    GetSkillCDTime(),
                    playerCtrl.ppData.playerCoolCDRate, delegate()
                    {
                        skillJs.Js.SetEnable(true);
                    });
        }
    }

    /// <summary>
    /// 攻击模式需要特别检测的被动技能
    /// </summary>
    private void BeforeAttack()
    {
        // Runs passive 80004's default action before the skill fires, unless that passive is in
        // cooldown.
        if (playerCtrl.ppData.heroPassiveSkillID == 80004 && !playerCtrl.baseHeroPassiveSkill.inCD)
        {
            playerCtrl.baseHeroPassiveSkill.DefaultAction();    //释放技能时先触发英雄被动
        }
    }

    /// <summary>
    /// 检测被动技能，这些技能都是基于技能开火后触发的
    /// </summary>
    /// <param name="skillangle"></param>
    private void PassiveCheck(Vector3 skillangle, SkillParameterData skillpara)
    {
        if (playerCtrl.ppData.heroPassiveSkillID == 80010)
        {
            // Random.Range on ints returns 0–99, so n < 15 is a 15-in-100 chance.
            int n = UnityEngine.Random.Range(0, 100);
            if (n < 15)
            {
                StartCoroutine(ShotAgain(skillangle, skillpara));
            }
        }

    }

    private IEnumerator ShotAgain(Vector3 angle, SkillParameterData skillpara)
    {
        // The repeat fires 0.3 s after the first shot, and no gate check is made again before it.
        yield return new WaitForSeconds(0.3f);
        AimAttackAgain(angle, skillpara);
    }

    /// <summary>
    /// 多重弹道的发射方式
    /// </summary>
    /// <param name="skillAngle"></param>
    /// <param name="skillParaData"></param>
    public void AimAttackAgain(Vector3 skillAngle, SkillParameterData skillParaData)
    {
        // Reuses the first shot's parameter object, keeping its spawn position and angle, and
        // refreshes only the ID, scale, damage and speed. Ids not listed (e.g. 6004, 3102) send
        // nothing and log nothing.
        bool success = true;
        skillParaData.instanceID = playerCtrl.GetBulletID();
        skillParaData.skillID = skillInfo.skillId;
        skillParaData.isReflect = false;
        skillParaData.adjustScale = GetSkillScale();
        skillParaData.damageRate = GetSkillDamageRate();
        skillParaData.moveSpeedEveryFrame = GetSkillMoveSpeed();
        switch(skillInfo.skillId)
        {
            case 1001:
            case 2001:
            case 3001:
            case 3002:
            case 4003:
            case 4004:
            case 4101:
            case 6107:
            case 9007:
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(skillParaData.ToJson()));
                break;
            case 9001:
                StartCoroutine(delayShotMore(skillParaData));
                break;
            case 2103:
                skillParaData.step = 1;
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(skillParaData.ToJson()));
                skillParaData.step = 2;
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(skillParaData.ToJson()));
                break;
            case 7002:
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(skillParaData.ToJson()));
                break;
            case 1002:
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(skillParaData.ToJson()));
                break;
            case 2003:
            case 7001:
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(skillParaData.ToJson()));
                break;
            default:success = false;break;
        }
        if(success)
        {
            DebugGame.Log("触发！多重弹道！ID=" + skillInfo.skillId, DebugColor.Yellow);
        }
    }

    /// <summary>
    /// 设置技能状态为默认
    /// </summary>
    private IEnumerator AutoCountDownDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Still at step 2 after the delay means no second press came. The step is reset and a
        // cooldown clock starts with no callback.
        if(skillStep == 2)
        {
            skillStep = 1;
            skillJs.skillClock.NeedShowClock(
                    GetSkillCDTime(),
                    playerCtrl.ppData.playerCoolCDRate);
        }
    }
    #region 获取真实数据
    /// <summary>
    /// 获得技能CD时间
    /// </summary>
    /// <returns></returns>
    private float GetSkillCDTime()
    {
        // Copies of this skill's id in passiveSkillIdList count as levels, and level n reads the
        // n-th '|' value as a cut fraction. A 10 s base, "0.1|0.2|0.3" and two copies give 10 × (1
        // − 0.2) = 8 s.
        float cdTime = skillInfo.skillCDTimes;
        int num = 0;            //统计同一技能被动数量
        for (int i = 0; i < playerCtrl.ppData.passiveSkillIdList.Count; i++)
        {
            if (playerCtrl.ppData.passiveSkillIdList[i] == skillInfo.skillId)
            {
                num++;
            }
        }
        if (num > 0 && skillInfo.skillLevelUpCDValue != null)                //-70% 相当于0.3  的cd
        {
            string[] tempArray = skillInfo.skillLevelUpCDValue.Split('|');
            // A value without '|' splits into one entry and is ignored. The list also needs at
            // least as many entries as there are copies, because num − 1 indexes it.
            if (tempArray.Length > 1)
            {
                DebugGame.Log("触发技能加成减CD，缩减比例为：" + tempArray[num - 1], DebugColor.Yellow);
                // The clamp stops a cut above 1 from making the time negative; a cut of 1.5 gives
                // a factor of 0.
                cdTime = cdTime * Mathf.Clamp(1 - float.Parse(tempArray[num - 1]), 0, 60);
            }
        }

        return cdTime;
    }

    /// <summary>
    /// 获得技能伤害比例
    /// </summary>
    /// <returns></returns>
    private float GetSkillDamageRate()
    {
        float damageRate = 1f;
        int num = 0;            //统计同一技能被动数量
        for (int i = 0; i < playerCtrl.ppData.passiveSkillIdList.Count; i++)
        {
            if (playerCtrl.ppData.passiveSkillIdList[i] == skillInfo.skillId)
            {
                num++;
            }
        }
        if (num > 0 && skillInfo.skillLevelUpDamage != null)
        {
            string[] tempArray = skillInfo.skillLevelUpDamage.Split('|');
            if (tempArray.Length > 1)
            {
                DebugGame.Log("触发技能加成伤害，比例为：" + tempArray[num - 1], DebugColor.Yellow);
                // The entry is used as the rate itself. "1.2|1.5" with one copy gives 1.2, and no
                // copies gives 1.
                damageRate = float.Parse(tempArray[num - 1]);
            }
        }
        return damageRate;
    }

    /// <summary>
    /// 获得技能比例
    /// </summary>
    /// <returns></returns>
    private float GetSkillScale()
    {
        float adjustScale = 1;
        int num = 0;            //统计同一技能被动数量
        for (int i = 0; i < playerCtrl.ppData.passiveSkillIdList.Count; i++)
        {
            if(playerCtrl.ppData.passiveSkillIdList[i] == skillInfo.skillId)
            {
                num++;
            }
        }

        if (num > 0 && skillInfo.skillLevelUpScaleValue != null)
        {
            string[] tempArray = skillInfo.skillLevelUpScaleValue.Split('|');
            if (tempArray.Length > 1)
            {
                // The lower bound of 1 means the passive cannot shrink the skill; "0.8|1.3" with
                // one copy gives 1.
                adjustScale = Mathf.Clamp(float.Parse(tempArray[num - 1]), 1, 60);            
            }
        }

        return adjustScale;
    }

    private float GetSkillMoveSpeed()
    {
        float _moveSpeed = 0.2f;
        float _range = skillInfo.skillRange;
        float _destroyTime = skillInfo.skillDestroyTimes;
        int num = 0;            //统计同一技能被动数量
        for (int i = 0; i < playerCtrl.ppData.passiveSkillIdList.Count; i++)
        {
            if(playerCtrl.ppData.passiveSkillIdList[i] == skillInfo.skillId)
            {
                num++;
            }
        }

        // Range and destroy time get the same per-level bonuses as FinalSkillRange, and both are
        // clamped to 0–600.
        if (num > 0)
        {
            if (skillInfo.skillLevelUpDistance != null)
            {             
                string[] tempArray = skillInfo.skillLevelUpDistance.Split('|');
                if (tempArray.Length > 1)
                {
                    DebugGame.Log("触发技能距离加成，加成比例为：" + tempArray[num - 1], DebugColor.Yellow);
                    _range = Mathf.Clamp(float.Parse(tempArray[num - 1]) * _range, 0, 600);
                }
            }
            if (skillInfo.skillLevelUpDestroyTimeRate != null)
            {
                string[] tempAr = skillInfo.skillLevelUpDestroyTimeRate.Split('|');
                if (tempAr.Length > 1)
                {                    
                    DebugGame.Log("触发技能销毁时间加成，加成比例为：" + tempAr[num - 1], DebugColor.Yellow);
                    _destroyTime = Mathf.Clamp(float.Parse(tempAr[num - 1]) * _destroyTime, 0, 600);
                }
            }
        }
        // Per-frame speed is range / (destroy time × 33). Range 6 and destroy time 1 give about
        // 0.18; a destroy time of 0 makes the float division infinite.
        _moveSpeed = _range / (_destroyTime * 33);
        switch (skillInfo.skillId)
        {
            // 2003 doubles the speed and 7001 multiplies it by six, so 0.18 becomes about 1.09 for
            // 7001.
            case 2003: _moveSpeed *= 2.0f; break;
            case 7001: _moveSpeed *= 6; break;
        }
        return _moveSpeed;
    }

    /// <summary>
    /// 最终技能范围
    /// </summary>
    private float FinalSkillRange
    {
        // Recomputed on every read, scanning the passive list each time. Range 5 with "1.2|1.5"
        // and one copy gives 6, clamped to 0–600.
        get
        {
            float range = skillInfo.skillRange;

            int num = 0;            //统计同一技能被动数量
            for (int i = 0; i < playerCtrl.ppData.passiveSkillIdList.Count; i++)
            {
                if (playerCtrl.ppData.passiveSkillIdList[i] == skillInfo.skillId)
                {
                    num++;
                }
            }

            if (num > 0 && skillInfo.skillLevelUpDistance != null)
            {
                string[] tempArray = skillInfo.skillLevelUpDistance.Split('|');
                if (tempArray.Length > 1)
                {
                    DebugGame.Log("触发技能距离加成，加成比例为：" + tempArray[num - 1], DebugColor.Yellow);
                    range = Mathf.Clamp(float.Parse(tempArray[num - 1]) * range, 0, 600);
                }
            }

            return range;
        }
    }

    /// <summary>
    /// 获得最大射击次数
    /// </summary>
    /// <returns></returns>
    private int SkillShotMax()
    {
        // Starts from skillHitNum. With a bonus, the configured entry replaces the base rather
        // than adding to it, clamped to 1–100, so "3|5" with two copies gives 5.
        int _max = skillInfo.skillHitNum;
        int num = 0;
        for (int i = 0; i < playerCtrl.ppData.passiveSkillIdList.Count; i++)
        {
            if (playerCtrl.ppData.passiveSkillIdList[i] == skillInfo.skillId)
            {
                num++;
            }
        }

        if (num > 0 && skillInfo.skillLevelUpShotMax != null)
        {
            string[] tempArray = skillInfo.skillLevelUpShotMax.Split('|');
            if (tempArray.Length > 1)
            {
                DebugGame.Log("触发技能射击次数或弹射次数加成，加成为：" + tempArray[num - 1], DebugColor.Yellow);
                _max = Mathf.Clamp(int.Parse(tempArray[num - 1]), 1, 100);
            }
        }
        return _max;
    }
    #endregion
}

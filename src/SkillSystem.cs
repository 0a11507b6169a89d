/*
 * Runs one pooled skill object, such as a bullet, a tracking shot, a bouncing shot, an area, or a
 * projectile that flies out and comes back, from the moment a Start method configures it until its
 * PoolTick sends it back to the pool. StartMove, Start_CircleSkill or Start_CircleRoundSkill copy
 * in a SkillSystemPara, scale its damage, choose a fly state and arm the pool timer. FixedUpdate
 * then steers and moves the object on each physics step. The trigger callbacks decide hits.
 * Damage, reflection and follow-up spawns are computed only on the Photon master client and shared
 * with the other clients through RPCs, while those clients only count down bullet hits. Per-target
 * tick timers, the trace target and the pending reflection live in fields that OnDisable resets,
 * so a pooled instance can be reused.
 */
using System;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using IO.Operations;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 技能系统，玩家状态脚本。附在要释放技能的物体上
///
/// </summary>
public class SkillSystem : MonoBehaviour
{
    /// <summary>
    /// The active parameter set. Each Start method replaces it, and during the object's life its
    /// damage, hitTimes, speed, needFly, targetPos and skillDamageType are changed in place by the
    /// methods below.
    /// </summary>
    public SkillSystemPara SSP = new SkillSystemPara();
    /// <summary>
    /// The caster, taken from SSP.shotPC by the Start methods. Most damage, RPC and reflection
    /// paths dereference it directly, so it must be set before any trigger fires.
    /// </summary>
    [HideInInspector] public PlayerCtrl fromPC;
    /// <summary>
    /// Chooses the steering branch in FixedUpdate. Normal means no steering and a plain forward
    /// move. Stop blocks translation. Waitting matches no steering branch, so only needFly decides
    /// movement.
    /// </summary>
    private FlyState flyState;
    //反射需要用到的数据 包含反射之后的功能
    bool waittingNextStep = false; //等待下一次子弹计算发射角度 散弹子弹子弹方向
    /// <summary>
    /// 为追踪技能锁定的目标
    /// </summary>
    [HideInInspector] public PlayerCtrl tracePlayer_T = null;
    bool lockSkill = false; //锁定技能 = true 同一颗子弹的不同弹片 不会重复触发远程圆形技能

    private bool inRangeChosen = false;//是否检索范围技能
    /// <summary>
    /// Set when skill 2103 touches a wall. CircleFly reads it every frame to run its curve index
    /// backwards instead of forwards.
    /// </summary>
    private bool touchWall = false;//碰到墙壁
    [HideInInspector]
    public TrailPoolTick myTrailTick = null;//拖尾追踪
    /// <summary>
    /// Distance left on the outward leg. Start_CircleRoundSkill sets it from FinalSkillRange, and
    /// FixedUpdate subtracts speed.z from it on each step. Skill 2003 also uses it as the length of
    /// its new leg after a wall reflection.
    /// </summary>
    private float circleRoundDistance = 0;
    /// <summary>
    /// 基础技能
    /// </summary>
    [HideInInspector] private List<SkillEffect> skillEffectList = new List<SkillEffect>();
    /// <summary>
    /// When false, FixedUpdate returns at once. SetEnable and OnEnable set it to true, and
    /// OnDisable sets it to false.
    /// </summary>
    [HideInInspector]
    public bool Enable = false;
    /// <summary>
    /// Seconds gathered per PlayerID since that player's last tick in an OnTriggerStay area. An
    /// entry is created on first contact and kept until OnDisable, because OnTriggerExit does
    /// nothing.
    /// </summary>
    private Dictionary<int, float> continueHitCounterDic = new Dictionary<int, float>();
    /// <summary>
    /// Number of ticks already applied per PlayerID. It lets the first tick carry skill effects or
    /// extra damage while later ticks do not.
    /// </summary>
    private Dictionary<int, int> continuehitTimesCounterDic = new Dictionary<int, int>();
    /// <summary>
    /// Table row for SSP.skillID, looked up by every Start method. It supplies range, lifetime,
    /// values and rates. Several paths check it for null before use.
    /// </summary>
    private RefSkillInfo _refSkillInfo = null;//技能信息
    /// <summary>
    /// Direction handed over by DoReflect. The next FixedUpdate applies it once and then clears it
    /// back to zero.
    /// </summary>
    Vector3 reflectDirV3 = Vector3.zero;
    /// <summary>
    /// Reset to -1 half a second after DoReflect and again in OnDisable.
    /// </summary>
    int reflectID = -1;
    [HideInInspector]
    public int tracePlayerID = -1;
    [HideInInspector]
    public int lastTracePlayerID=-1;
    /// <summary>
    /// Collider radius read in StartMove for bullet skills. It is multiplied by
    /// transform.localScale.x to size the wall SphereCasts used by the reflection and split logic.
    /// </summary>
    private float spColliderRadius = 0.1f;
    /// <summary>
    /// PlayerIDs already hit by a Skill_Once area in OnTriggerStay, so each player is processed
    /// only once per life of the object. It is cleared in OnDisable.
    /// </summary>
    List<int> hitIdList = new List<int>();
    /// <summary>
    /// Rotation blend factor for skill 7001 on its way back. delayReturn sets it to 0.05, and
    /// FixedUpdate eases it toward 0.7.
    /// </summary>
    private float tempLerpRate = .1f;
	#region Photon
    /// <summary>
    /// 是否房主客户端
    /// </summary>
    public static bool InAttackClient
    {
        get
        {
            // Only the Photon master client computes damage, reflection and splits. The other
            // clients only see the results through RPCs, apart from the local hitTimes countdown
            // for bullets.
            if (PhotonNetwork.isMasterClient)
            {
                return true;
            }
            return false;
        }
    }
    #endregion
	
    /// <summary>
    /// 飞行
    /// </summary>
    void FixedUpdate()
    {
        // An object that is disabled, or not yet started, neither steers nor moves.
        if (!Enable)
        {
            return;
        }
        if (flyState != FlyState.Normal)
        {
            if (flyState == FlyState.TraceTarget)
            {
                // While the locked target exists and has health left, the object turns to face it,
                // and the forward Translate below carries it there. If the target is gone, only
                // Skill_Trace objects return to the pool at once. Other damage types, such as
                // bounce, keep flying along their last heading.
                if (tracePlayer_T != null && tracePlayer_T.Health > 0)
                {
                    transform.LookAt(tracePlayer_T.transform);
                }
                else
                {
                    if (SSP.skillDamageType == SkillDamageType.Skill_Trace)
                    {
                        GetComponent<PoolTick>().DestorySelf(0f);
                        DebugGame.LogWarning("追踪技能对象为空，或已死亡。结束追踪并销毁！", DebugColor.Null);
                    }
                }
            }
            else if (flyState == FlyState.GotoTarget)
            {
                // The steps taken are counted in units of speed.z, because Translate moves by
                // SSP.speed in local space on each step. Example: range 10 with speed.z 0.5 drops
                // below 0.1 on the 20th step, where 10 - 20*0.5 = 0.
                circleRoundDistance -= SSP.speed.z;
                if (circleRoundDistance < 0.1f)
                {
                    // On arrival, skill 2003 turns toward the caster and starts its return. Skill
                    // 7001 waits for 1.5 s in place, because delayReturn clears needFly, and then
                    // returns. Any other ID stays in GotoTarget and goes on counting down.
                    switch (SSP.skillID)
                    {
                        case 2003:
                            flyState = FlyState.ReturnToPC;
                            transform.LookAt(fromPC.transform);
                            break;
                        case 7001:
                            flyState = FlyState.Waitting;
                            StartCoroutine(delayReturn(1.5f));
                            break;
                    }
                }
                else
                {
                    // Skill 7001 keeps the heading it got at launch. Every other ID re-aims at
                    // SSP.targetPos on each step, which is how a targetPos moved by the 2003 wall
                    // reflection takes effect.
                    if (SSP.skillID != 7001)
                    {
                        transform.LookAt(SSP.targetPos);
                    }
                }
            }
            else if (flyState == FlyState.ReturnToPC)
            {
                // Reaching within 0.5 units of the caster ends the return trip. The state goes
                // back to Normal and the object returns to the pool at once.
                if (Vector3.Distance(transform.position, fromPC.transform.position) < 0.5)
                {
                    flyState = FlyState.Normal;
                    GetComponent<PoolTick>().DestorySelf(0);
                }
                else
                {
                    switch (SSP.skillID)
                    {
                        case 2003:
                            transform.LookAt(fromPC.transform);
                            break;
                        case 7001:
                            // The blend factor moves 10% of the way toward 0.7 on each step. From
                            // 0.05 it becomes 0.05 + 0.1*0.65 = 0.115, so the turn toward the
                            // caster starts soft and tightens over the next steps.
                            tempLerpRate = Mathf.Lerp(tempLerpRate, .7f, 0.1f);
                            Quaternion lookRotation = Quaternion.LookRotation(fromPC.transform.position - transform.position);
                            transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, tempLerpRate);
                            break;
                    }
                }
            }
        }
        // Objects with needFly move forward by SSP.speed in local space on each fixed step. While
        // a reflection is pending, or the state is Stop, the step only applies a stored reflect
        // direction and does not move, so the object turns one step before it leaves the new
        // position.
        if (SSP.needFly)
        {
            if (!waittingNextStep && flyState != FlyState.Stop)
            {
                transform.Translate(SSP.speed, Space.Self);
            }
            else
            {
                if (reflectDirV3 != Vector3.zero)
                {
                    waittingNextStep = false;
                    transform.rotation = Quaternion.LookRotation(reflectDirV3);
                    reflectDirV3 = Vector3.zero;
                }
            }
        }

    }


    /// <summary>
    /// 设置技能效果列表
    /// </summary>
    public void SetEffect(List<SkillEffect> _se)
    {
        // Stores the list passed in. OnDamage and the 3101 tick use those entries directly, and
        // the 3101 path writes shoterID into them.
        skillEffectList = _se;
    }

    /// <summary>
    /// Set-up for flying skills. The damage scaling order is guild double, then the survival
    /// passive, then damageRate. Example: 100 becomes 200 with IsOpenGuid 1. At half health with
    /// passive 80001 the rate is 1.5, giving 300. A damageRate of 1.2 then gives 360. Skill 1002
    /// skips the damageRate step here.
    /// </summary>
    public void StartMove(SkillSystemPara ssp)
    {
        flyState = FlyState.Normal;
        SSP = ssp;
        fromPC = SSP.shotPC;
        _refSkillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(SSP.skillID);
        #region 公会战特殊计算伤害 双倍伤害
        if (MgrLogin.Instance.UserInfo.IsOpenGuid == 1)
        {
            SSP.damage *= 2;
        }
        #endregion
        #region 生存专精加成
        if (fromPC != null)
        {
            if (fromPC.ppData.heroPassiveSkillID == 80001)
            {
                // At full health the rate is 1, and it grows toward 2 as health drops. Example:
                // 300 of 1200 health gives 2 - 0.25 = 1.75. The (int) cast truncates the result.
                float rate = 2f - (float)fromPC.Health / fromPC.ppData.playerMaxHealth;
                SSP.damage = (int)(SSP.damage * rate);
            }
        }
        #endregion
        #region 计算技能加成伤害
        if (SSP.skillID != 1002)
        {
           
                SSP.damage = Mathf.RoundToInt(SSP.damage * SSP.damageRate);
            
        }
        #endregion
        // Bullets record their sphere radius for the later wall SphereCasts. A bullet without a
        // SphereCollider keeps the default 0.1 and only logs the problem.
        if (SSP.skillDamageType ==SkillDamageType.Skill_Bullet)
        {
            SphereCollider spColl = GetComponent<SphereCollider>();
            if (spColl != null)
            {
                spColliderRadius = spColl.radius;
            }
            else
            {
                DebugGame.Log("子弹型技能未使用圆形碰撞体!", DebugColor.Red);
            }
        }
        // A trace shot with a tracePlayerID other than 0 steers toward its target. Otherwise it
        // flies straight, with needFly forced on.
        if (SSP.skillDamageType == SkillDamageType.Skill_Trace)
        {
            if (tracePlayerID != 0)
            {
                flyState = FlyState.TraceTarget;
            }
            else
            {
                flyState = FlyState.Normal;
                SSP.needFly = true;
            }
        }
        // The pool timer is armed with stayTime. For the listed hit types, and for skill 3102,
        // SkillActionOnDestroy is registered so that the hit effect or trail cleanup runs when the
        // object expires.
        PoolTick pt = GetComponent<PoolTick>();
        if (pt != null)
        {
            pt.SetSelfBS(this);
            pt.DestorySelf(SSP.stayTime);
            switch (SSP.hitType)
            {
                case HitPoolType.SKILL_ID_1001:
                case HitPoolType.SKILL_ID_1002:
			    case HitPoolType.SKILL_ID_2001:
                case HitPoolType.SKILL_ID_4004:
                case HitPoolType.SKILL_ID_3002:
                case HitPoolType.SKILL_ID_4003_1:
                case HitPoolType.SKILL_ID_9001:
                    pt.SetDelegate(SkillActionOnDestroy);
                    break;
            }
            switch (SSP.skillID)
            {
                case 3102:
                    pt.SetDelegate(SkillActionOnDestroy);
                    break;
            }
        }
        else
        {
            DebugGame.LogError("未使用对象池对象请检查!");
        }
    }

    /// <summary>
    /// Set-up for areas spawned in place, including the areas CreateOneHitEffect builds. The
    /// scaling is the same as in StartMove, except that damageRate always applies and the passive
    /// divides by fromPC.maxHealth. No fly state beyond Normal is chosen here.
    /// </summary>
    public void Start_CircleSkill(SkillSystemPara ssp)
    {
        flyState = FlyState.Normal;
        SSP = ssp;
        fromPC = SSP.shotPC;
        _refSkillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(SSP.skillID);
        #region 公会战特殊计算伤害 双倍伤害
        if (MgrLogin.Instance.UserInfo.IsOpenGuid == 1)
        {
            SSP.damage *= 2;
        }
        #endregion
        #region 生存专精加成
        if (fromPC != null)
        {
            if (fromPC.ppData.heroPassiveSkillID == 80001)
            {
                float rate = 2f - (float)fromPC.Health / fromPC.maxHealth;
                SSP.damage = (int)(SSP.damage * rate);
            }
        }
        #endregion
        #region 计算技能加成伤害
        SSP.damage = Mathf.RoundToInt(SSP.damage * SSP.damageRate);
        #endregion
        PoolTick pt = GetComponent<PoolTick>();
        if (pt != null)
        {
            pt.SetSelfBS(this);
            pt.DestorySelf(ssp.stayTime);
            switch (SSP.hitType)
            {
                case HitPoolType.SKILL_ID_6108:
                    // Skill 6108 spawns its secondary area through SkillSccondAction, a coroutine
                    // with zero delay, rather than inline.
                    SkillSccondAction(0f);
                    break;
                case HitPoolType.SKILL_ID_2102:
                case HitPoolType.SKILL_ID_1003:
                    pt.SetDelegate(SkillActionOnDestroy);
                    // Types 2102 and 1003 show their first child. For a local player on a
                    // different side it is hidden again after 1 s. With no local player, it stays
                    // visible.
                    transform.GetChild(0).gameObject.SetActive(true);
                    if (PlayerCtrl.LocalPlayerInstance != null && PlayerCtrl.LocalPlayerInstance.SideID != SSP.sideID)
                    {
                        SetDelayInvisiable(1f);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Set-up for the skills that go out to a point and come back. Here the passive and damageRate
    /// are applied before the guild double. Example: 100 at half health gives 150, damageRate 1.2
    /// gives 180, and the double gives 360. The starting distance and heading come from
    /// FinalSkillRange and targetPos.
    /// </summary>
    public void Start_CircleRoundSkill(SkillSystemPara ssp)
    {
        SSP = ssp;

        fromPC = SSP.shotPC;
        _refSkillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(SSP.skillID);
        #region 生存专精加成
        if (fromPC != null)
        {
            if (fromPC.ppData.heroPassiveSkillID == 80001)
            {
                float rate = 2f - (float)fromPC.Health / fromPC.maxHealth;
                SSP.damage = (int)(SSP.damage * rate);
            }
        }
        #endregion
        #region 计算技能加成伤害
        SSP.damage = Mathf.RoundToInt(SSP.damage * SSP.damageRate);
        #endregion
        #region 公会战特殊计算伤害 双倍伤害
        if (MgrLogin.Instance.UserInfo.IsOpenGuid == 1)
        {
            SSP.damage *= 2;
        }
        #endregion
        circleRoundDistance = FinalSkillRange();
        transform.LookAt(SSP.targetPos);
        flyState = FlyState.GotoTarget;
        if (GetComponent<PoolTick>() != null)
        {
            // The lifetime comes from the table, except for skill 2003, which gets 60 s. Its
            // return leg is then normally ended by the proximity check in FixedUpdate rather than
            // by the timer.
            float time = _refSkillInfo.skillDestroyTimes;
            if (SSP.skillID == 2003)
            {
                time = 60;
            }
            GetComponent<PoolTick>().SetSelfBS(this);
            GetComponent<PoolTick>().DestorySelf(time);
        }
        else
        {
            DebugGame.LogError("未使用对象池对象请检查");
        }
    }

    /// <summary>
    /// The collider is switched off at once and switched back on after the delay. When outParent is
    /// true, the object is first reparented under fromPC.effectStay_T.
    /// </summary>
    public void DelayActiveSkill(float time, bool outParent = true)
    {
        GetComponent<Collider>().enabled = false;
        StartCoroutine(delayActiveSkill(time, outParent));
    }

    IEnumerator delayActiveSkill(float time, bool outSide)
    {
        yield return new WaitForSeconds(time);
        if (outSide)
            transform.SetParent(fromPC.effectStay_T);
        GetComponent<Collider>().enabled = true;
    }
    /// <summary>
    /// 反弹处理后执行
    /// </summary>
    /// <param name="newPos"></param>
    /// <param name="newDir"></param>
    public void DoReflect(Vector3 newPos, Vector3 newDir)
    {

        // Places the object at the reflected position and sets it waiting. The next FixedUpdate
        // turns it to newDir instead of moving it, and reflectID is cleared 0.5 s later.
        transform.position = newPos;
        reflectDirV3 = newDir;
        waittingNextStep = true;
        StartCoroutine(resetReflectID());
    }

    IEnumerator resetReflectID()
    {
        yield return new WaitForSeconds(.5f);
        reflectID = -1;
    }

    /// <summary>
    /// Finishes one bounce hop. On the master client, the player just hit takes the bounce damage
    /// here, because the bounce branch of OnTriggerEnter only picks the next target. A negative
    /// nextid ends the chain. Otherwise the object traces the new player, and lockSkill is cleared
    /// so that player's contact can start the next hop. An unknown id sends the object back to the
    /// pool.
    /// </summary>
    public void DoBounce(int lastHitID, int nextid)
    {
        PlayerCtrl tempPlayer = RoomDataManager.instance.GetPlayerCtrl(lastHitID);
        if (tempPlayer != null && InAttackClient)
        {
            tempPlayer.OnDamage(SSP.damage, fromPC.PlayerID, skillEffectList, SSP.skillID, fromPC.transform);
        }
        lastTracePlayerID = nextid;
        if (nextid < 0)
        {
            return;
        }
        tracePlayerID = nextid;
        flyState = FlyState.TraceTarget;
        tracePlayer_T = RoomDataManager.instance.GetPlayerCtrl(nextid);
        if (tracePlayer_T == null)
        {
            DebugGame.LogError("不存在玩家ID，请检查！");
            GetComponent<PoolTick>().DestorySelf(0);
        }
        lockSkill = false;
    }

    /// <summary>
    /// Player contacts go through reflection first and then damage by damage type, on the master
    /// client only. Other clients only count down bullet hits. Wall-type tags run per-skill wall
    /// behaviour. Weapon and Reflect contacts do nothing.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject != null)
        {
            if (other.CompareTag("Player"))
            {
                PlayerCtrl pc = other.gameObject.GetComponent<PlayerCtrl>();
                if (pc != null && fromPC != null)
                {
                    #region 可攻击
                    if (InAttackClient)
                    {
                        // Reflection needs a reflecting target, an instance that has not already
                        // been reflected, a target on a different side from the caster, and a
                        // skill record in the table.
                        if (pc.IsReflect || pc.IsSuperReflect)
                        {
                            if (!SSP.isReflected)
                            {
                                if (pc.SideID != fromPC.SideID)
                                {
                                    RefSkill refSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(SSP.skillID);
                                    if (refSkill != null)
                                    {

                                        // Projectile skills are cast again from the reflector back
                                        // toward the caster, as a new instance id marked
                                        // isReflect. CanReflect decides per instance, skill and
                                        // caster whether this contact may reflect.
                                        if (refSkill.tag.Contains(SkillTag.Projectile.ToString()))
                                        {
                                            if (pc.CanReflect(SSP.instanceID, SSP.skillID, fromPC.PlayerID))
                                            {
                                                SkillParameterData spd = new SkillParameterData();
                                                spd.skillID = SSP.skillID;
                                                
                                                spd.isReflect = true;
                                                spd.instanceID = pc.GetBulletID();
                                                // Despite its name, this is the direction vector
                                                // from the reflector to the caster. Only its euler
                                                // angles from LookRotation become the new skill
                                                // angle.
                                                Vector3 tempEulerAngle = fromPC.transform.position - pc.transform.position;
                                                Vector3 eulerA = Quaternion.LookRotation(tempEulerAngle).eulerAngles;
                                                //这里都是子弹型技能
                                                if (_refSkillInfo != null)
                                                {
                                                    // The recast starts at the reflector's own
                                                    // horizontal shot-point distance, measured along the
                                                    // direction to the caster, at the reflector's centre
                                                    // height. Example: a shot point 0.8 units from the
                                                    // centre puts the spawn 0.8 units toward the caster.
                                                    Vector3 tempPos = new Vector3(pc.bulletShotPoint_T.position.x, pc.transform.position.y, pc.bulletShotPoint_T.position.z);
                                                    float radio = Vector3.Distance(tempPos, pc.transform.position);
                                                    spd.bornV3 = pc.transform.position + tempEulerAngle.normalized * radio;
                                                    spd.skillAngle = eulerA;
                                                    switch (SSP.skillID)
                                                    {
                                                        // Skill 4001 is cast locally through the reflector's
                                                        // base skill event, which is created first if
                                                        // missing, and no RPC is sent.
                                                        case 4001:
                                                            if (!pc.baseSkillEventDic.ContainsKey(SSP.skillID))
                                                            {
                                                                pc.InitBaseEventWithID(SSP.skillID);
                                                            }
                                                            pc.baseSkillEventDic[SSP.skillID].SkillActionLocal(spd);
                                                            break;
                                                        case 7001:
                                                        case 2003:
                                                            RefSkillInfo temp_RefSkillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(SSP.skillID);
                                                            // Out-and-back skills need a target point beyond the
                                                            // spawn radius. A table range under 0.5 logs an
                                                            // error and leaves OnTriggerEnter entirely, so no
                                                            // damage is applied for this contact.
                                                            if (temp_RefSkillInfo.skillRange < 0.5f)
                                                            {
                                                                DebugGame.LogError(SSP.skillID + "技能设置距离过短请检查！");
                                                                return;
                                                            }
                                                            Vector3 item = pc.transform.position + tempEulerAngle.normalized * (temp_RefSkillInfo.skillRange + radio);
                                                            spd.targetPos = item;
                                                            spd.stayTime = temp_RefSkillInfo.skillDestroyTimes;
                                                            pc.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(spd.ToJson()));
                                                            break;
                                                        case 7002:
                                                            // Skill 7002 carries the table's skillHitNum as its
                                                            // step. ShotAgain lowers that step by one for each
                                                            // split at a wall.
                                                            spd.step = _refSkillInfo.skillHitNum;
                                                            pc.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(spd.ToJson()));
                                                            break;
                                                        // Skill 2103 is broadcast twice with the same target
                                                        // point, first with step 1 and then with step 2.
                                                        case 2103:
                                                            RefSkillInfo temp_RefSkill2103 = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(SSP.skillID);
                                                            Vector3 item2103 = pc.transform.position + tempEulerAngle.normalized * (temp_RefSkill2103.skillRange + radio);
                                                            spd.targetPos = item2103;
                                                            spd.step = 1;
                                                            pc.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(spd.ToJson()));
                                                            spd.step = 2;
                                                            pc.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(spd.ToJson()));
                                                            break;
                                                        case 1002:
                                                            // Skill 1002 uses fixed shape values: distance 10,
                                                            // radius 0.5, width 25, and a center set to the yaw
                                                            // toward the caster in whole degrees.
                                                            spd.distance = 10;
                                                            spd.radius = .5f;
                                                            spd.center = (int)eulerA.y;
                                                            spd.width = 25;
                                                            pc.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(spd.ToJson()));
                                                            break;
                                                        case 9001:
                                                            MyGameManager.Instance.CustomSkill9001(spd, pc);
                                                            break;
                                                        default:
                                                            pc.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(spd.ToJson()));
                                                            break;
                                                    }
                                                }
                                            }
                                            // A plain reflector ends processing here. The caster
                                            // broadcasts RPC_DestroyBullet2 for this instance, and
                                            // the return skips the damage switch, so a reflected
                                            // projectile does no damage to the reflector.
                                            if (pc.IsReflect)
                                            {
                                                if (GetComponent<PoolTick>() != null)
                                                {
                                                    //销毁技能让发射者表现一下子弹销毁，达到反射的效果
                                                    fromPC.photonView.RPC("RPC_DestroyBullet2", PhotonTargets.All, SSP.skillID, SSP.instanceID);
                                                }
                                                return;
                                            }
                                        }
                                        // Super reflection covers any skill without the Channel or
                                        // Move tag whose damage is above zero. The recast starts
                                        // at the reflector's position unless the skill case below
                                        // moves it.
                                        if (pc.IsSuperReflect)
                                        {
                                            if (!refSkill.tag.Contains(SkillTag.Channel.ToString()))
                                            {
                                                if (!refSkill.tag.Contains(SkillTag.Move.ToString()))
                                                {
                                                    if (SSP.damage > 0)
                                                    {
                                                        if (pc.CanReflect(SSP.instanceID, SSP.skillID, fromPC.PlayerID))
                                                        {
                                                            SkillParameterData spd = new SkillParameterData();
                                                            spd.skillID = SSP.skillID;
                                                            spd.isReflect = true;
                                                            spd.instanceID = pc.GetBulletID();
                                                            Vector3 tempEulerAngle = fromPC.transform.position - pc.transform.position;
                                                            Vector3 eulerA = Quaternion.LookRotation(tempEulerAngle).eulerAngles;
                                                            if (_refSkillInfo != null)
                                                            {
                                                                spd.bornV3 = pc.transform.position;
                                                                spd.skillAngle = eulerA;
                                                                switch (SSP.skillID)
                                                                {
                                                                    case 2102:
                                                                    case 1003:
                                                                        // Skills 2102 and 1003 are recast from the
                                                                        // reflector's centre at the height of its shot
                                                                        // point.
                                                                        spd.bornV3 = new Vector3(pc.transform.position.x, pc.bulletShotPoint_T.position.y, pc.transform.position.z);
                                                                        pc.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(spd.ToJson()));
                                                                        break;
                         						                    case 6106:
                                                                    case 6104:
                                                                    case 2104://船老大的大招
                                                                    case 4005:
                                                                        pc.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(spd.ToJson()));
                                                                        break;
                                                                    case 6107:
                                                                    case 4101:
                                                                    case 9007:
                                                                        // These IDs use the same shot-point radius offset
                                                                        // toward the caster as the projectile case.
                                                                        Vector3 temppos = new Vector3(pc.bulletShotPoint_T.position.x, pc.transform.position.y, pc.bulletShotPoint_T.position.z);
                                                                        float dis = Vector3.Distance(temppos, pc.transform.position);
                                                                        spd.bornV3 = pc.transform.position + tempEulerAngle.normalized * dis;
                                                                        pc.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(spd.ToJson()));
                                                                        break;
                                                                    case 4007:
                                                                    case 3005:
                                                                    case 7003://范围技能
                                                                        // Range skills land on the caster when the caster is
                                                                        // within range, and otherwise at maximum range along
                                                                        // the line toward the caster. Example: range 6 with
                                                                        // the caster 10 away puts the spawn 6 units toward
                                                                        // the caster. The height comes from
                                                                        // CircleAimTarget_T.
                                                                        if (Vector3.Distance(fromPC.transform.position, pc.transform.position) < _refSkillInfo.skillRange)
                                                                        {
                                                                            spd.bornV3 = new Vector3(fromPC.transform.position.x, pc.CircleAimTarget_T.position.y, fromPC.transform.position.z);
                                                                        }
                                                                        else
                                                                        {
                                                                            Vector3 tmpPos = pc.transform.position + tempEulerAngle.normalized * _refSkillInfo.skillRange;
                                                                            spd.bornV3 = new Vector3(tmpPos.x, pc.CircleAimTarget_T.position.y, tmpPos.z);
                                                                        }
                                                                        pc.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(spd.ToJson()));
                                                                        break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        #region 可攻击事件

                        // After super reflection there is no return, so the damage below still
                        // applies to the reflector.
                        switch (SSP.skillDamageType)
                        {
                            case SkillDamageType.Skill_Bullet:
                                // A bullet hits any player whose side differs from SSP.sideID.
                                // hitTimes is counted down before RPC_DestroyBullet carries it to
                                // all clients. Skill 3102 also pulls the caster toward the hit
                                // point with a Haul effect valued at speed.z.
                                if (pc.SideID != SSP.sideID)
                                {
                                    SSP.hitTimes--;
                                    DebugGame.Log(SSP.skillID + "技能伤害 damage =" + SSP.damage, DebugColor.Custom_PurplePlus);
                                    pc.OnDamage(SSP.damage, fromPC.PlayerID, skillEffectList, SSP.skillID, fromPC.transform);
                                    if (fromPC != null)
                                    {
                                        if (SSP.skillID == 3102)
                                        {
                                            SkillEffect tempModel = new SkillEffect();
                                            tempModel.targetPos = pc.transform.position;
                                            tempModel.skillId = 3102;
                                            tempModel.effectValue = SSP.speed.z;
                                            tempModel.effectType = SkillEffectType.Haul;
                                            fromPC.HaulStateAddFromOutSide(tempModel);
                                        }
                                        fromPC.photonView.RPC("RPC_DestroyBullet", PhotonTargets.All, SSP.skillID, SSP.instanceID, SSP.hitTimes);
                                    }
                                    else
                                    {
                                        DestroyBulletByRPC();
                                    }
                                }
                                break;
                            case SkillDamageType.Skill_Once:
                                // Same-side contacts take no damage. Skill 6103 multiplies every
                                // RecoverHP entry's effectValue by 5 in the list returned by
                                // GetSelfSkillEffectList and applies it with zero damage. Skills
                                // 6107 and 2103 heal allies other than the caster.
                                if (pc.SideID == SSP.sideID)
                                {
                                    switch (SSP.skillID)
                                    {
                                        case 6103:
                                            List<SkillEffect> skilleffectList = pc.GetSelfSkillEffectList(SSP.skillID);
                                            for (int i = 0; i < skilleffectList.Count; i++)
                                            {
                                                if (skilleffectList[i].effectType == SkillEffectType.RecoverHP)
                                                {
                                                    skilleffectList[i].effectValue *= 5;
                                                }
                                            }
                                            pc.OnDamage(0, fromPC.PlayerID, skilleffectList, SSP.skillID, fromPC.transform);
                                            pc.photonView.RPC("RPC_HitEffectShow", PhotonTargets.All, pc.transform.position, SSP.hitType, fromPC.PlayerID);
                                            break;
                                        case 6107:
                                        case 2103:
                                            if (pc.PlayerID != fromPC.PlayerID)
                                            {
                                                // The heal is half the damage, rounded up. Example:
                                                // 45 damage heals CeilToInt(22.5) = 23.
                                                pc.photonView.RPC("RPC_AddHP", PhotonTargets.All, Mathf.CeilToInt(SSP.damage * 0.5f), fromPC.PlayerID);
                                            }
                                            break;
                                    }
                                }
                                else
                                {
                                    #region 可能还有不同技能作用的方式 
                                    DebugGame.Log(SSP.skillID + "技能伤害 damage =" + SSP.damage, DebugColor.Custom_PurplePlus);
                                    // Skill 7003 deals five times its damage. Skills 6103 and 6108
                                    // skip the general hit. Skill 6108 damages only through its
                                    // secondary area, which carries hitType SKILL_ID_6108_1 as set
                                    // in CreateOneHitEffect.
                                    int damageValue = SSP.damage;
                                    if (SSP.skillID == 7003)
                                    {
                                        damageValue *= 5;
                                    }
                                    if (SSP.skillID != 6103&&SSP.skillID !=6108)
                                    {
                                        pc.OnDamage(damageValue, fromPC.PlayerID, skillEffectList, SSP.skillID, fromPC.transform);
                                        pc.photonView.RPC("RPC_HitEffectShow", PhotonTargets.All, pc.transform.position, SSP.hitType, fromPC.PlayerID);
                                    }
                                    if (SSP.skillID == 6108)
                                    {
                                        if (SSP.hitType == HitPoolType.SKILL_ID_6108_1)
                                        {
                                            pc.OnDamage(damageValue, fromPC.PlayerID, skillEffectList, SSP.skillID, fromPC.transform);
                                            pc.photonView.RPC("RPC_HitEffectShow", PhotonTargets.All, pc.transform.position, SSP.hitType, fromPC.PlayerID);
                                        }
                                    }
                                    #endregion
                                }
                                break;
                            case SkillDamageType.Skill_Bounce:
                                // The first enemy touched becomes the locked target when none is
                                // set. Only a contact with that player triggers a hop, and
                                // lockSkill holds further hops off until DoBounce clears it.
                                if (pc.SideID != SSP.sideID && tracePlayerID < 0)
                                {
                                    tracePlayerID = pc.PlayerID;
                                }
                                if (pc.SideID != SSP.sideID && !lockSkill&& tracePlayerID==pc.PlayerID)
                                {
                                    lockSkill = true;
                                    SSP.hitTimes--;
									RaycastHit[] raycastHits;
                                    // The search sweeps a sphere of radius 7, starting 5 units
                                    // above the player just hit and moving 5 units down, on the
                                    // Player layer. It keeps the closest living enemy other than
                                    // that player. The starting bound of 100 is never reached
                                    // within this radius.
                                    float maxRadio = 7;
                                    Vector3 tmpCenterPos = pc.transform.position;
                                    DebugGame.DrawLine(tmpCenterPos + new Vector3(-maxRadio, 0, 0), tmpCenterPos + new Vector3(maxRadio, 0, 0), Color.red, 2);
                                    DebugGame.DrawLine(tmpCenterPos + new Vector3(0, 0, -maxRadio), tmpCenterPos + new Vector3(0, 0, maxRadio), Color.red, 2);
                                    raycastHits = Physics.SphereCastAll(tmpCenterPos + new Vector3(0, 5, 0), maxRadio, Vector3.down, 5, 1 << LayerMask.NameToLayer("Player"));
                                    float maxShortRadio = 100;
                                    PlayerCtrl hitPlayer = null;
									if (raycastHits.Length > 0)
                                    {
                                        for (int i = 0; i < raycastHits.Length; i++)
                                        {
                                            PlayerCtrl playerCtrl = raycastHits[i].transform.GetComponent<PlayerCtrl>();
                                            if (playerCtrl != null)
                                            {
                                                if (playerCtrl.PlayerID != pc.PlayerID)
                                                {
                                                    if (playerCtrl.SideID != SSP.sideID)
                                                    {
                                                        if (!playerCtrl.HasDead)
                                                        {
                                                            float addRadio = Vector3.Distance(pc.transform.position, playerCtrl.transform.position);
                                                            if (addRadio < maxShortRadio)
                                                            {
                                                                maxShortRadio = addRadio;
                                                                hitPlayer = playerCtrl;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // With no next target, the RPC carries -1 and a hit count of
                                    // 0. Otherwise it carries the chosen PlayerID and the
                                    // remaining hitTimes.
                                    if (hitPlayer == null)
                                    {
                                        DebugGame.Log("未能找到弹跳对象", DebugColor.Null);
                                        fromPC.photonView.RPC("RPC_SkillBounce", PhotonTargets.All, SSP.skillID, SSP.instanceID, pc.PlayerID, -1, 0);
                                    }
                                    else
                                    {
                                        fromPC.photonView.RPC("RPC_SkillBounce", PhotonTargets.All, SSP.skillID, SSP.instanceID, pc.PlayerID, hitPlayer.PlayerID, SSP.hitTimes);
                                    }
                                }
                                break;
                            case SkillDamageType.Skill_Trace:
                                // A trace shot damages only its locked player and ignores everyone
                                // else it passes through.
                                if (pc.PlayerID == tracePlayerID)
                                {
                                    SSP.hitTimes--;
                                    pc.OnDamage(SSP.damage, fromPC.PlayerID, skillEffectList, SSP.skillID, fromPC.transform);
                                    if (fromPC != null)
                                    {
                                        fromPC.photonView.RPC("RPC_DestroyBullet", PhotonTargets.All, SSP.skillID, SSP.instanceID, SSP.hitTimes);
                                    }
                                    else
                                    {
                                        DestroyBulletByRPC();
                                    }
                                }
                                break;
                        }
                        #endregion
                    }
                    else
                    {
                        // Non-master clients only count down bullet hits, so their hitTimes
                        // follows the master's. Damage arrives through RPCs.
                        switch (SSP.skillDamageType)
                        {
                            case SkillDamageType.Skill_Bullet:
                                if (pc.SideID != SSP.sideID)
                                {
                                    SSP.hitTimes--;
                                    if (fromPC == null)
                                    {
                                        DestroyBulletByRPC();
                                    }
                                }
                                break;
                        }
                    }
                    #endregion

                }

            }
            #region 其他组件触发
            else if (other.CompareTag("Weapon"))
            {

            }
            #endregion
            else if (other.CompareTag("Wall") || other.CompareTag("BoundWall") || other.CompareTag("AirWall"))
            {
                // Contact with an AirWall skips the ID-specific wall handling. The 7002 split, the
                // 6001 redirect and the sprint stop below still run for it.
                switch (SSP.skillDamageType)
                {
                    #region 子弹技能碰撞墙体
                    case SkillDamageType.Skill_Bullet:
                    case SkillDamageType.Skill_Bounce:
                    case SkillDamageType.Skill_Once:
                        if (other.tag != "AirWall")
                        {
                            switch (SSP.skillID)
                            #region 枪，炸弹
                            {
                                case 1001:
                                case 1002:
                                case 2001:
                                case 3002:
                                case 4003:
                                case 4008:
                                case 6004:
                                case 3102:
                                    // These IDs end at a wall. Skill 3102 hauls the caster to the
                                    // bullet's position, but only on the master client. Its trail
                                    // end time comes from GetHaulTime, which also stops the
                                    // bullet, turns off its collider and sets its pool timer.
                                    // Skill 3102 skips the effect and pool return that follow.
                                    if (fromPC != null)
                                    {
                                        switch (SSP.skillID)
                                        {
                                            case 3102:
                                                SkillEffect tempModel = new SkillEffect();
                                                tempModel.targetPos = transform.position;
                                                tempModel.skillId = 3102;
                                                tempModel.effectValue = SSP.speed.z;
                                                tempModel.effectType = SkillEffectType.Haul;
                                                if (InAttackClient)
                                                {
                                                    fromPC.HaulStateAddFromOutSide(tempModel);
                                                }

                                                myTrailTick.SetTrailTimeEnd(GetHaulTime(fromPC.transform.position, transform.position));
                                                break;
                                        }
                                        fromPC.DestroyBullet(SSP.skillID, SSP.instanceID, 0);
                                    }
                                    if (SSP.skillID != 3102)
                                    {
                                        CreateOneHitEffect(transform.position, SSP.hitType);
                                        if (GetComponent<PoolTick>() != null)
                                        {
                                            GetComponent<PoolTick>().DestorySelf(0);
                                        }
                                        else
                                        {
                                            DebugGame.LogError("未使用对象池对象请检查");
                                        }
                                    }
                                    break;
                                #endregion 
                            }
                            #region 对象池物体撞击墙体事件
                            switch (SSP.skillID)
                            {
                                case 2003:
                                    RaycastHit hit;
                                    // Skill 2003 casts forward from one unit behind, reflects its
                                    // heading about the wall normal, and sets a new targetPos at
                                    // its remaining distance along that reflection. FixedUpdate's
                                    // LookAt then turns it there.
                                    Vector3 curPos = transform.position - transform.forward;
                                    DebugGame.DrawLine(curPos, curPos + new Vector3(0, 2, 0), Color.red, 2);
                                    if (Physics.SphereCast(curPos, spColliderRadius * transform.localScale.x, transform.forward, out hit, 5f, 1 << LayerMask.NameToLayer("Wall")))
                                    {
                                        Vector3 reflectVec = Vector3.Reflect(transform.forward, hit.normal);
                                        DebugGame.DrawLine(curPos, curPos + reflectVec * 2, Color.red, 2);
                                        DebugGame.DrawLine(hit.point, hit.point + new Vector3(0, 2, 0), Color.blue, 2);
                                        SSP.targetPos = transform.position + reflectVec.normalized * circleRoundDistance;
                                    }
                                    break;
                                case 7001:
                                    // Skill 7001 stops at the wall and starts its return after 1.5
                                    // s. The GotoTarget check keeps a second wall contact from
                                    // starting another return.
                                    if (flyState == FlyState.GotoTarget)
                                    {
                                        flyState = FlyState.Waitting;
                                        StartCoroutine(delayReturn(1.5f));
                                    }
                                    break;
                                case 2103:
                                    touchWall = true;
                                    break;
                            }
                            #endregion
                        }
                        #region 射击弹射事件
                        switch (SSP.skillID)
                        {
                            case 7002:
                                // On the master client, skill 7002 splits at the wall into three
                                // shots: one along the wall normal and two at +45 and -45 degrees
                                // from it, each spawned 0.1 units off the hit area.
                                if (InAttackClient)
                                {
                                    RaycastHit hit;
                                    Vector3 curPos = transform.position - transform.forward * 0.5f;
                                    if (Physics.SphereCast(curPos, spColliderRadius * transform.localScale.x, transform.forward, out hit, 5f, 1 << LayerMask.NameToLayer("Wall")))
                                    {
                                        DebugGame.DrawLine(curPos, curPos + hit.normal * 2, Color.red, 2);
                                        Quaternion q = Quaternion.LookRotation(hit.normal);
                                        // Converts the normal's Unity yaw, measured clockwise from
                                        // +z, to a math angle measured from +x. Example: a normal
                                        // along +x has yaw 90, so 360 - (90 - 90) = 360, which
                                        // Adjust360Angle turns into 0, and cos 0 = 1 points back
                                        // along +x.
                                        int center = Adjust360Angle(360 - ((int)q.eulerAngles.y - 90));
                                        ShotAgain(curPos + hit.normal.normalized * 0.1f, q.eulerAngles);
                                        float angle = (center + 45) * (float)Math.PI / 180;
                                        float newx = curPos.x + 2 * (float)Math.Cos(angle);
                                        float newz = curPos.z + 2 * (float)Math.Sin(angle);
                                        Vector3 temp = new Vector3(newx, curPos.y, newz);
                                        Vector3 vec = temp - curPos;
                                        Quaternion addAngle = Quaternion.LookRotation(vec);
                                        DebugGame.DrawLine(curPos, temp, Color.green, 2);
                                        ShotAgain(curPos + vec.normalized * 0.1f, addAngle.eulerAngles);
                                        float angle2 = (center - 45) * (float)Math.PI / 180;
                                        float newx2 = curPos.x + 2 * (float)Math.Cos(angle2);
                                        float newz2 = curPos.z + 2 * (float)Math.Sin(angle2);
                                        Vector3 temp2 = new Vector3(newx2, curPos.y, newz2);
                                        Vector3 vec2 = temp2 - curPos;
                                        Quaternion addAngle2 = Quaternion.LookRotation(vec2);
                                        DebugGame.DrawLine(curPos, temp2, Color.green, 2);
                                        ShotAgain(curPos + vec2.normalized * 0.1f, addAngle2.eulerAngles);
                                    }
                                }
                                // Once the splits are sent, every client removes the original shot
                                // locally, shows its hit effect and returns it to the pool.
                                if (fromPC != null)
                                {
                                    fromPC.DestroyBullet(SSP.skillID, SSP.instanceID, 0);
                                }
                                CreateOneHitEffect(transform.position, SSP.hitType);
                                if (GetComponent<PoolTick>() != null)
                                {
                                    GetComponent<PoolTick>().DestorySelf(0);
                                }
                                else
                                {
                                    DebugGame.LogError("未使用对象池对象请检查");
                                }
                                break;
                        }
                        #endregion
                        // For skill 6001, only the caster's owner casts a ray from slightly behind
                        // the caster toward the nearest point of the wall's bounds. It reflects
                        // the facing about the wall normal and turns WalkingDir_T to match.
                        if (SSP.skillID == 6001 && fromPC.photonView.isMine)
                        {
                            RaycastHit hit;
                            Vector3 rayCenterPos = fromPC.transform.position - fromPC.playerAni.transform.forward * .3f;

                            DebugGame.DrawLine(rayCenterPos, rayCenterPos + new Vector3(0, 2, 0), Color.red, 10);
                            Vector3 colliderPoint = other.ClosestPointOnBounds((fromPC.transform.position));
							DebugGame.DrawLine(colliderPoint, colliderPoint + new Vector3(0, 2, 0), Color.cyan, 10);
                            DebugGame.DrawLine(fromPC.transform.position, fromPC.transform.position + new Vector3(0, 2, 0), Color.green, 10);
							Vector3 dirV3 = (colliderPoint - rayCenterPos).normalized;
                            DebugGame.DrawLine(rayCenterPos, rayCenterPos + dirV3 * 5, Color.black, 10);
                            if (Physics.Raycast(rayCenterPos, dirV3, out hit, 5, 1 << LayerMask.NameToLayer("Wall")))
                            {
                                Vector3 reflectVec = Vector3.Reflect(fromPC.playerAni.transform.forward, hit.normal);
                                DebugGame.DrawLine(rayCenterPos, rayCenterPos + reflectVec * 2, Color.red, 10);
                                fromPC.WalkingDir_T.rotation = Quaternion.LookRotation(reflectVec);
                            }
                        }
                        // Skill 7005 and the primary 6108 end the caster's sprint at a wall. They
                        // stop the SprintStateAdd coroutine, turn collisions back on within layer
                        // 12, and clear state slot 8 with a refresh if it was set.
                        if (SSP.skillID == 7005||(SSP.skillID==6108&&SSP.hitType!=HitPoolType.SKILL_ID_6108_1))
                        {
                            fromPC.StopCoroutine("SprintStateAdd");
                            Physics.IgnoreLayerCollision(12, 12, false);
                            if (fromPC.playerStateNum[8]> 0)
                            {
                                fromPC.playerStateNum[8] = 0;
                                fromPC.RefreshState(false);
                            }
                          
                        }

                        break;
                    #endregion
                }
            }
            else if (other.CompareTag("Reflect"))
            {
                //玩家反射盾
            }
        }
    }
    /// <summary>
    /// Handles continuous contact on the master client only. Skill_AreaContinueHit applies damage,
    /// heals or effects on a per-player interval. Skill_Once applies a single hit per player, or a
    /// ticked hit for skill 7001.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject!=null)
        {
            if (other.CompareTag("Player"))
            {
                PlayerCtrl pc = other.gameObject.GetComponent<PlayerCtrl>();
                if (pc != null && fromPC != null && InAttackClient)
                {
                    switch (SSP.skillDamageType)
                    {
                        case SkillDamageType.Skill_AreaContinueHit:
                            if (SSP.skillID != 3101)
                            {
                                if (SSP.skillID != 6103)
                                {
                                    if (pc.SideID != SSP.sideID)
                                    {
                                        // Timing: the first frame only registers the player. Each
                                        // later frame adds deltaTime, and when the total reaches
                                        // intervalTime one interval is subtracted, so the
                                        // remainder carries over, and the tick count goes up.
                                        // Example: an interval of 0.5 with 0.02-second frames
                                        // ticks on the 25th contact frame.
                                        if (continueHitCounterDic.ContainsKey(pc.PlayerID))
                                        {
                                            continueHitCounterDic[pc.PlayerID] += Time.deltaTime;
                                            if (continueHitCounterDic[pc.PlayerID] >= SSP.intervalTime)
                                            {
                                                continueHitCounterDic[pc.PlayerID] = continueHitCounterDic[pc.PlayerID] - SSP.intervalTime;
                                                continuehitTimesCounterDic[pc.PlayerID]++;
                                                Vector3 hitPos = pc.transform.position;
                                                switch (SSP.skillID)
                                                {
                                                    case 4101:
                                                        // Skill 4101 pulls the player toward its centre. The
                                                        // force is |1 - distance/radius| * 4, clamped to the
                                                        // range 1.5 to 4. Example: with radius 5, a distance
                                                        // of 1 gives 3.2, and a distance of 4 gives 0.8,
                                                        // which the clamp raises to 1.5.
                                                        SphereCollider sphereCollider = GetComponent<SphereCollider>();
                                                        float applyForce = 4;
                                                        if (sphereCollider != null)
                                                        {
                                                            applyForce = Mathf.Clamp(Mathf.Abs(1 - (transform.position - pc.transform.position).magnitude / sphereCollider.radius) * applyForce, 1.5f, applyForce);
                                                        }
                                                        pc.ConstraintMove((transform.position - pc.transform.position).normalized, applyForce);
                                                        break;
                                                    case 4007:
                                                        float applyForce1 = 4;
                                                        Vector3 v3 = transform.position - pc.transform.position;
                                                        // Skill 4007 uses the same pull. It skips a player
                                                        // exactly at the centre, where the direction would
                                                        // be zero.
                                                        if (v3 != Vector3.zero)
                                                        {
                                                            SphereCollider sphereCollider1 = GetComponent<SphereCollider>();
                                                            if (sphereCollider1 != null)
                                                            {
                                                                applyForce1 = Mathf.Clamp(Mathf.Abs(1 - (transform.position - pc.transform.position).magnitude / sphereCollider1.radius) * applyForce1, 1.5f, applyForce1);
                                                            }
                                                            pc.ConstraintMove((v3).normalized, applyForce1);
                                                        }
                                                        break;
                                                }
                                                // The count is already 1 on the first tick, so only
                                                // the first tick passes skill effects. Later ticks
                                                // pass null, except for skills 3103 and 7003, which
                                                // keep their effects on every tick.
                                                if (continuehitTimesCounterDic[pc.PlayerID] > 1)
                                                {
                                                    if (SSP.skillID == 3103 || SSP.skillID == 7003)
                                                    {
                                                        pc.OnDamage(SSP.damage, fromPC.PlayerID, skillEffectList, SSP.skillID, fromPC.transform);
                                                    }
                                                    else
                                                    {
                                                        pc.OnDamage(SSP.damage, fromPC.PlayerID, null, SSP.skillID, fromPC.transform);
                                                    }
                                                }
                                                else
                                                {
                                                    pc.OnDamage(SSP.damage, fromPC.PlayerID, skillEffectList, SSP.skillID, fromPC.transform);
                                                }
                                                pc.photonView.RPC("RPC_HitEffectShow", PhotonTargets.All, hitPos, SSP.hitType, fromPC.PlayerID);
                                            }
                                        }
                                        else
                                        {
                                            continuehitTimesCounterDic.Add(pc.PlayerID, 0);
                                            continueHitCounterDic.Add(pc.PlayerID, Time.deltaTime);
                                        }
                                    }
                                }
                            }
                            //治疗范围
                            if (SSP.skillID == 7004)
                            {
                                // The healing area ticks on allies other than the caster, using
                                // the same timing dictionaries as the damage branch.
                                if (pc.SideID == SSP.sideID)
                                {
                                    if (pc.PlayerID != fromPC.PlayerID)
                                    {
                                        if (continueHitCounterDic.ContainsKey(pc.PlayerID))
                                        {
                                            continueHitCounterDic[pc.PlayerID] += Time.deltaTime;
                                            if (continueHitCounterDic[pc.PlayerID] >= SSP.intervalTime)
                                            {
                                                continueHitCounterDic[pc.PlayerID] = continueHitCounterDic[pc.PlayerID] - SSP.intervalTime;
                                                continuehitTimesCounterDic[pc.PlayerID]++;
                                                // The heal is a fraction of the player's own maximum
                                                // health, truncated to an int. Example: a rate of
                                                // 0.05 with 1200 max health heals 60.
                                                int recoverValue = (int)(_refSkillInfo.skillValueRate * pc.ppData.playerMaxHealth);
                                                pc.photonView.RPC("RPC_AddHP", PhotonTargets.All, recoverValue, fromPC.PlayerID);
                                                pc.photonView.RPC("RPC_HitEffectShow", PhotonTargets.All, pc.transform.position, SSP.hitType, fromPC.PlayerID);
                                            }
                                        }
                                        else
                                        {
                                            continuehitTimesCounterDic.Add(pc.PlayerID, 0);
                                            continueHitCounterDic.Add(pc.PlayerID, Time.deltaTime);
                                        }
                                    }
                                }
                            }
                            if (SSP.skillID == 3101)
                            {
                                // On each tick, skill 3101 sends every effect in its list to the
                                // ally, the caster included, as JSON with shoterID set to the
                                // caster. This writes shoterID into the shared list entries.
                                if (pc.SideID == SSP.sideID)
                                {
                                    if (continueHitCounterDic.ContainsKey(pc.PlayerID))
                                    {
                                        continueHitCounterDic[pc.PlayerID] += Time.deltaTime;
                                        if (continueHitCounterDic[pc.PlayerID] >= SSP.intervalTime)
                                        {
                                            continueHitCounterDic[pc.PlayerID] = continueHitCounterDic[pc.PlayerID] - SSP.intervalTime;
                                            continuehitTimesCounterDic[pc.PlayerID]++;
                                            for (int i = 0; i < skillEffectList.Count; i++)
                                            {
                                                SkillEffect tempModel = skillEffectList[i];
                                                tempModel.shoterID = fromPC.PlayerID;
                                                string str = JsonUtility.ToStringForJS(tempModel.ToJson());
                                                pc.photonView.RPC("RPC_SkillEffectAdd", PhotonTargets.All, str);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        continuehitTimesCounterDic.Add(pc.PlayerID, 0);
                                        continueHitCounterDic.Add(pc.PlayerID, Time.deltaTime);
                                    }
                                }
                            }
                            if (SSP.skillID == 6103)
                            {
                                // On each tick, skill 6103 applies its effects to allies with zero
                                // damage and shows the hit effect.
                                if (pc.SideID == SSP.sideID)
                                {
                                    if (continueHitCounterDic.ContainsKey(pc.PlayerID))
                                    {
                                        continueHitCounterDic[pc.PlayerID] += Time.deltaTime;
                                        if (continueHitCounterDic[pc.PlayerID] >= SSP.intervalTime)
                                        {
                                            continueHitCounterDic[pc.PlayerID] = continueHitCounterDic[pc.PlayerID] - SSP.intervalTime;
                                            continuehitTimesCounterDic[pc.PlayerID]++;
                                            pc.OnDamage(0, fromPC.PlayerID, skillEffectList, SSP.skillID, fromPC.transform);
                                            pc.photonView.RPC("RPC_HitEffectShow", PhotonTargets.All, pc.transform.position, SSP.hitType, fromPC.PlayerID);
                                        }
                                    }
                                    else
                                    {
                                        continuehitTimesCounterDic.Add(pc.PlayerID, 0);
                                        continueHitCounterDic.Add(pc.PlayerID, Time.deltaTime);
                                    }
                                }
                            }
                            break;
                        case SkillDamageType.Skill_Once:
                            switch (SSP.skillID)
                            {
                                case 4007:
                                case 4101:
                                    // Skills 4007 and 4101 hit each enemy once. Damage is
                                    // recomputed from the table as five times the base, then
                                    // scaled by damageRate. Example: value 20 with rate 0.3 and
                                    // 100 max AP gives 50, then 250, then 300 at a damageRate of
                                    // 1.2. The break on a repeat only leaves this inner switch.
                                    if (pc.SideID != SSP.sideID)
                                    {
                                        if (hitIdList.Contains(pc.PlayerID))
                                        {
                                            break;
                                        }
                                        hitIdList.Add(pc.PlayerID);
                                        if (_refSkillInfo != null)
                                        {
                                            SSP.damage = 5*(_refSkillInfo.skillValue + Mathf.CeilToInt(_refSkillInfo.skillValueRate * fromPC.ppData.playerMaxAp));
                                            SSP.damage = Mathf.RoundToInt(SSP.damage * SSP.damageRate);
                                        }
                                        pc.OnDamage(SSP.damage, fromPC.PlayerID, skillEffectList, SSP.skillID, fromPC.transform);
                                        pc.photonView.RPC("RPC_HitEffectShow", PhotonTargets.All, pc.transform.position, SSP.hitType, fromPC.PlayerID);
                                    }
                                    break;
                            }
                            if (SSP.skillID == 3101)
                            {
                                // Skill 3101 moves each ally once by SSP.targetDir through
                                // RPC_ChangePos. The break on a repeat ends all handling of that
                                // player for this frame.
                                if (pc.SideID == fromPC.SideID)
                                {
                                    if (hitIdList.Contains(pc.PlayerID))
                                    {
                                        break;
                                    }
                                    hitIdList.Add(pc.PlayerID);
                                    pc.photonView.RPC("RPC_HitEffectShow", PhotonTargets.All, pc.transform.position, SSP.hitType, fromPC.PlayerID);
                                    pc.photonView.RPC("RPC_ChangePos", PhotonTargets.All, pc.transform.position + SSP.targetDir, false);
                                }
                            }
                            if (SSP.skillID == 7001)
                            {
                                // Skill 7001 ticks on enemies while they are in contact. The first
                                // tick deals 2.5 times damage with effects, and later ticks deal
                                // plain damage without effects. Example: 40 damage deals 100 on
                                // the first tick.
                                if (pc.SideID != SSP.sideID)
                                {
                                    if (continueHitCounterDic.ContainsKey(pc.PlayerID))
                                    {                                        
                                        continueHitCounterDic[pc.PlayerID] += Time.deltaTime;
                                        if (continueHitCounterDic[pc.PlayerID] >= SSP.intervalTime)
                                        {
                                            continueHitCounterDic[pc.PlayerID] = continueHitCounterDic[pc.PlayerID] - SSP.intervalTime;
                                            continuehitTimesCounterDic[pc.PlayerID]++;
                                            pc.photonView.RPC("RPC_HitEffectShow", PhotonTargets.All, pc.transform.position, SSP.hitType, fromPC.PlayerID);
                                            if (continuehitTimesCounterDic[pc.PlayerID] <= 1)
                                            {
                                                pc.OnDamage((int)(SSP.damage*2.5f), fromPC.PlayerID, skillEffectList, SSP.skillID, fromPC.transform);
                                            }
                                            else
                                            {
                                                pc.OnDamage(SSP.damage, fromPC.PlayerID, null, SSP.skillID, fromPC.transform);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        continuehitTimesCounterDic.Add(pc.PlayerID, 0);
                                        continueHitCounterDic.Add(pc.PlayerID, Time.deltaTime);
                                    }                                
                                }
                            }
                            break;
                    }
                }

            }
        }
    }

    /// <summary>
    /// Exiting does nothing, so a player's tick timer keeps its accumulated time until OnDisable.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
    }
    /// <summary>
    /// Takes a hit object from WeaponPool for hpType. Hit types 1001, 1003, 6108 and 2102 turn it
    /// into a damaging area through its own SkillSystem.Start_CircleSkill, with table damage scaled
    /// by this skill's damageRate. Other types only get a scale or rotation. Every path ends with a
    /// common scale, position, optional parenting to pc, and a one-second HitPoolTick.
    /// </summary>
    void CreateOneHitEffect(Vector3 pos, HitPoolType hpType,PlayerCtrl pc=null)
    {
        GameObject go = WeaponPool.instance.GetHitGO(hpType);
        float scale = 1;
        SkillSystemPara ssp = new SkillSystemPara();
        ssp.speed = new Vector3(0, 0, .2f);
        if (fromPC == null)
        {
            return;
        }
        ssp.sideID = fromPC.SideID;
        ssp.damage = 0;
        ssp.hitType = HitPoolType.HIT_EFFECT_NONE;
        ssp.skillDamageType =SkillDamageType.Skill_Once;
        ssp.stayTime = 1f;
        ssp.instanceID = SSP.instanceID;
        switch (hpType)
        {
            case HitPoolType.SKILL_ID_2001:
                scale = 2;
                break;
            case HitPoolType.SKILL_ID_1001:
                scale = 1;
                go.transform.localScale = Vector3.one * scale;
                go.transform.position = pos;
                ssp.shotPC = fromPC;
                ssp.skillID = SSP.skillID;
                RefSkillInfo refSkillInfo1001 = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(1001);
                List<SkillEffect> skillEffectList1001 = fromPC.GetSelfSkillEffectList(1001);
                go.GetComponent<SkillSystem>().SetEffect(skillEffectList1001);
                if (refSkillInfo1001 != null)
                {
                    // Table damage is skillValue plus the AP share rounded up. Example: 10 +
                    // CeilToInt(0.25*90) = 33, which a damageRate of 1.5 turns into
                    // RoundToInt(49.5) = 50.
                    ssp.damage = refSkillInfo1001.skillValue + Mathf.CeilToInt(refSkillInfo1001.skillValueRate * fromPC.ppData.playerMaxAp);
                    ssp.damage = Mathf.RoundToInt(ssp.damage * SSP.damageRate);
                }
                go.GetComponent<SkillSystem>().Start_CircleSkill(ssp);
                break;
            case HitPoolType.SKILL_ID_1003:
                go.transform.localScale = Vector3.one;
                go.transform.position = pos;
                RefSkillInfo refSkillInfo1003 = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(1003);
                if (refSkillInfo1003 != null)
                {
                    ssp.damage = refSkillInfo1003.skillValue + Mathf.CeilToInt(refSkillInfo1003.skillValueRate * fromPC.ppData.playerMaxAp);
                    ssp.damage = Mathf.RoundToInt(ssp.damage * SSP.damageRate);
                }
                ssp.stayTime = 1f;
                ssp.sideID = fromPC.SideID;
                ssp.shotPC = fromPC;
                ssp.skillID = SSP.skillID;
                List<SkillEffect> skillEffectList1003 = fromPC.GetSelfSkillEffectList(SSP.skillID);
                go.GetComponent<SkillSystem>().SetEffect(skillEffectList1003);
                go.GetComponent<SkillSystem>().Start_CircleSkill(ssp);
                break;
            case HitPoolType.SKILL_ID_6108:
                //生成一个范围技能 （有一个和墙的碰撞）
                ssp.hitType = HitPoolType.SKILL_ID_6108_1;
                // Parenting the area under the caster makes it follow the caster. The rotation
                // comes from targetDir, read as euler angles.
                scale = 1;
                go.transform.localScale = Vector3.one * scale;
                go.transform.position = pos;
                go.transform.rotation = Quaternion.Euler(SSP.targetDir);
                go.transform.SetParent(fromPC.transform);
                ssp.shotPC = fromPC;
                ssp.skillID = SSP.skillID;
                RefSkillInfo temp_RefSkillInfo6108 = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(6108);
                if (temp_RefSkillInfo6108 != null)
                {
                    ssp.damage = temp_RefSkillInfo6108.skillValue + Mathf.CeilToInt(temp_RefSkillInfo6108.skillValueRate * fromPC.ppData.playerMaxAp);
                    ssp.damage = Mathf.RoundToInt(ssp.damage * SSP.damageRate);
                }
                go.GetComponent<SkillSystem>().Start_CircleSkill(ssp);
                break;
            case HitPoolType.SKILL_ID_1002:
            case HitPoolType.SKILL_ID_9001:
                scale = 1;
                break;
            case HitPoolType.SKILL_ID_4003_1:
                go.transform.rotation = transform.rotation;
                break;
            case HitPoolType.SKILL_ID_2102:
                go.transform.localScale = Vector3.one;
                go.transform.position = pos;
                PlayerCtrl pc2012=fromPC;
                // Type 2102 builds a separate parameter set with a 3.5-second stay. It draws its
                // damage and effects from the caster's table row for 2102.
                SkillSystemPara ssp2102 = new SkillSystemPara();
                ssp2102.speed = new Vector3(0, 0, .2f);
                ssp2102.stayTime = 3.5f;
                ssp2102.sideID = pc2012.SideID;
                int damageValueSkill2012 = 0;
                RefSkillInfo temp_RefSkillInfo2102 = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(2102);
                if (temp_RefSkillInfo2102 != null)
                {
                    damageValueSkill2012 = temp_RefSkillInfo2102.skillValue + Mathf.CeilToInt(temp_RefSkillInfo2102.skillValueRate * pc2012.ppData.playerMaxAp);
                    damageValueSkill2012 = Mathf.RoundToInt(damageValueSkill2012 * SSP.damageRate);
                }
                ssp2102.damage = damageValueSkill2012;
                ssp2102.hitType = HitPoolType.HIT_EFFECT_NONE;
                ssp2102.skillDamageType =SkillDamageType.Skill_Once;
                ssp2102.shotPC = pc2012;
                ssp2102.skillID = SSP.skillID;
                List<SkillEffect> skillEffectList2102 = fromPC.GetSelfSkillEffectList(SSP.skillID);
                go.GetComponent<SkillSystem>().SetEffect(skillEffectList2102);
                go.GetComponent<SkillSystem>().Start_CircleSkill(ssp2102);
                break;
        }
        // This overwrites any earlier localScale. The 1003 and 2102 cases end at 1, and type 2001
        // ends at 2.
        go.transform.localScale = Vector3.one * scale;
        // When a player is given, the effect is attached to that player and placed at the player's
        // centre, at the height of the shot point.
        if (pc != null)
        {
            go.transform.SetParent(pc.transform);
            pos = new Vector3(pc.transform.position.x, pc.bulletShotPoint_T.position.y, pc.transform.position.z);
        }
        go.transform.position = pos;
        if (go.GetComponent<HitPoolTick>() != null)
        {
            go.GetComponent<HitPoolTick>().DestorySelf(1f);
        }
        else
        {
            DebugGame.LogError("未使用对象池对象请检查");
        }
    }
    /// <summary>
    /// Always shows the hit effect, but returns the object to the pool only once hitTimes reaches
    /// zero. A bullet with hitTimes 2 keeps flying after its first hit.
    /// </summary>
    public void DestroyBulletByRPC()
    {
        CreateOneHitEffect(transform.position, SSP.hitType);
        if (SSP.hitTimes <= 0)
        {
            if (GetComponent<PoolTick>() != null)
            {
                GetComponent<PoolTick>().DestorySelf(0);
            }
            else
            {
                DebugGame.LogError("未使用对象池对象请检查");
            }
        }
    }

    /// <summary>
    /// Returns the object to the pool at once, without a hit effect. CircleFly ends this way.
    /// </summary>
    public void DestroyBulletByRPC_WithNoEffect()
    {
        if (GetComponent<PoolTick>() != null)
        {
            GetComponent<PoolTick>().DestorySelf(0);
        }
        else
        {
            DebugGame.LogError("未使用对象池对象请检查");
        }
    }

    /// <summary>
    /// Same as DestroyBulletByRPC, except the hit effect is attached to the player identified by
    /// hitID.
    /// </summary>
    public void DestroyBulletByRPCForBounce(int hitID)
    {
        CreateOneHitEffect(transform.position, SSP.hitType, RoomDataManager.instance.GetPlayerCtrl(hitID));
        if (SSP.hitTimes <= 0)
        {
            if (GetComponent<PoolTick>() != null)
            {
                GetComponent<PoolTick>().DestorySelf(0);
            }
            else
            {
                DebugGame.LogError("未使用对象池对象请检查");
            }
        }
    }
    /// <summary>
    /// 技能销毁后触发 
    /// </summary>
    public void SkillActionOnDestroy()
    {
        // Runs as the PoolTick delegate registered by the Start methods when the object expires.
        // Each hit type spawns its matching effect, except 4003_1, which spawns 4003_3. Skill 3102
        // also ends its trail.
        switch (SSP.hitType)
        {
            case HitPoolType.SKILL_ID_1001:
                CreateOneHitEffect(transform.position, HitPoolType.SKILL_ID_1001);
                break;
            case HitPoolType.SKILL_ID_1002:
                CreateOneHitEffect(transform.position, HitPoolType.SKILL_ID_1002);
                break;
            case HitPoolType.SKILL_ID_1003:
                CreateOneHitEffect(transform.position, HitPoolType.SKILL_ID_1003);
                break;
            case HitPoolType.SKILL_ID_2102:
                CreateOneHitEffect(transform.position, HitPoolType.SKILL_ID_2102);
                break;
            case HitPoolType.SKILL_ID_2001:
                CreateOneHitEffect(transform.position, HitPoolType.SKILL_ID_2001);
                break;
            case HitPoolType.SKILL_ID_3002:
                CreateOneHitEffect(transform.position, HitPoolType.SKILL_ID_3002);
                break;
            case HitPoolType.SKILL_ID_4003_1:
                CreateOneHitEffect(transform.position, HitPoolType.SKILL_ID_4003_3);
                break;
            case HitPoolType.SKILL_ID_9001:
                CreateOneHitEffect(transform.position, HitPoolType.SKILL_ID_9001);
                break;
        }
        switch (SSP.skillID)
        {
            case 3102:
                myTrailTick.DestorySelf(0);
                break;
        }
    }

    public void SkillSccondAction(float dTime)
    {
        // Defers the secondary effect by dTime seconds. Only hit types 1003 and 6108 spawn
        // anything.
        StartCoroutine(delaySecondAction(dTime));
    }

    IEnumerator delaySecondAction(float dTime)
    {
        yield return new WaitForSeconds(dTime);
        switch (SSP.hitType)
        {
            case HitPoolType.SKILL_ID_1003:
                CreateOneHitEffect(transform.position, HitPoolType.SKILL_ID_1003);
                break;
            case HitPoolType.SKILL_ID_6108:
                CreateOneHitEffect(transform.position, HitPoolType.SKILL_ID_6108);
                break;
        }
    }
    /// <summary>
    /// After the delay, the object stops moving and its collider is switched off. The pool timer
    /// still decides when the object leaves.
    /// </summary>
    public void SkillRemoveCollider(float dTime)
    {
        StartCoroutine(delayRemoveColliderAction(dTime));
    }

    IEnumerator delayRemoveColliderAction(float dTime)
    {
        yield return new WaitForSeconds(dTime);
        flyState = FlyState.Stop;
        gameObject.GetComponent<Collider>().enabled = false;
    }
    /// <summary>
    /// After the delay, the object stops flying and changes how its triggers apply damage, for
    /// example from a bullet to an area.
    /// </summary>
    public void SkillChangeDamageType(float dTime,SkillDamageType dType)
    {
        StartCoroutine(delayChangeSkillDamageTypeAction(dTime,dType));
    }

    IEnumerator delayChangeSkillDamageTypeAction(float dTime,SkillDamageType damageType)
    {
        yield return new WaitForSeconds(dTime);
        SSP.needFly = false;
        SSP.skillDamageType = damageType;
    }

    IEnumerator delayReturn(float dTime)
    {
        // needFly is cleared first, so the object stays still during the wait. It then reverses
        // its heading, restarts the soft turn at 0.05 and doubles speed. Each call doubles speed
        // again, from whatever speed it had.
        SSP.needFly = false;
        yield return new WaitForSeconds(dTime);
        flyState = FlyState.ReturnToPC;
        Vector3 targetPos = transform.position - transform.forward * 2;
        transform.LookAt(targetPos);
        tempLerpRate = .05f;
        SSP.needFly = true;
        SSP.speed *= 2;
    }

    public void StartCircleFly(Vector3 target, bool isInversion)
    {
        // Starts the curved out-and-back flight, which is driven by frames rather than by
        // FixedUpdate.
        StartCoroutine(CircleFly(target, isInversion));
    }
	
    IEnumerator CircleFly(Vector3 targetPos, bool isInversion)
    {
        // The object follows two quadratic curves: from the start through midPos to the target
        // while Index runs 4 to 100, then from the target through midPos2 to the caster while
        // Index runs 101 to 200. At 4 per frame, a full trip takes 50 frames and ends on the
        // caster.
        int Index = 0;
        Vector3 startPos = transform.position;
        //*** 计算点A的位置
        int center = Adjust360Angle(360 - ((int)transform.rotation.eulerAngles.y - 90));
        Vector3 startPoint = transform.position;
        // The two control points sit 6 units (3 * 2) from the start, at 45 degrees to either side
        // of the heading, using the same yaw conversion as the 7002 split.
        float angle = (center + 45) * (float)Math.PI / 180;
        Vector3 midPos = new Vector3(startPoint.x + 3 * 2 * (float)Math.Cos(angle), startPoint.y, startPoint.z + 3 * 2 * (float)Math.Sin(angle));
        //*** 计算点B的位置
        float angle2 = (center - 45) * (float)Math.PI / 180;
        Vector3 midPos2 = new Vector3(startPoint.x + 3 * 2 * (float)Math.Cos(angle2), startPoint.y, startPoint.z + 3 * 2 * (float)Math.Sin(angle2));
        DebugGame.DrawLine(midPos, midPos + new Vector3(0, 2, 0), Color.cyan, 3);
        DebugGame.DrawLine(midPos2, midPos2 + new Vector3(0, 2, 0), Color.cyan, 3);
        // Inversion swaps the control points, so the arc bends to the other side.
        if (isInversion)
        {
            Vector3 newMidPos1 = midPos;
            midPos = midPos2;
            midPos2 = newMidPos1;
        }
        do
        {
            //根据Index值判断是否碰过墙
            Index += touchWall == false ? 4 : -4;
            // After a wall hit, Index falls by 4 per frame, so the outward curve is retraced
            // backward from the caster's current position until Index reaches 0 or less and the
            // loop ends.
            if (Index <= 100)
            {
                if (!touchWall)
                {
                    transform.position = GetPointWithIndex(startPos, midPos, targetPos, Index);
                }
                else
                {
                    transform.position = GetPointWithIndex(fromPC.transform.position, midPos, targetPos, Index);
                }
            }
            else
            {
                int tempIdx = Index - 100;
                transform.position = GetPointWithIndex(targetPos, midPos2, fromPC.transform.position, tempIdx);
            }
            yield return new WaitForEndOfFrame();
        } while (Index > 0 && Index < 200);
        DestroyBulletByRPC_WithNoEffect();
    }

    public void SetDelayInvisiable(float delayTime)
    {
        // After the delay, the first child is hidden while the object itself stays active.
        StartCoroutine(DelayInvisiable(delayTime));
    }

    IEnumerator DelayInvisiable(float delaytime)
    {
        yield return new WaitForSeconds(delaytime);
        transform.GetChild(0).gameObject.SetActive(false);

    }
	
    public void SetTrailTick(TrailPoolTick tpt)
    {
        myTrailTick = tpt;
    }

    /// <summary>
    /// 将角度调节为0度到360度之间
    /// </summary>
    /// <param name="angle"></param>
    /// <returns></returns>
    private int Adjust360Angle(int angle)
    {

        // Wraps an angle into the 0 to 359 range. C# % keeps the sign of the dividend, so negative
        // input needs the 360 added. Example: 450 gives 90, -90 gives 270, and -450 gives -90 %
        // 360 = -90 and then 270.
        if (angle >= 360)
        {
            return angle % 360;
        }
        else if (angle < 0)
        {
            return 360 + angle % 360;
        }
        return angle;
    }
    /// <summary>
    /// 射击2次
    /// </summary>
    /// <param name="bornV3">出生位置</param>
    /// <param name="angle">射击角度</param>
    void ShotAgain(Vector3 bornV3, Vector3 angle)
    {
        // Splits continue only while Step is above 1, and each child carries Step - 1. Example:
        // Step 3 makes children with step 2, those make grandchildren with step 1, and those stop.
        // The children get fresh bullet ids from the caster and are broadcast through the caster's
        // view.
        if (SSP.Step <= 1)
        {
            return;
        }
        SkillParameterData temp = new SkillParameterData();
        temp.skillID = SSP.skillID;
        temp.instanceID = fromPC.GetBulletID();
        temp.isReflect = true;
        temp.bornV3 = bornV3;
        temp.skillAngle = angle;
        temp.step = SSP.Step - 1;
        fromPC.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(temp.ToJson()));
    }

    Vector3 GetPointWithIndex(Vector3 posStart, Vector3 posMid, Vector3 posEnd, int index)
    {
        // A quadratic Bezier point computed by nested Lerps over index/100. Index 0 gives the
        // start and 100 gives the end. At 50 the result is 0.25 start + 0.5 mid + 0.25 end.
        Vector3 m = Vector3.Lerp(posStart, posMid, index / 100f);
        Vector3 n = Vector3.Lerp(posMid, posEnd, index / 100f);
        return Vector3.Lerp(m, n, index / 100f);
    }

    public float GetHaulTime(Vector3 startPos, Vector3 endPos)
    {
        // Stops the bullet and turns off its collider. It then counts steps of speed.z from the
        // start toward the end until within 1 unit, at 0.03 s per step. Example: 10 units at 0.5
        // per step takes 19 steps, or 0.57 s. The same time also becomes the pool lifetime.
        flyState = FlyState.Stop;
        GetComponent<Collider>().enabled = false;
        float time = 0;
        bool isGetTime = false;
        int times = 0;
        Vector3 leftDir = (endPos - startPos).normalized;
        while (!isGetTime)
        {
            times++;
            startPos += leftDir * SSP.speed.z;
            if (Vector3.Distance(startPos, endPos) < 1)
            {
                isGetTime = true;
            }
        }
        time = times * .03f;
        DebugGame.Log("拖尾设置时间：" + time, DebugColor.Cyan);
        if (GetComponent<PoolTick>() != null)
        {
            GetComponent<PoolTick>().DestorySelf(time);
        }
        else
        {
            DebugGame.LogError("未使用对象池对象请检查");
        }
        return time;
    }

    public void SetEnable(bool e)
    {
        // Switches the collider and the FixedUpdate gate together. OnEnable calls it with true.
        GetComponent<Collider>().enabled = e;
        Enable = e;
    }

    public void SetSkillEffectDelayDestroy(float time)
    {
        // Passes an extra destroy delay to PoolTick when one is attached, and does nothing
        // otherwise.
        PoolTick poolTick = GetComponent<PoolTick>();
        if (poolTick != null)
        {
            poolTick.delayDestroyTime = time;
        }
    }

    float FinalSkillRange()
    {
        // Counts how often this skill's id appears in the caster's passive list. With at least one
        // match and at least two entries in skillLevelUpDistance separated by '|', the range is
        // multiplied by entry count-1 and clamped to 0 through 600. Example: "1.2|1.5" with count
        // 2 turns a range of 8 into 12.
        float finalRange = _refSkillInfo.skillRange;
        int count = 0;
        for (int i = 0; i < fromPC.ppData.passiveSkillIdList.Count; i++)
        {
            if (fromPC.ppData.passiveSkillIdList[i] == _refSkillInfo.skillId)
            {
                count++;
            }
        }
        if (count > 0)
        {
            if (_refSkillInfo.skillLevelUpDistance != null)
            {
                string[] tempArray = _refSkillInfo.skillLevelUpDistance.Split('|');
                if (tempArray.Length > 1)
                {
                    DebugGame.Log("触发技能距离加成，加成比例为：" + tempArray[count - 1], DebugColor.Yellow);
                    finalRange = Mathf.Clamp(float.Parse(tempArray[count - 1]) * finalRange, 0, 600);
                }
            }
        }
        return finalRange;
    }

    void OnDisable()
    {
        // Clears per-life state so the pooled instance starts fresh. Coroutines are stopped, so a
        // pending delayReturn or CircleFly does not run on reuse. SSP, fromPC,
        // circleRoundDistance, tempLerpRate and skillEffectList are left as they are until the
        // next Start method or SetEffect call sets them.
        StopAllCoroutines();
        continuehitTimesCounterDic.Clear();
        continueHitCounterDic.Clear();
        Enable = false;
        reflectID = -1;
        tracePlayerID = -1;
        lastTracePlayerID = -1;
        tracePlayer_T = null;
        waittingNextStep = false;
        lockSkill = false;
        touchWall = false;
        reflectDirV3 = Vector3.zero;
        flyState = FlyState.Normal;
        hitIdList.Clear();
    }

    void OnEnable()
    {
        // Reactivation from the pool turns the collider and FixedUpdate back on straight away.
        SetEnable(true);
    }
}

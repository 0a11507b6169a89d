/*
 * Drives a bot's skill casting in a networked match. AimAttackBegin picks a skill and a facing,
 * toward the nearest living enemy that RoomDataManager returns, or a random yaw otherwise, and
 * raises the turn flags. Update then rotates the animator toward that facing and fires the attack
 * animation trigger once. When the turn ends it calls AimAttack, which fills a SkillParameterData
 * for the skill ID and broadcasts it through a Photon RPC, and StopAttack then ends the attack
 * state. AI_ClickSkill and AI_CircleSkill cast at once with no turn. playerCtrl.isAttack and the
 * turn flags are the state these calls share.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AI_SkillComponent : MonoBehaviour
{
    /// <summary>
    /// Pool that GetOneRandomSkillType draws from. It is filled in Start, and the random pick needs
    /// it non-empty, so AimAttackBegin() must not run before Start.
    /// </summary>
    private List<int> _skillIds = new List<int>();
    private PlayerCtrl playerCtrl;
    private float autoAttackTimeCounter = 5;
    /// <summary>
    /// Set by AimAttackBegin and cleared when the turn completes, when silence cancels it, or by
    /// ResetData. While it is true, Update keeps rotating the animator.
    /// </summary>
    private bool needTurnback;
    /// <summary>
    /// Facing the pending attack turns toward. Skill 1002 also reads its yaw as the cast center.
    /// </summary>
    private Quaternion targerQ;
    /// <summary>
    /// Lets Update fire the attack animation trigger once per turn rather than on every frame of
    /// the turn.
    /// </summary>
    private bool needPlayAttackAniWhenTurnBack;
    /// <summary>
    /// Skill ID chosen by AimAttackBegin and held until the turn completes and AimAttack consumes
    /// it.
    /// </summary>
    private int tempChosenSkillID;

    void Awake()
    {
        playerCtrl = GetComponent<PlayerCtrl>();
        if (playerCtrl == null) DebugGame.LogError("技能组件未获得玩家控制器");
    }

    private void Start()
    {
        _skillIds.Add(1001);
        _skillIds.Add(2001);
        _skillIds.Add(4003);
    }

    void Update()
    {
        // Silence aborts a turn in progress. The animator and remote copies go back to the run
        // state, no skill is cast, and isAttack is cleared only on the owning client, as in
        // StopAttack.
        if (playerCtrl.IsSilent)
        {
            if (needTurnback)
            {
                needTurnback = false;
                playerCtrl.playerAni.SetInteger("SkillNum", 0);
                playerCtrl.photonView.RPC("RPC_RunTrigger", PhotonTargets.All);
                if (playerCtrl.photonView.isMine) playerCtrl.isAttack = false;
            }
            return;//沉默状态不移动
        }

        if (!playerCtrl.isAttack)
        {
            autoAttackTimeCounter -= Time.deltaTime;
            if (autoAttackTimeCounter < 0)
            {
                autoAttackTimeCounter = UnityEngine.Random.Range(2f, 5f);
            }
        }

        if (needTurnback)
        {
            // Moves a fixed 40% of the remaining way to targerQ on every frame, without
            // Time.deltaTime. The turn slows as it closes in, and its length depends on how many
            // frames pass.
            playerCtrl.playerAni.transform.rotation = Quaternion.Lerp(playerCtrl.playerAni.transform.rotation, targerQ, 0.4f);
            if (Mathf.Abs(playerCtrl.playerAni.transform.rotation.eulerAngles.y - targerQ.eulerAngles.y) < 360f)
            {
                if (needPlayAttackAniWhenTurnBack)
                {
                    // Setting SkillNum to 1 and broadcasting RPC_AttackTrigger starts the wind-up
                    // animation while the model is still turning.
                    needPlayAttackAniWhenTurnBack = false;
                    playerCtrl.playerAni.SetInteger("SkillNum", 1);
                    playerCtrl.photonView.RPC("RPC_AttackTrigger", PhotonTargets.All);
                }

                // Within 2 degrees of yaw the rotation snaps exactly to targerQ, so AimAttack gets
                // the intended angle rather than the lerped one. needTurnback is cleared first so
                // the cast happens once.
                if (Mathf.Abs(playerCtrl.playerAni.transform.rotation.eulerAngles.y - targerQ.eulerAngles.y) < 2f)
                {
                    needTurnback = false;
                    playerCtrl.playerAni.transform.rotation = targerQ;
                    AimAttack(playerCtrl.playerAni.transform.rotation.eulerAngles, tempChosenSkillID);
                }
            }
        }
    }

    /// <summary>
    /// 随机产生一个技能类型
    /// </summary>
    /// <returns>The skill type.</returns>
    public int GetOneRandomSkillType()
    {
        // Random.Range with int arguments excludes the upper bound, so index runs from 0 to
        // Count-1. With the three IDs from Start, each has a one-in-three chance.
        int index = UnityEngine.Random.Range(0, _skillIds.Count);
        return _skillIds[index];
    }

    /// <summary>
    /// Same as the parameterless overload, except the caller supplies the skill ID instead of a
    /// random pick from _skillIds. The turn and cast that follow in Update are identical.
    /// </summary>
    public void AimAttackBegin(int skillId)
    {
        playerCtrl.isAttack = true;//这个参数表明角色此时为攻击状态
        needTurnback = true;
        needPlayAttackAniWhenTurnBack = true;
        tempChosenSkillID = skillId;
        // Random yaw from 0 to 359 (int Range) is the fallback facing. It is kept when no enemy is
        // found or the nearest one is dead.
        Vector3 tempV3 = new Vector3(0, UnityEngine.Random.Range(0, 360), 0);
        targerQ = Quaternion.Euler(tempV3);
        Transform centerPlayerTrans = RoomDataManager.instance.GetNearOtherTeamPlayerTrans(playerCtrl);

        Vector3 targetPos = Vector3.zero;

        RefSkillInfo skillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(tempChosenSkillID);

        if (centerPlayerTrans != null)
        {
            targetPos = centerPlayerTrans.position;
        }

        if (centerPlayerTrans != null && !centerPlayerTrans.GetComponent<PlayerCtrl>().HasDead)
        {
            targerQ = Quaternion.LookRotation(centerPlayerTrans.position - playerCtrl.transform.position);
        }
    }

    /// <summary>
    /// 角色朝向最近的敌人，并开始释放技能的前摇
    /// </summary>
    public void AimAttackBegin()
    {
        playerCtrl.isAttack = true;//这个参数表明角色此时为攻击状态
        needTurnback = true;
        needPlayAttackAniWhenTurnBack = true;
        // Draws one of the _skillIds entries; everything else mirrors AimAttackBegin(int).
        tempChosenSkillID = GetOneRandomSkillType();
        Vector3 tempV3 = new Vector3(0, UnityEngine.Random.Range(0, 360), 0);
        targerQ = Quaternion.Euler(tempV3);
        Transform centerPlayerTrans = RoomDataManager.instance.GetNearOtherTeamPlayerTrans(playerCtrl);

        Vector3 targetPos = Vector3.zero;

        RefSkillInfo skillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(tempChosenSkillID);

        if (centerPlayerTrans != null)
        {
            targetPos = centerPlayerTrans.position;
        }

        if (centerPlayerTrans != null && !centerPlayerTrans.GetComponent<PlayerCtrl>().HasDead)
        {
            targerQ = Quaternion.LookRotation(centerPlayerTrans.position - playerCtrl.transform.position);
        }
    }

    /// <summary>
    /// Called once from Update when the turn completes; skillAngle is the animator's final euler
    /// rotation. Each branch sets the spawn point and the fields its skill needs, then sends ssp as
    /// JSON to all clients. 6002 instead runs its local handler. After the switch, StopAttack is
    /// started even when silence or an unknown ID sent nothing.
    /// </summary>
    private void AimAttack(Vector3 skillAngle, int _skillId)
    {
        RefSkillInfo skillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(_skillId);
        SkillParameterData ssp = new SkillParameterData();
        ssp.skillID = _skillId;
        // Each cast takes a new bullet ID from playerCtrl, and every message sent for this cast
        // carries that same ID.
        ssp.instanceID = playerCtrl.GetBulletID();
        ssp.isReflect = false;//技能获得反射加成,默认不反射
        ssp.moveSpeedEveryFrame = GetSkillMoveSpeed(skillInfo);

        // Silence may have begun after the turn finished, so it is checked again. A silenced bot
        // sends nothing here but still ends the attack below.
        if (!playerCtrl.IsSilent)
        {
            switch (_skillId)
            {
                case 6004:
                case 1001:
                case 2001:
                case 4003:
                case 4004:
                case 6107:
                case 3002:
                case 3102:
                case 4101:
                    ssp.bornV3 = playerCtrl.bulletShotPoint_T.position;
                    ssp.skillAngle = skillAngle;
                    playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(ssp.ToJson()));
                    break;
                case 9007://剑气技能%
                    ssp.adjustScale = 0.8f;
                    ssp.bornV3 = playerCtrl.bulletShotPoint_T.position;
                    ssp.skillAngle = skillAngle;
                    playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(ssp.ToJson()));
                    break;
                case 9001://蛇形飞剑%
                    ssp.bornV3 = playerCtrl.bulletShotPoint_T.position;
                    ssp.skillAngle = skillAngle;
                    // No shot is sent in this branch; delayShotMore sends all five, the first one
                    // in this frame.
                    StartCoroutine(delayShotMore(ssp));
                    break;
                case 2103:
                    //优先判断有没有提高攻击距离的道具,如果有修改目标点,攻击方法不变,为了子弹路由计算
                    Vector3 dPointsub_kishuang = playerCtrl.inductorMgr.flashDistancePoint_T.position - playerCtrl.bulletShotPoint_T.position;
                    float dPdis_kishuang = Vector3.Distance(playerCtrl.inductorMgr.flashDistancePoint_T.position, playerCtrl.bulletShotPoint_T.position);
                    float skiilR_kishuang = skillInfo.skillRange;
                    // A range under 1 is treated as a configuration error: it is logged and the
                    // cast is abandoned.
                    if (skiilR_kishuang < 1f)
                    {
                        DebugGame.LogError("回旋镖技能设置距离过短请检查！");
                        return;
                    }
                    // Scales the direction from the shot point to the flash point so the target
                    // lands exactly skillRange away. For example, with the points 2 apart and a
                    // range of 6, times is 3 and the target is 6 units out along that line.
                    float times_kishuang = skiilR_kishuang / dPdis_kishuang;
                    Vector3 finallyPos_kishuang = playerCtrl.bulletShotPoint_T.position + dPointsub_kishuang * times_kishuang;

                    ssp.targetPos = finallyPos_kishuang;
                    ssp.bornV3 = playerCtrl.bulletShotPoint_T.position;
                    ssp.skillAngle = skillAngle;

                    // The same ssp is sent twice, first with step 1 and then step 2. Both messages
                    // share one instanceID and differ only in step.
                    ssp.step = 1;
                    playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(ssp.ToJson()));
                    ssp.step = 2;
                    playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(ssp.ToJson()));
                    break;
                case 7002:
                    ssp.bornV3 = playerCtrl.bulletShotPoint_T.position;
                    ssp.skillAngle = skillAngle;
                    // For this skill, step carries the configured hit count rather than a stage
                    // number.
                    ssp.step = skillInfo.skillHitNum;
                    playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(ssp.ToJson()));
                    break;
                case 1002:
                    // Fixed distance 10, radius 0.5 and width 25 go with a center yaw taken from
                    // targerQ and truncated to int, so 123.9 becomes 123.
                    ssp.bornV3 = transform.position;
                    ssp.distance = 10;
                    ssp.radius = 0.5f;
                    ssp.center = (int)targerQ.eulerAngles.y;
                    ssp.width = 25;
                    playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(ssp.ToJson()));
                    break;
                case 7001://飞刀技能
                case 2003://回旋镖技能
                    //优先判断有没有提高攻击距离的道具,如果有修改目标点,攻击方法不变,为了子弹路由计算
                    Vector3 dPointsub = playerCtrl.inductorMgr.flashDistancePoint_T.position - playerCtrl.bulletShotPoint_T.position;
                    float dPdis = Vector3.Distance(playerCtrl.inductorMgr.flashDistancePoint_T.position, playerCtrl.bulletShotPoint_T.position);
                    float skiilR = skillInfo.skillRange;
                    if (skiilR < 1f)
                    {
                        DebugGame.LogError("回旋镖技能设置距离过短请检查！");
                        return;
                    }
                    // Same range scaling as 2103, but it sends a single message and no skillAngle.
                    float times = skiilR / dPdis;
                    Vector3 finallyPos = playerCtrl.bulletShotPoint_T.position + dPointsub * times;

                    ssp.bornV3 = playerCtrl.bulletShotPoint_T.position;
                    ssp.targetPos = finallyPos;

                    playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(ssp.ToJson()));
                    break;
                case 6001:
                case 7005:
                case 6108:
                    // Also turns the walking direction to the cast angle before sending.
                    playerCtrl.WalkingDir_T.rotation = Quaternion.Euler(skillAngle);
                    ssp.bornV3 = transform.position;
                    ssp.skillAngle = skillAngle;
                    playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(ssp.ToJson()));
                    break;
                case 6002:
                    if (playerCtrl.baseSkillEventDic.ContainsKey(_skillId))
                    {
                        // Runs only on this client through the skill's registered handler, with no
                        // parameters.
                        playerCtrl.baseSkillEventDic[_skillId].SkillActionLocal(null);
                    }
                    else
                    {
                        DebugGame.LogError("调用了未配置baseSkillEvent的技能,ID =" + _skillId);
                    }
                    break;
                default:
                    DebugGame.LogError("调用未匹配技能类型" + _skillId);
                    break;
            }
        }

        StartCoroutine(StopAttack());
    }

    private IEnumerator delayShakeCamera(float t)
    {
        yield return new WaitForSeconds(t);
    }

    /// <summary>
    /// 蛇形飞剑后续子弹生成
    /// </summary>
    /// <param name="spdata"></param>
    /// <returns></returns>
    private IEnumerator delayShotMore(SkillParameterData spdata)
    {
        // Sends five shots 0.1 s apart, the last about 0.4 s after the first. Each spawns at the
        // original point, jittered by up to 0.5 on x and z. spdata is the same object built in
        // AimAttack and is changed between sends, so all five share its instanceID.
        Vector3 pos = spdata.bornV3;
        for (int i = 0; i < 5; i++)
        {
            spdata.bornV3 = pos + new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), 0, UnityEngine.Random.Range(-0.5f, 0.5f));
            playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(spdata.ToJson()));
            yield return new WaitForSeconds(0.1f);
        }
    }

    //暂停少许时间后攻击结束
    private IEnumerator StopAttack()
    {
        // 0.4 s after the cast, the animator and remote copies return to the run state. isAttack
        // is cleared only on the owning client.
        yield return new WaitForSeconds(0.4f);
        playerCtrl.playerAni.SetInteger("SkillNum", 0);
        playerCtrl.photonView.RPC("RPC_RunTrigger", PhotonTargets.All);

        if (playerCtrl.photonView.isMine) playerCtrl.isAttack = false;
    }

    private float GetSkillMoveSpeed(RefSkillInfo skillInfo)
    {
        // Speed per frame is range / (lifetime * 33), taken after passive bonuses. Range 10 and
        // lifetime 1 give about 0.303. Skill 2003 then doubles this and 7001 multiplies it by 6.
        float skillMoveSpeed = 0.2f;
        float baseSkillRange = skillInfo.skillRange;
        float baseSkillLifeTime = skillInfo.skillDestroyTimes;

        //计算玩家拿取技能加成
        int reCount = 0;
        // reCount is how many times this skill ID appears in the passive list. Holding the same
        // passive twice selects the second bonus entry.
        for (int i = 0; i < playerCtrl.ppData.passiveSkillIdList.Count; i++)
        {
            if (playerCtrl.ppData.passiveSkillIdList[i] == skillInfo.skillId)
            {
                reCount++;
            }
        }

        if (reCount > 0)//触发过相应技能增幅
        {
            if (skillInfo.skillLevelUpDistance != null)//增加技能施法距离
            {
                string[] strs = skillInfo.skillLevelUpDistance.Split('|');
                // A bonus needs at least two '|'-separated entries, and entry reCount-1 is the
                // multiplier. For example, "1.2|1.5" with reCount 2 gives 1.5, which turns range
                // 10 into 15; the result is clamped to 0..600.
                if (strs.Length > 1)
                {
                    DebugGame.Log("触发技能距离加成，加成比例为：" + strs[reCount - 1], DebugColor.Yellow);
                    baseSkillRange = Mathf.Clamp(float.Parse(strs[reCount - 1]) * baseSkillRange, 0, 600);
                }
            }

            if (skillInfo.skillLevelUpDestroyTimeRate != null)//增加技能存在时间
            {
                string[] strs = skillInfo.skillLevelUpDestroyTimeRate.Split('|');
                if (strs.Length > 1)
                {
                    DebugGame.Log("触发技能销毁时间加成，加成比例为：" + strs[reCount - 1], DebugColor.Yellow);
                    // Same lookup for lifetime. A longer lifetime lowers the speed computed below.
                    baseSkillLifeTime = Mathf.Clamp(float.Parse(strs[reCount - 1]) * baseSkillLifeTime, 0, 600);
                }
            }
        }

        skillMoveSpeed = baseSkillRange / (baseSkillLifeTime * 33f);

        switch (skillInfo.skillId)
        {
            case 2003:
                skillMoveSpeed *= 2f;
                break;
            case 7001:
                skillMoveSpeed *= 6f;
                break;
        }

        return skillMoveSpeed;
    }

    #region 点击按钮释放技能
    /// <summary>
    /// Casts a skill on the spot without turning, and only when playerCtrl.CanAttack is true.
    /// Sound, the invisibility break and the attack animation start before the parameters are
    /// built. Some IDs broadcast RPC_SkillAction. Others run the local handler in baseSkillEventDic
    /// and log an error when none is registered.
    /// </summary>
    public void AI_ClickSkill(int skillID)
    {
        if (!playerCtrl.CanAttack) return;

        RefSkillInfo skillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(skillID);

        MgrMusic.Instance.SoundPlay(skillID);
        playerCtrl.BreakIfInvisible();

        playerCtrl.BeginAttackAni(skillID);

        SkillParameterData ssp = new SkillParameterData();
        ssp.skillID = skillID;
        ssp.instanceID = playerCtrl.GetBulletID();
        ssp.moveSpeedEveryFrame = GetSkillMoveSpeed(skillInfo);

        switch (skillID)
        {
            case 1007://光环技能
                // Only this branch writes the caster's PlayerID into the message.
                ssp.playerID = playerCtrl.PlayerID;
                ssp.bornV3 = transform.position;
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(ssp.ToJson()));
                break;
            case 6104://隐身场地技能
            case 6106://放大术
            case 2104://土行术
            case 4005://飞花生气术
            case 7004://光波球
                ssp.bornV3 = transform.position;
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(ssp.ToJson()));
                break;
            case 4001://水行术技能%
                ssp.isReflect = false;
                if (playerCtrl.baseSkillEventDic.ContainsKey(skillID))
                {
                    playerCtrl.baseSkillEventDic[skillID].SkillActionLocal(ssp);
                }
                else
                {
                    DebugGame.LogError("调用了未配置baseSkillEvent的技能,ID =" + skillID);
                }
                break;
            case 2101://滚动巨石技能
                // The handler receives step 1.
                ssp.step = 1;
                if (playerCtrl.baseSkillEventDic.ContainsKey(skillID))
                {
                    playerCtrl.baseSkillEventDic[skillID].SkillActionLocal(ssp);
                }
                else
                {
                    DebugGame.LogError("调用了未配置baseSkillEvent的技能,ID =" + skillID);
                }
                break;
            case 6003://腾云术技能
            case 6005://人形变换技能
            case 6006:
            case 6008:
            case 6105:
            case 4002:
            case 3003://死亡三段斩
            case 3104:
                if (playerCtrl.baseSkillEventDic.ContainsKey(skillID))
                {
                    playerCtrl.baseSkillEventDic[skillID].SkillActionLocal(null);
                }
                else
                {
                    DebugGame.LogError("调用了未配置baseSkillEvent的技能,ID =" + skillID);
                }
                break;
            case 1101://一字箭
                // The target is the caster's own position.
                ssp.targetPos = transform.position;
                if (playerCtrl.baseSkillEventDic.ContainsKey(skillID))
                {
                    playerCtrl.baseSkillEventDic[skillID].SkillActionLocal(ssp);
                }
                else
                {
                    DebugGame.LogError("调用了未配置baseSkillEvent的技能,ID =" + skillID);
                }
                break;
            case 6007:
            case 6101:
                // stayTime is taken straight from the configured destroy time.
                ssp.stayTime = skillInfo.skillDestroyTimes;
                if (playerCtrl.baseSkillEventDic.ContainsKey(skillID))
                {
                    playerCtrl.baseSkillEventDic[skillID].SkillActionLocal(ssp);
                }
                else
                {
                    DebugGame.LogError("调用了未配置baseSkillEvent的技能,ID =" + skillID);
                }
                break;
            case 6102://磁力场
                ssp.stayTime = skillInfo.skillDestroyTimes;
                if (playerCtrl.baseSkillEventDic.ContainsKey(skillID))
                {
                    playerCtrl.baseSkillEventDic[skillID].SkillActionLocal(ssp);
                }
                else
                {
                    DebugGame.LogError("调用了未配置baseSkillEvent的技能,ID =" + skillID);
                }
                break;
            case 2102:
            case 1003:
                // When the dictionary already holds two or more of this skill's bullets, the
                // oldest entry (index 0) is destroyed on all clients before the new one is sent.
                if (playerCtrl.bulletDic.ContainsKey(skillID) && playerCtrl.bulletDic[skillID].Count >= 2)
                {
                    playerCtrl.photonView.RPC("RPC_DestroyBullet", PhotonTargets.All, skillID, playerCtrl.bulletDic[skillID][0].SSP.instanceID, 0);//防止残留在游戏中多个冰封球
                }
                // Spawns at the caster's x and z but at the shot point's height.
                ssp.bornV3 = new Vector3(transform.position.x, playerCtrl.bulletShotPoint_T.position.y, transform.position.z);
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(ssp.ToJson()));
                break;
            default:
                DebugGame.LogError("skillId = " + skillID + ">>>>>AI调用未匹配技能类型");
                break;
        }
    }

    #endregion

    #region 目标点释放技能
    /// <summary>
    /// Casts at a ground point after the CanAttack check, turning the model to AimAtTarget_T's
    /// rotation. For 6009 and 3101, the point is first walked back toward the caster until it is
    /// clear of walls.
    /// </summary>
    public void AI_CircleSkill(int skillID, Vector3 skillTargetPos)
    {
        if (!playerCtrl.CanAttack) return;

        MgrMusic.Instance.SoundPlay(skillID);
        playerCtrl.BeginAttackAni(skillID);

        playerCtrl.playerAni.transform.rotation = playerCtrl.AimAtTarget_T.rotation;

        Vector3 aimTargetPos = Vector3.zero;
        if (skillID == 6009 || skillID == 3101)
        {
            Vector3 tPos = new Vector3(skillTargetPos.x, 0.6f, skillTargetPos.z);
            Vector3 playerPos = new Vector3(transform.position.x, 0.6f, transform.position.z);
            // Both points are flattened to y 0.6, so dir is horizontal.
            Vector3 dir = (tPos - playerPos).normalized;
            RaycastHit hit;
            // The probe radius follows player scale (0.4 at scale 1), except for 3101, which uses
            // a fixed 1.4.
            float radius = 0.4f * playerCtrl.ppData.playerScaleRate;
            if (skillID == 3101)
                radius = 1.4f;

            bool canSet = false;
            LayerMask lm = 1 << LayerMask.NameToLayer("Wall") | 1 << LayerMask.NameToLayer("BoundWall"); ;
            // Samples from the chosen point back toward the caster in steps of 0.333, 24 samples
            // reaching about 7.66 units. Each sample casts a sphere 18 units down from 20 above,
            // and the first that hits no Wall or BoundWall is used. For example, a clear third
            // sample sits 0.666 units back.
            for (int i = 0; i < 24; i++)
            {
                aimTargetPos = tPos - dir * i * 0.333f;

                DebugGame.DrawLine(aimTargetPos, aimTargetPos + new Vector3(0, 20, 0), Color.cyan, 2f);

                if (!Physics.SphereCast(aimTargetPos + new Vector3(0, 20, 0), radius, Vector3.down, out hit, 18f, lm))
                {
                    canSet = true;
                    break;
                }
            }
            // If all 24 samples hit a wall, the cast is dropped here, before BreakIfInvisible and
            // before any message is sent.
            if (!canSet)
            {
                DebugGame.LogWarning("选中位置有墙体");
                return;
            }
            // The height comes from CircleAimTarget_T for the handlers below.
            aimTargetPos = new Vector3(aimTargetPos.x, playerCtrl.CircleAimTarget_T.position.y, aimTargetPos.z);
        }

        playerCtrl.BreakIfInvisible();

        RefSkillInfo skillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(skillID);

        SkillParameterData ssp = new SkillParameterData();
        ssp.instanceID = playerCtrl.GetBulletID();
        ssp.skillID = skillID;
        ssp.moveSpeedEveryFrame = GetSkillMoveSpeed(skillInfo);

        switch (skillID)
        {
            case 3005:
            case 4007:
            case 6103:
            case 7003:
                // These IDs use the requested point as given; aimTargetPos stays zero for them.
                ssp.bornV3 = skillTargetPos;
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(ssp.ToJson()));
                break;
            case 1007://光环技能
                ssp.playerID = playerCtrl.PlayerID;
                ssp.bornV3 = skillTargetPos;
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(ssp.ToJson()));
                break;
            case 6009:
                ssp.targetPos = aimTargetPos;
                if (playerCtrl.baseSkillEventDic.ContainsKey(skillID))
                {
                    playerCtrl.baseSkillEventDic[skillID].SkillActionLocal(ssp);
                }
                else
                {
                    DebugGame.LogError("AI调用了未配置baseSkillEvent的技能,ID =" + skillID);
                }
                break;
            case 3101:
                // targetPos minus transform.position is a horizontal offset from the caster to the
                // cleared point, because both share the caster's height.
                Vector3 targetPos = new Vector3(aimTargetPos.x, transform.position.y, aimTargetPos.z);//与玩家同水平的向量
                ssp.bornV3 = aimTargetPos;
                ssp.targetPos = targetPos - transform.position;
                if (playerCtrl.baseSkillEventDic.ContainsKey(skillID))
                {
                    playerCtrl.baseSkillEventDic[skillID].SkillActionLocal(ssp);
                }
                else
                {
                    DebugGame.LogError("AI调用了未配置baseSkillEvent的技能,ID =" + skillID);
                }
                break;
            default:
                DebugGame.LogError("AI技能释放组件接收到未知技能类型" + skillID);
                break;
        }
    }

    #endregion

    /// <summary>
    /// Clears isAttack whether or not this client owns the photonView, unlike StopAttack, and sets
    /// the timer back to 2.
    /// </summary>
    public void ResetData()
    {
        autoAttackTimeCounter = 2;
        needPlayAttackAniWhenTurnBack = false;
        needTurnback = false;
        playerCtrl.isAttack = false;
    }
}

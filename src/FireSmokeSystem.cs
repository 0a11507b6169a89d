/*
 * Smoke area that marks players of one team as inside it and damages players of other sides over
 * time. Start_CircleSkill configures the area. The trigger callbacks then keep each player's
 * fire-smoke area state and damage timers per PlayerID. Leaving the area is delayed 0.6 seconds
 * and cancelled if the player comes back. OnDisable takes the caster's team out of the area.
 * Reflection and damage run only on the master client. Marking runs on every client.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using IO.Operations;

/// <summary>
/// 火烟雾子弹脚本
/// </summary>
public class FireSmokeSystem : MonoBehaviour
{
    /// <summary>
    /// Key of this area in each player's fire-smoke area state. Negated, it is the value passed to
    /// GetPlayerCtrl to find the player whose SideID becomes _teamId.
    /// </summary>
    public int AreaNumber;

    [HideInInspector]
    public PlayerCtrl fromPC;
    int _skillSideID;//释放技能的阵营
    int _teamId;//使用实例化阵营

    public const string Method_DelayExit = "DelayExit";

    public SkillSystemPara SSP;

    /// <summary>
    /// Reads SSP and AreaNumber, so both must be set first. intervalTime is the damage period used
    /// by OnTriggerStay. If no player is found for -AreaNumber, _teamId keeps its previous value.
    /// </summary>
    public void Start_CircleSkill(float stayTime, int sideID, float intervalTime = 1f)
    {
        _skillSideID = sideID;
        continueIntervalTime = intervalTime;
        PoolTick poolTick = GetComponent<PoolTick>();
        if (poolTick != null)
        {
            // The lifetime is handed to PoolTick when one is present. Without a PoolTick, nothing
            // here ends the area.
            poolTick.DestorySelf(stayTime);
        }

        PlayerCtrl ctrl = RoomDataManager.instance.GetPlayerCtrl(-AreaNumber);
        if (ctrl != null) {
            _teamId = ctrl.SideID;

        }

        // Only the reflect branch uses this, and only when it is not null. The skill must have an
        // entry in RefSkillInfoList for a reflect to happen.
        _refSkillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(SSP.skillID);
    }

    /// <summary>
    /// 传一个buff数组来设置子弹攻击带的Buff
    /// </summary>
    List<SkillEffect> skillEffectList = new List<SkillEffect>();
    /// <summary>
    /// The list is stored by reference, so later changes the caller makes to it reach the damage
    /// applied in OnTriggerStay.
    /// </summary>
    public void SetEffect(List<SkillEffect> _se)
    {
        skillEffectList = _se;
    }

    RefSkillInfo _refSkillInfo;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject != null)
        {
            if (other.CompareTag("Player"))
            {
                PlayerCtrl pc = other.GetComponent<PlayerCtrl>();
                if (pc == null) return;
                if (pc != null && fromPC != null)
                {
                    if (PhotonNetwork.isMasterClient)
                    {
                        if (pc.IsReflect || pc.IsSuperReflect) {           // 轮盘特效 增加超级反射

                            // A reflect needs all of these: the bullet was not reflected before,
                            // the reflector is not on the caster's side, the skill is not tagged
                            // Channel or Move, damage is positive, and pc.CanReflect accepts this
                            // instance.
                            if (!SSP.isReflected && pc.SideID != fromPC.SideID)//子弹没有反弹 & 反射者和发射者不是同一阵营
                            {
                                RefSkill refSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(SSP.skillID);
                                if (refSkill != null)
                                {
                                    if (!refSkill.tag.Contains(SkillTag.Channel.ToString()))
                                    {

                                        if (!refSkill.tag.Contains(SkillTag.Move.ToString()))
                                        {
                                            if (SSP.damage > 0 && pc.CanReflect(SSP.instanceID, SSP.skillID, fromPC.PlayerID))
                                            {

                                                SkillParameterData skillData = new SkillParameterData();

                                                skillData.skillID = SSP.skillID;
                                                skillData.isReflect = true;
                                                skillData.instanceID = pc.GetBulletID();

                                                // This vector points from the reflector back to the
                                                // caster. The new bullet is born at the reflector
                                                // and aimed along it.
                                                Vector3 _v3 = fromPC.transform.position - pc.transform.position;
                                                Vector3 _worldV3 = Quaternion.LookRotation(_v3).eulerAngles;

                                                if (_refSkillInfo != null)
                                                {
                                                    skillData.bornV3 = pc.transform.position;
                                                    skillData.skillAngle = _worldV3;
                                                    // Only skill 1007 is fired back. Any other skill
                                                    // that passes every check is not reflected.
                                                    switch (SSP.skillID)
                                                    {
                                                        case 1007:
                                                            //总之调用RPC向全体主机发布实例化子弹指令
                                                            pc.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(skillData.ToJson()));
                                                            break;
                                                        default:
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

                // Re-entering stops a pending DelayExit, so a player who stepped out briefly is
                // not removed from the area 0.6 seconds later.
                if (exitCorDic.ContainsKey(pc.PlayerID)) {
                    StopCoroutine(exitCorDic[pc.PlayerID]);
                    exitCorDic.Remove(pc.PlayerID);
                }
                
                // Only players on _teamId's side are marked. Other players who enter change
                // nothing here.
                if (pc.SideID == _teamId)
                {
                    pc.PlayerChangeAreaForFireSmoke(AreaNumber, true);
                }
            }
        }
    }

    /// <summary>
    /// Per-player damage state keyed by PlayerID: seconds accumulated toward the next tick, and the
    /// number of ticks dealt. Neither dictionary is cleared on exit or in OnEnable, so leftover
    /// time carries into a player's next stay.
    /// </summary>
    Dictionary<int, float> continueHitCounterDic = new Dictionary<int, float>();
    Dictionary<int, int> continueHitTimesCounterDic = new Dictionary<int, int>();
    float continueIntervalTime = 1f;

    void OnTriggerStay(Collider other) {
        if (other.gameObject != null)
        {
            if (other.CompareTag("Player"))
            {
                PlayerCtrl pc = other.GetComponent<PlayerCtrl>();
                if (pc == null) return;
                // The player is marked again on every stay step, not only on entry.
                if (pc.SideID == _teamId)
                {
                    pc.PlayerChangeAreaForFireSmoke(AreaNumber, true);
                }

                if (PhotonNetwork.isMasterClient) {

                    // Damage goes to anyone not on _skillSideID, the caster's side. That side can
                    // differ from _teamId, which is used for marking.
                    if (pc.SideID != _skillSideID) {
                        // The first stay step only registers the player; hits start once the
                        // accumulated time reaches the interval. Example: with a 1 s interval and
                        // 0.02 s steps, the first hit comes after about 50 steps, then one each
                        // second. Subtracting the interval, rather than resetting to zero, keeps
                        // the remainder so the ticks do not drift.
                        if (continueHitCounterDic.ContainsKey(pc.PlayerID))
                        {
                            continueHitCounterDic[pc.PlayerID] += Time.deltaTime;
                            
                            if (continueHitCounterDic[pc.PlayerID] >= continueIntervalTime)
                            {
                                continueHitCounterDic[pc.PlayerID] -= continueIntervalTime;
                                continueHitTimesCounterDic[pc.PlayerID]++;

                                // The attacker is fromPC, so fromPC must be set before an enemy
                                // stays in the area.
                                pc.photonView.RPC("RPC_HitEffectShow", PhotonTargets.All, pc.transform.position, HitPoolType.HIT_EFFECT_NONE, fromPC.PlayerID);
                                pc.OnDamage(SSP.damage, fromPC.PlayerID, skillEffectList, 0, fromPC.transform);
                            }
                        }
                        else {
                            continueHitTimesCounterDic.Add(pc.PlayerID, 0);
                            continueHitCounterDic.Add(pc.PlayerID, Time.deltaTime);
                        }
                    }
                }

            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject != null)
        {
            if (other.CompareTag("Player"))
            {
                PlayerCtrl pc = other.GetComponent<PlayerCtrl>();
                if (pc == null) return;
                if (exitCorDic.ContainsKey(pc.PlayerID))
                {
                    StopCoroutine(exitCorDic[pc.PlayerID]);
                    exitCorDic.Remove(pc.PlayerID);
                }

                // The handle is stored so that a re-entry or a later exit can stop this coroutine.
                Coroutine _cor = StartCoroutine(Method_DelayExit, pc);
                exitCorDic.Add(pc.PlayerID, _cor);
            }
        }
    }

    Dictionary<int, Coroutine> exitCorDic = new Dictionary<int, Coroutine>();

    /// <summary>
    /// Clears exit handles left over from the previous use when the object is enabled again.
    /// </summary>
    void OnEnable() {
        exitCorDic.Clear();
    }

    void OnDisable()
    {
        // Every teammate of fromPC that still has this AreaNumber recorded is taken out of the
        // area at once, without waiting for any pending DelayExit.
        if (RoomDataManager.instance != null && fromPC != null)
        {
            List<PlayerCtrl> pcList = RoomDataManager.instance.GetTeamPlayerCtrl(fromPC.SideID);
            if (pcList.Count > 0)
            {
                for (int i = 0; i < pcList.Count; i++)
                {
                    PlayerCtrl _pc = pcList[i];
                    if (_pc != null)
                    {
                        if (_pc.fireSmokeAreaNumArray.ContainsKey(AreaNumber))
                        {
                            _pc.PlayerChangeAreaForFireSmoke(AreaNumber, false);
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// A re-entry within 0.6 seconds cancels this through exitCorDic. When it finishes, its handle
    /// stays in the dictionary until the next enter or exit for that player removes it.
    /// </summary>
    IEnumerator DelayExit(PlayerCtrl pc) {
        yield return new WaitForSeconds(0.6f);
        DebugGame.Log("延迟0.6f秒解除隐身状态", DebugColor.Custom_SkyBlue);
        pc.PlayerChangeAreaForFireSmoke(AreaNumber, false);
    }
}

/*
 * Handles self-buff skills that only play an effect. The local side applies the caster's own skill
 * effects, picks the effect type whose duration to show and runs any per-step action. It then
 * broadcasts the skill ID, duration, step and born position, and the RPC side maps ID and step to
 * an attack effect spawned on the caster. Skills 2101 and 6102 come in two steps. For 6102, fields
 * keep the step 1 health, position and effect so step 2 can restore the first two and remove the
 * third.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillEvent_OnlyEffectSK : BaseSkillEvent
{
    /// <summary>
    /// Health recorded at 6102 step 1 on this client.
    /// </summary>
    private int markHP = 0;
    /// <summary>
    /// Most recent effect spawned by the RPC side; replaced on every call except 6102 step 2.
    /// </summary>
    private GameObject tempSkillGO;

    /// <summary>
    /// Position recorded at 6102 step 1; the caster is moved back here at step 2.
    /// </summary>
    private Vector3 markPos = Vector3.zero;

    public override void SkillActionLocal(SkillParameterData paraData = null)
    {


        List<SkillEffect> seList = playerCtrl.GetSelfSkillEffectList(skillID);
        playerCtrl.SkillEffectSelfCheck(seList);

        // Effect type whose duration is shown; it stays EffectSelfSpeed for 2101 step 2, which
        // only sends the buff-removal RPC.
        SkillEffectType seType = SkillEffectType.EffectSelfSpeed;
        switch (skillID)
        {
            case 2004:
                seType = SkillEffectType.DamageReduction;
                break;
            case 2101:
                if (paraData.step == 1)
                {
                    seType = SkillEffectType.RecoverHP;
                }
                else if (paraData.step == 2)
                {
                    playerCtrl.photonView.RPC("RPC_RemoveSkillID_2101_Buff", PhotonTargets.All);
                }
                break;
            case 3003:
            case 3104:
                seType = SkillEffectType.Reflect;
                break;
            case 4002:
                seType = SkillEffectType.Invisible;
                break;
            case 6003:
                seType = SkillEffectType.Invincible;
                break;
            case 6005:
                seType = SkillEffectType.EffectSelfSpeed;
                break;
            case 6105:
                seType = SkillEffectType.Athanasy;
                break;
            case 6102:
                if (paraData.step == 1)
                {
                    markHP = playerCtrl.Health;
                    markPos = playerCtrl.transform.position;
                    paraData.bornV3 = playerCtrl.transform.position;
                }
                else if (paraData.step == 2)
                {
                    // Health is restored only if it dropped since step 1, so a gain is kept; the
                    // caster is then moved back.
                    if (markHP > playerCtrl.Health)
                    {
                        playerCtrl.photonView.RPC("RPC_HealthChange", PhotonTargets.All, new object[] { markHP, playerCtrl.PlayerID });
                    }

                    playerCtrl.transform.position = markPos;
                }
                break;
            // Unknown IDs are logged and nothing is broadcast.
            default:
                DebugGame.Log("调用未配置技能的SkillActionLocal！请检查！skillID=" + skillID, DebugColor.Red);
                return;
        }

        float showSkillEffectTime = 0;

        // There is no break, so the last matching effect sets the duration; with no match it stays
        // 0.
        for (int i = 0; i < seList.Count; i++)
        {
            if (seList[i].effectType == seType)
            {
                showSkillEffectTime = seList[i].effectTime;
            }
        }

        // These four skills take their duration from the table's destroy time instead of the
        // effect list.
        if (skillID == 2101)
        {
            RefSkillInfo _rsi = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(skillID);
            showSkillEffectTime = _rsi.skillDestroyTimes;
        }
        if (skillID == 6105)
        {
            RefSkillInfo _rsi = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(skillID);
            showSkillEffectTime = _rsi.skillDestroyTimes;
        }
        if (skillID == 6102)
        {
            RefSkillInfo _rsi = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(skillID);
            showSkillEffectTime = _rsi.skillDestroyTimes;
        }
        if (skillID == 3104)
        {
            RefSkillInfo _rsi = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(skillID);
            showSkillEffectTime = _rsi.skillDestroyTimes;
        }

        // A non-positive duration is logged, but the packet is still sent.
        if (showSkillEffectTime <= 0)
        {
            DebugGame.LogError("特效技能未获得效果持续时间，请检查！skillID=" + skillID);
        }
        SkillParameterData spd = new SkillParameterData() { skillID = skillID, stayTime = showSkillEffectTime };
        // Step and born position are copied only when parameters were passed; otherwise both keep
        // the packet defaults.
        if (paraData != null)
        {
            spd.step = paraData.step;
            spd.bornV3 = paraData.bornV3;
        }
        playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, new object[] { JsonUtility.ToStringForJS(spd.ToJson()) });
    }

    public override void SkillActionFromRPC(SkillParameterData paraData)
    {
        AttackPoolType apType = AttackPoolType.ATK_SKILL_ID_3003;
        switch (skillID)
        {
            case 3003:
                apType = AttackPoolType.ATK_SKILL_ID_3003;
                break;
            case 3104:
                apType = AttackPoolType.ATK_SKILL_ID_3104;
                break;
            case 4002:
                apType = AttackPoolType.ATK_SKILL_ID_4002;
                break;
            // Only step 1 of 2101 shows an effect; other steps spawn nothing.
            case 2101:
                if (paraData.step == 1)
                {
                    apType = AttackPoolType.ATK_SKILL_ID_2101;
                }
                else
                {
                    return;
                }
                break;
            case 6003:
                apType = AttackPoolType.ATK_SKILL_ID_6003;
                break;
            case 6105:
                apType = AttackPoolType.ATK_SKILL_ID_6105;
                break;
            case 6102:
                if (paraData.step == 1)
                {
                    apType = AttackPoolType.ATK_SKILL_ID_6102_1;
                }
                else if (paraData.step == 2)
                {
                    apType = AttackPoolType.ATK_SKILL_ID_6102_2;
                }
                break;
            // IDs without a case here, such as 2004 and 6005, are logged and show no effect.
            default:
                DebugGame.Log("调用未配置技能的SkillActionLocal！请检查！skillID=" + skillID, DebugColor.Red);
                return;
        }

        GameObject effect = playerCtrl.CreateOneAttackEffect(apType, playerCtrl.transform.position, paraData.stayTime);
        // Step 2 of 6102 removes the effect stored from the previous call at once and returns, so
        // its own effect is not kept in tempSkillGO.
        if (skillID == 6102 && paraData.step == 2)
        {
            if (tempSkillGO != null)
            {
                AttackPoolTick tempAPT = tempSkillGO.GetComponent<AttackPoolTick>();
                tempAPT.DestorySelf(0f);
            }
            return;
        }
        tempSkillGO = effect;
    }

}

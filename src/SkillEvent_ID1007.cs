/*
 * Plays skill 1007 only through the networked call, since the local entry is empty: the RPC
 * handler starts a coroutine that reads the skill's table row and waits its attack delay. It then
 * pulls an object from the weapon pool and gives that object's FireSmokeSystem the damage packet,
 * effect list and lifetime before starting it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillEvent_ID1007 : BaseSkillEvent
{
    public override void SkillActionLocal(SkillParameterData paraData = null)
    {
    }

    public override void SkillActionFromRPC(SkillParameterData paraData)
    {
        StartCoroutine(IE_SkillAction(paraData));
    }


    IEnumerator IE_SkillAction(SkillParameterData paraData)
    {
        RefSkillInfo _refSkillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(1007);
        if (_refSkillInfo == null)
        {
            DebugGame.LogError("技能1007未找到表的配置扩展信息!");
        }
        float delayTime = _refSkillInfo.skillAttackDelayTimes;
        
        yield return new WaitForSeconds(delayTime);
        WeaponPoolType wpType = WeaponPoolType.SKILL_ID_1007;
        float adjustSizeRate = 1f;

        ///以下为Sk信息
        int damage = _refSkillInfo.skillValue + Mathf.CeilToInt(_refSkillInfo.skillValueRate * playerCtrl.ppData.playerMaxAp);
        Transform parent_T = playerCtrl.effectStay_T;
        Vector3 adjustV3 = Vector3.zero;
        // Lifetime defaults to 1 second and is replaced only by a positive table value; zero or
        // less is logged.
        float skillDeatroyTime = 1f;
        if (_refSkillInfo.skillDestroyTimes > 0)
        {
            skillDeatroyTime = _refSkillInfo.skillDestroyTimes;
        }
        else
        {
            DebugGame.LogError("技能" + _refSkillInfo.skillId + "未配置技能销毁时间，已使用默认值1，请检查");
        }
        SkillSystemPara SSP = new SkillSystemPara();
        SSP.skillID = skillID;
        SSP.sideID = playerCtrl.SideID;
        SSP.shotPC = playerCtrl;
        SSP.isReflected = paraData.isReflect;
        SSP.instanceID = paraData.instanceID;

        SSP.damageRate = paraData.damageRate;
        // Damage is skillValue plus the ceiling of skillValueRate times max AP, then scaled by
        // damageRate and rounded on the next line; e.g. 100 + ceil(0.5 × 31) = 116, and a rate of
        // 1.5 gives 174.
        SSP.damage = _refSkillInfo.skillValue + Mathf.CeilToInt(_refSkillInfo.skillValueRate * playerCtrl.ppData.playerMaxAp);
        SSP.damage = Mathf.RoundToInt(SSP.damage * SSP.damageRate);

        GameObject bullet = playerCtrl.CreateOneObj(
            WeaponPool.instance.GetGO(wpType),
            parent_T,
            -1f,
            Vector3.zero,
            transform.position
            );
        // Replaces the spawn position passed to CreateOneObj with the bornV3 carried in the RPC
        // parameters.
        bullet.transform.position = paraData.bornV3+ adjustV3;
        bullet.transform.localScale = Vector3.one * adjustSizeRate * paraData.adjustScale;
        List<SkillEffect> seList = playerCtrl.GetSelfSkillEffectList(skillID);
        bullet.GetComponent<FireSmokeSystem>().SSP = SSP;
        bullet.GetComponent<FireSmokeSystem>().SetEffect(seList);

        // Negated sender ID, e.g. player 12 gives -12.
        bullet.GetComponent<FireSmokeSystem>().AreaNumber = -paraData.playerID;
        bullet.GetComponent<FireSmokeSystem>().fromPC = playerCtrl;
        bullet.GetComponent<FireSmokeSystem>().Start_CircleSkill(skillDeatroyTime, playerCtrl.SideID,0.2f);
    }
}

/*
 * Fires a flying circular skill shared by IDs 2003 and 7001 when the networked call arrives. A
 * coroutine picks pool types and scale for the ID, then waits the table delay unless the shot is
 * reflected. It spawns the pooled object, builds its parameter packet, files it in the shooter's
 * bulletDic under the skill ID, then starts it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillEvent_ID2003 : BaseSkillEvent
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
        WeaponPoolType wpType = WeaponPoolType.SKILL_ID_2003;
        HitPoolType hpType = HitPoolType.SKILL_ID_2003;
        SkillDamageType sdType = SkillDamageType.Skill_Once;
        float adjustScale = 4f;
        // Defaults describe 2003; 7001 swaps in its own weapon and hit pools and a scale of 1
        // instead of 4.
        switch (skillID)
        {
            case 7001:
                wpType = WeaponPoolType.SKILL_ID_7001;
                hpType = HitPoolType.SKILL_ID_7001;
                adjustScale = 1;
                break;
        }
        RefSkillInfo _refSkillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(skillID);
        if (_refSkillInfo == null)
        {
            DebugGame.LogError("技能" + skillID + "未找到表的配置扩展信息!");
        }

        // Reflected shots skip the configured attack delay.
        if (paraData.isReflect)
        {
            yield return new WaitForSeconds(0);
        }
        else
        {
            yield return new WaitForSeconds(_refSkillInfo.skillAttackDelayTimes);
        }


        GameObject bullet = null;
        bullet = playerCtrl.CreateOneObj(
                WeaponPool.instance.GetGO(wpType),
                playerCtrl.effectStay_T,
                paraData.stayTime,
                Vector3.zero,
                paraData.bornV3
                );
        // Raw damage only: damageRate goes into the packet separately and is not multiplied in
        // here.
        int _damage = _refSkillInfo.skillValue + Mathf.CeilToInt(_refSkillInfo.skillValueRate * playerCtrl.ppData.playerMaxAp);

        SkillSystemPara ssp = new SkillSystemPara(){
            speed = new Vector3(0, 0, paraData.moveSpeedEveryFrame),
            sideID = playerCtrl.SideID,
            damage = _damage,
            hitType = hpType,
            skillDamageType = sdType,
            targetPos = paraData.targetPos,
            needFly = true,
            skillID = skillID,
            intervalTime = 0.1f,
            instanceID = paraData.instanceID,
            isReflected = paraData.isReflect,
            damageRate = paraData.damageRate
        };
        // 7001 ticks every 0.2 seconds instead of 0.1.
        switch (skillID)
        {
            case 7001:
                ssp.intervalTime = 0.2f;
                break;
        }

        ssp.shotPC = playerCtrl;

        // Final scale is the per-ID base times the RPC's scale, e.g. 4 × 1.5 = 6.
        bullet.transform.localScale = Vector3.one * adjustScale * paraData.adjustScale;
        List<SkillEffect> seList = playerCtrl.GetSelfSkillEffectList(skillID);

        bullet.GetComponent<SkillSystem>().SetEffect(seList);

        // Appends to the list kept for this skill ID, creating it on first use so later shots
        // share it.
        if (playerCtrl.bulletDic.ContainsKey(skillID))
        {
            playerCtrl.bulletDic[skillID].Add(bullet.GetComponent<SkillSystem>());
        }
        else
        {
            List<SkillSystem> listTemp = new List<SkillSystem>();
            listTemp.Add(bullet.GetComponent<SkillSystem>());
            playerCtrl.bulletDic.Add(skillID, listTemp);
        }

        bullet.GetComponent<SkillSystem>().Start_CircleRoundSkill(ssp);
    }


}

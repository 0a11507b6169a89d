/*
 * Casts homing skill 4001 in two stages. The local side picks the nearest opposing player and
 * broadcasts the parameters to every client. Each client's RPC handler then waits the table delay,
 * or none when reflected, before BuildFx runs. BuildFx spawns a pooled projectile at the caster,
 * fills a Skill_Trace packet, files the projectile in bulletDic and starts it toward the chosen
 * target. A target ID of 0 means no target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillEvent_ID4001 : BaseSkillEvent
{
    public override void SkillActionLocal(SkillParameterData paraData = null)
    {
        // No opposing player found sets targetPlayerID to 0, which BuildFx treats as having no
        // target.
        Transform trans = RoomDataManager.instance.GetNearOtherTeamPlayerTrans(playerCtrl);
        if (trans == null)
        {
            paraData.targetPlayerID = 0;
        }
        else
        {
            int playerID = trans.GetComponent<PlayerCtrl>().PlayerID;
            if (playerID == 0)
            {
                DebugGame.LogError("未找到同阵营玩家");
            }
            paraData.targetPlayerID = playerID;
        }


        // Parameters are serialized to JSON and sent to all clients, including the sender.
        playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, new object[] { JsonUtility.ToStringForJS(paraData.ToJson()) });
    }

    public override void SkillActionFromRPC(SkillParameterData paraData)
    {
        StartCoroutine(DelaySkillAction(paraData));
    }

    IEnumerator DelaySkillAction(SkillParameterData paraData)
    {
        RefSkillInfo _refSkillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(4001);
        if (_refSkillInfo == null)
        {
            DebugGame.LogError("技能" + 4001 + "未找到相应的表的技能扩展信息");
        }
        if (paraData.isReflect)
        {
            yield return new WaitForSeconds(0);
        }
        else
        {
            yield return new WaitForSeconds(_refSkillInfo.skillAttackDelayTimes);
        }
        // Lifetime defaults to 3 seconds here and is replaced only by a positive table value.
        float skillDeatroyTime = 3f;
        if (_refSkillInfo.skillDestroyTimes > 0)
        {
            skillDeatroyTime = _refSkillInfo.skillDestroyTimes;
        }
        else
        {
            DebugGame.Log("技能" + _refSkillInfo.skillId + "未配置技能销毁时间，已使用默认值3，请检查", DebugColor.Red);
        }
        BuildFx(_refSkillInfo, paraData);
    }

    void BuildFx(RefSkillInfo _refSkillInfo, SkillParameterData paraData)
    {
        SkillSystemPara ssp = new SkillSystemPara();
        ssp.speed = new Vector3(0, 0, paraData.moveSpeedEveryFrame);
        ssp.sideID = playerCtrl.SideID;
        // Damage is skillValue plus ceil(skillValueRate × max AP), e.g. 80 + ceil(0.25 × 50 =
        // 12.5) = 93; damageRate is stored beside it, not applied.
        ssp.damage = _refSkillInfo.skillValue + Mathf.CeilToInt(_refSkillInfo.skillValueRate * playerCtrl.ppData.playerMaxAp);
        ssp.damageRate = paraData.damageRate;
        ssp.hitType = HitPoolType.SKILL_ID_4001;
        ssp.skillDamageType = SkillDamageType.Skill_Trace;
        ssp.intervalTime = 0.1f;
        ssp.shotPC = playerCtrl;
        ssp.needFly = true;
        ssp.skillID = skillID;
        ssp.instanceID = paraData.instanceID;
        ssp.isReflected = paraData.isReflect;


        WeaponPoolType wpType = WeaponPoolType.SKILL_ID_4001;
        float adjustSizeRate = 1f;

        Transform parent_T = playerCtrl.effectStay_T;
        Vector3 adjustV3 = Vector3.zero;
        // stayTime is set only from a positive table value; otherwise the packet keeps its own
        // default.
        if (_refSkillInfo.skillDestroyTimes > 0)
        {
            ssp.stayTime = _refSkillInfo.skillDestroyTimes;
        }
        else
        {
            DebugGame.Log("技能" + skillID + "未配置技能销毁时间，已使用默认值1，请检查", DebugColor.Red);
        }
        GameObject bullet = playerCtrl.CreateOneObj(
            WeaponPool.instance.GetGO(wpType, paraData),
            parent_T,
            -1f,
            Vector3.zero,
            transform.position
            );
        // The projectile starts from the caster's position, overriding the spawn point given to
        // CreateOneObj.
        bullet.transform.position = playerCtrl.transform.position;
        bullet.transform.localScale = Vector3.one * adjustSizeRate * paraData.adjustScale;
        // Without a target the projectile takes the caster model's rotation, so it starts out
        // facing the caster's way.
        if (paraData.targetPlayerID == 0)
        {
            bullet.transform.rotation = playerCtrl.playerAni.transform.rotation;
        }

        List<SkillEffect> seList = playerCtrl.GetSelfSkillEffectList(skillID);
        bullet.GetComponent<SkillSystem>().SetEffect(seList);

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




        // Target ID and the player looked up by it are assigned before StartMove, which comes
        // last.
        bullet.GetComponent<SkillSystem>().tracePlayerID = paraData.targetPlayerID;
        bullet.GetComponent<SkillSystem>().tracePlayer_T = RoomDataManager.instance.GetPlayerCtrl(paraData.targetPlayerID);
        bullet.GetComponent<SkillSystem>().StartMove(ssp);
    }

}

/*
 * Skill 6008 sends a tracking projectile to the player returned by GetLowBloodPlayerID. The local
 * side picks that player, takes a new bullet instance ID and broadcasts. Every client then builds
 * a single-hit Skill_Trace packet and spawns the projectile at the caster's shot point, facing the
 * caster's way. It starts the projectile and records it in bulletDic.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class SkillEvent_ID6008 : BaseSkillEvent
{
    public override void SkillActionLocal(SkillParameterData paraData = null)
    {

        int playerID = RoomDataManager.instance.GetLowBloodPlayerID();
        // An ID of 0 is only logged; the packet is still sent with that target.
        if (playerID == 0)
        {
            DebugGame.LogError("未找到同阵营玩家");
        }


        SkillParameterData spd = new SkillParameterData();
        spd.skillID = skillID;
        spd.instanceID = playerCtrl.GetBulletID();
        spd.targetPlayerID = playerID;
        playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, new object[] { JsonUtility.ToStringForJS(spd.ToJson()) });
    }

    public override void SkillActionFromRPC(SkillParameterData paraData)
    {
        RefSkillInfo _rsi = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(6008);
        SkillSystemPara SSP = new SkillSystemPara();
        SSP.skillDamageType = SkillDamageType.Skill_Trace;
        SSP.hitType = HitPoolType.SKILL_ID_6008;
        SSP.needFly = true;
        SSP.skillID = skillID;
        SSP.sideID = playerCtrl.SideID;
        SSP.hitTimes = 1;
        SSP.speed = new Vector3(0, 0, paraData.moveSpeedEveryFrame);
        // Lifetime starts at 3 seconds and is replaced below only when the table gives a positive
        // destroy time.
        SSP.stayTime = 3;
        SSP.shotPC = playerCtrl;

        // Damage is skillValue plus ceil(skillValueRate × max AP); damageRate is stored separately
        // without being applied here.
        SSP.damage = _rsi.skillValue + Mathf.CeilToInt(_rsi.skillValueRate * playerCtrl.ppData.playerMaxAp);
        SSP.damageRate = paraData.damageRate;
        SSP.instanceID = paraData.instanceID;
        if (_rsi.skillDestroyTimes > 0)
        {
            SSP.stayTime = _rsi.skillDestroyTimes;
        }
        else
        {
            DebugGame.Log("技能" + 6008 + "未配置技能销毁时间，已使用默认值3，请检查", DebugColor.Red);
        }
        GameObject bullet = playerCtrl.CreateOneObj(WeaponPool.instance.GetGO(WeaponPoolType.SKILL_ID_6008), playerCtrl.effectStay_T, -1f,
               Vector3.zero, playerCtrl.bulletShotPoint_T.position);
        bullet.transform.rotation = playerCtrl.playerAni.transform.rotation;
        bullet.GetComponent<SkillSystem>().tracePlayerID = paraData.targetPlayerID;
        bullet.GetComponent<SkillSystem>().tracePlayer_T = RoomDataManager.instance.GetPlayerCtrl(paraData.targetPlayerID);
        // Movement starts before the scale is reset and the effect list is assigned on the
        // following lines.
        bullet.GetComponent<SkillSystem>().StartMove(SSP);
        bullet.transform.localScale = Vector3.one;
        List<SkillEffect> seList = playerCtrl.GetSelfSkillEffectList(6008);
        bullet.GetComponent<SkillSystem>().SetEffect(seList);

        // Bullets are filed under the literal key 6008, not the skillID field.
        if (playerCtrl.bulletDic.ContainsKey(6008))
        {
            playerCtrl.bulletDic[6008].Add(bullet.GetComponent<SkillSystem>());
        }
        else
        {
            List<SkillSystem> listTemp = new List<SkillSystem>();
            listTemp.Add(bullet.GetComponent<SkillSystem>());
            playerCtrl.bulletDic.Add(6008, listTemp);
        }
    }
}

/*
 * Skill 6006 calls ResetAllSkillCDTime on the casting client, then broadcasts a packet with a
 * one-second stay time; each client spawns the 6006 attack effect at the caster for that long.
 */
using UnityEngine;

public class SkillEvent_ID6006 : BaseSkillEvent
{

    public override void SkillActionLocal(SkillParameterData paraData = null)
    {
        PlayerButtonEventReg.instance.ResetAllSkillCDTime();
        SkillParameterData spd = new SkillParameterData();
        spd.skillID = skillID;
        spd.stayTime = 1f;
        playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, new object[] { JsonUtility.ToStringForJS(spd.ToJson()) });

    }

    public override void SkillActionFromRPC(SkillParameterData paraData)
    {
        AttackPoolType apType = AttackPoolType.ATK_SKILL_ID_6006;

        playerCtrl.CreateOneAttackEffect(apType, playerCtrl.transform.position, paraData.stayTime);
    }

}

/*
 * Flash skill 6002: the local side asks the caster's inductor manager for a teleport point and
 * broadcasts it. Every client then plays a burst at the old spot, moves the caster to the point,
 * and draws a trail effect that chases the caster from the old spot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SkillEvent_ID6002 : BaseSkillEvent
{



    public override void SkillActionLocal(SkillParameterData paraData = null)
    {
        //瞬移
        SkillParameterData spd = new SkillParameterData();
        spd.skillID = skillID;
        spd.targetPos = playerCtrl.inductorMgr.GetFlashPoint();
        List<SkillEffect> seList = playerCtrl.GetSelfSkillEffectList(6002);
        playerCtrl.SkillEffectSelfCheck(seList);

        playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, new object[] { JsonUtility.ToStringForJS(spd.ToJson()) });

    }

    public override void SkillActionFromRPC(SkillParameterData paraData)
    {
        playerCtrl.CreateOneAttackEffect(AttackPoolType.ATK_SKILL_ID_6002, transform.position, 1f);

        Vector3 currPos = transform.position;
        transform.position = paraData.targetPos;

        GameObject effect = WeaponPool.instance.GetHitGO(HitPoolType.SKILL_ID_6002);
        effect.transform.SetParent(playerCtrl.effectStay_T);
        effect.transform.localScale = Vector3.one;
        // The trail starts at the old x and z but at the shot point's height.
        effect.transform.position = new Vector3(currPos.x, playerCtrl.bulletShotPoint_T.position.y, currPos.z);
        StartCoroutine(Skill16_Flash_LineEffect(effect.transform));
    }

    IEnumerator Skill16_Flash_LineEffect(Transform effect_T)
    {
        Vector3 target = new Vector3(transform.position.x, playerCtrl.bulletShotPoint_T.position.y, transform.position.z);
        while (Vector3.Distance(effect_T.position,target)>0.5f)
        {
            target = new Vector3(transform.position.x, playerCtrl.bulletShotPoint_T.position.y, transform.position.z);
            // Each frame closes 30% of the remaining gap and re-aims at the caster's current spot;
            // a 10-unit gap drops below 0.5 after 9 frames, and the trail is then destroyed.
            effect_T.position = Vector3.Lerp(effect_T.position, target, 0.3f);
            yield return new WaitForEndOfFrame();
        }
        effect_T.GetComponent<HitPoolTick>().DestorySelf(0f);
    }



}

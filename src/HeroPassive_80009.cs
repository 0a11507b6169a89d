/*
 * Passive that spawns skill 80009 at its owner's position. It broadcasts RPC_SkillAction to all
 * clients with a new bullet ID, then starts a 15-second cooldown.
 */
using UnityEngine;

public class HeroPassive_80009 : BaseHeroPassiveSkill 
{
    void Start() 
    {
        CountDownTime = 15f;
    }


    #region 荆棘亡纹

    public override void DefaultAction() 
    {
        SkillParameterData skillParameterData = new SkillParameterData();

        skillParameterData.instanceID = playerCtrl.GetBulletID();
        skillParameterData.skillID = 80009;
        skillParameterData.bornV3 = playerCtrl.transform.position;
        playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(skillParameterData.ToJson()));

        CountDownBegin();
    }

    #endregion
}

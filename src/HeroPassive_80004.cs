/*
 * Passive that boosts the owner's whole team with a 30% chance per call. On success it sends each
 * teammate, by RPC to all clients, a SkillEffect of +0.3 self speed lasting 3 seconds, together
 * with a hit-effect display, and then starts the 15-second cooldown. A failed roll returns before
 * CountDownBegin, so no cooldown starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroPassive_80004 : BaseHeroPassiveSkill {

    

    void Start() {
        CountDownTime = 15f;
    }

    public override void DefaultAction() {

        // Integer Random.Range excludes its maximum, so probability is 0–99. Values 0–29 continue,
        // which is a 30% chance.
        int probability = UnityEngine.Random.Range(0, 100);
        if (probability >= 30)
        {
            DebugGame.Log("战争序曲不触发", DebugColor.White);
            return;
        }
        int eff = 1;
        
        // The list is taken from the owner's SideID. Each RPC is sent through that teammate's own
        // photonView.
        List<PlayerCtrl> _teamPCList = RoomDataManager.instance.GetTeamPlayerCtrl(playerCtrl.SideID);
        switch (eff)
        {
            case 0:
                DebugGame.Log("触发！战争序曲：加血", DebugColor.Yellow);
                for (int i = 0; i < _teamPCList.Count; i++) {
                    _teamPCList[i].photonView.RPC("RPC_AddHP", PhotonTargets.All, 10, playerCtrl.PlayerID);
                    _teamPCList[i].photonView.RPC("RPC_HitEffectShow", PhotonTargets.All, Vector3.zero, HitPoolType.SKILL_ID_80004_Blood, playerCtrl.PlayerID);
                }
                break;
            case 1:
                DebugGame.Log("触发！战争序曲：加速", DebugColor.Yellow);
                SkillEffect addSkillEf = new SkillEffect();
                addSkillEf.effectType = SkillEffectType.EffectSelfSpeed;
                addSkillEf.effectTime = 3f;
                addSkillEf.effectValue = 0.3f;
                addSkillEf.skillId = HeroPassive.ID_80004;
                
                // The effect is serialized once and the same string is reused for every teammate.
                string _addSkillEffectString = JsonUtility.ToStringForJS(addSkillEf.ToJson());
                for (int i = 0; i < _teamPCList.Count; i++) {
                    _teamPCList[i].photonView.RPC("RPC_SkillEffectAdd", PhotonTargets.All, _addSkillEffectString);
                    _teamPCList[i].photonView.RPC("RPC_HitEffectShow", PhotonTargets.All, Vector3.zero, HitPoolType.SKILL_ID_80004_Speed, playerCtrl.PlayerID);
                }
                break;
            default:
                DebugGame.LogError("出现未配置随机数：" + eff);
                break;
        }
        CountDownBegin();
    }
}

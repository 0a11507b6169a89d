/*
 * Passive that heals its owner by 30% of max health over five seconds, then starts a 15-second
 * cooldown. The cooldown starts straight away, while the healing is still running.
 */
using UnityEngine;
using System.Collections;

public class HeroPassive_80006 : BaseHeroPassiveSkill {

    

    // Use this for initialization
    void Start () 
    {
        CountDownTime = 15f;
    }

    #region 绽放生命

    public override void DefaultAction() 
    {
        //在5秒内回复玩家总生命值的30%。

        StartCoroutine(AddHP(playerCtrl.ppData.playerMaxHealth * 0.3f));

        CountDownBegin();
    }

    IEnumerator AddHP(float allHP)
    {
        playerCtrl.photonView.RPC("RPC_HitEffectShow", PhotonTargets.All, this.transform.position, HitPoolType.SKILL_ID_80006, playerCtrl.PlayerID);
        // The per-second amount is truncated. Max health 1000 gives 300 in total, or 60 per tick.
        // Max health 333 gives 99.9, so 19 per tick and 95 in all.
        int oneSecondAdd = (int)(allHP / 5f);
        DebugGame.Log("触发被动：生命潜能", DebugColor.Yellow);
        for (int i = 0; i < 5; i++) 
        {
            yield return new WaitForSeconds(1f);
            playerCtrl.photonView.RPC("RPC_AddHP", PhotonTargets.All, oneSecondAdd, playerCtrl.PlayerID);
        }
        DebugGame.Log("生命潜能结束", DebugColor.Yellow);
    }

    #endregion
}

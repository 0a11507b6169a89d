/*
 * Chooses the nearest valid player for a skill. The tag overload reduces a skill's tags to one
 * category and calls the SkillTarget overload, which filters the room's candidates and keeps the
 * closest on the ground plane.
 */
using System.Collections.Generic;
using IO.Operations;
using UnityEngine;

public class SkillTools
{
    public static PlayerCtrl GetSkillTarget(PlayerCtrl atker, SkillTarget targetType)
    {
        List<PlayerPrivateData> players = RoomDataManager.instance.GetPlayersBySkillTarget(atker.ppData.TeamID, atker.PlayerID, targetType);
        int nTarget = players.Count;
        // 40000 is a squared distance, so only players closer than 200 units can be picked;
        // otherwise the result is null.
        float nCurProcDist = 40000f;
        PlayerCtrl pTmpTarget = null;
        for (int i = 0; i < nTarget; i++)
        {
            PlayerCtrl pTarget = players[i].playerCtrl;
            // Null, dead and invincible players are skipped.
            if (pTarget == null || pTarget.HasDead || pTarget.playerStateNum[(int)SkillEffectType.Invincible] > 0)
            {
                continue;
            }
            Vector3 enemyPos = pTarget.transform.position;
            // Height is ignored; only x and z count.
            float mag = Vector2.SqrMagnitude(new Vector2(enemyPos.x, enemyPos.z) - new Vector2(atker.transform.position.x, atker.transform.position.z));
            if (nCurProcDist > mag)
            {
                pTmpTarget = players[i].playerCtrl;
                nCurProcDist = mag;
            }
        }
        return pTmpTarget;
    }
    public static PlayerCtrl GetSkillTarget(PlayerCtrl atker, SkillTag[] tags)
    {
        // Damage, Projectile and Aoe tags map to Damage and Defense maps to Defense, with the last
        // match winning. {Defense, Aoe} gives Damage, while {Aoe, Defense} gives Defense.
        SkillTag tag = SkillTag.All;
        for (int j = tags.Length, i = 0; i < j; i++)
        {
            if (tags[i] == SkillTag.Damage || tags[i] == SkillTag.Projectile
                || tags[i] == SkillTag.Aoe)
            {
                tag = SkillTag.Damage;
            }
            else if (tags[i] == SkillTag.Defense)
            {
                tag = SkillTag.Defense;
            }
        }
        PlayerCtrl target = null;
        switch (tag)
        {
            case SkillTag.Damage:
            case SkillTag.Projectile:
                target = GetSkillTarget(atker, SkillTarget.Enemy);
                break;
            case SkillTag.Defense:
                target = GetSkillTarget(atker, SkillTarget.SeldAndTeammate);
                break;
            // Empty or other tag sets stay All and target the attacker's own side through
            // SkillTarget.Self.
            default:
                target = GetSkillTarget(atker, SkillTarget.Self);
                break;
        }
        return target;

    }
}

/*
 * Spawns the object for a shot-type skill when the skill arrives by RPC, and registers it with the
 * casting player. SkillActionFromRPC starts a coroutine that reads the skill's table row and fills
 * one SkillSystemPara with side, damage, lifetime, speed and reflect settings. It then waits the
 * table's attack delay, or no delay for a reflected shot, and takes a pooled object chosen by
 * skill ID with per-skill overrides, handing the parameters to that object's SkillSystem through
 * StartMove. Last, it scales the object, applies the player's self effects and adds its
 * SkillSystem to playerCtrl.bulletDic under the skill ID; SkillShotMax derives the bounce count,
 * and SkillId holds skill IDs as named constants.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SkillEvent_Shot : BaseSkillEvent
{
    /// <summary>
    /// Empty: a locally triggered shot spawns nothing here, and objects are created only through
    /// SkillActionFromRPC.
    /// </summary>
    public override void SkillActionLocal(SkillParameterData paraData = null)
    {

    }

    /// <summary>
    /// Runs the work as a coroutine on this component so the attack delay can pass before spawning;
    /// paraData must not be null, since its fields are read at once.
    /// </summary>
    public override void SkillActionFromRPC(SkillParameterData paraData)
    {
        base.StartCoroutine(IE_SkillAction(paraData));
    }

    IEnumerator IE_SkillAction(SkillParameterData paraData)
    {
        // This row supplies the attack delay, destroy time, damage values and hit count used
        // further down.
        RefSkillInfo _refSkillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(skillID);
        if (_refSkillInfo == null)
        {
            DebugGame.LogError("技能" + skillID + "未找到表的配置扩展信息!");
        }

        // Defaults shared by every case of the second switch; single cases override hitType,
        // skillDamageType, needFly, stayTime, intervalTime, damage or hitTimes where needed.
        SkillSystemPara SSP = new SkillSystemPara();
        SSP.skillDamageType = SkillDamageType.Skill_Bullet;
        SSP.hitType = HitPoolType.HIT_EFFECT_NONE;
        SSP.needFly = true;
        SSP.skillID = skillID;
        SSP.sideID = playerCtrl.SideID;
        SSP.hitTimes = 1;
        SSP.shotPC = playerCtrl;
        // Only skill 4101 changes this tick interval, to 0.2.
        SSP.intervalTime = 0.1f;
        // The reflect flag goes to the spawned object and also selects the zero wait below.
        SSP.isReflected = paraData.isReflect;

        // This extra effect is created before the wait, so it is already showing while the attack
        // delay runs.
        if (skillID == 4004 || skillID == 3110) //亚瑟
        {
            playerCtrl.CreateOneAttackEffect(AttackPoolType.ATK_SKILL_ID_4004, playerCtrl.bulletShotPoint_T.position, _refSkillInfo.skillAttackDelayTimes + 0.4f);//召唤亚瑟剑出现在头上用时多加0.4秒
        }
        // A zero wait still suspends the coroutine once, so even a reflected shot is spawned on a
        // later frame than the call.
        if (paraData.isReflect)
        {
            yield return new WaitForSeconds(0f); //帕丁的反射消耗默认为0
        }
        else
        {
            yield return new WaitForSeconds(_refSkillInfo.skillAttackDelayTimes);
        }

        // First switch only places an effect at the shot point: 2001 and 3101 share the 2001
        // effect, while 3105, 3107, 3108 and 1001 share the 1001 effect; every other ID gets none,
        // and apType is not read after this switch.
        AttackPoolType apType = AttackPoolType.ATK_SKILL_ID_1001;
        switch (skillID)
        {
            case 2001:
            case 3101:
                apType = AttackPoolType.ATK_SKILL_ID_2001;
                playerCtrl.CreateOneAttackEffect(apType, playerCtrl.bulletShotPoint_T.position, 2f);
                break;
            case 3105:
            case SkillId._1001:
                apType = AttackPoolType.ATK_SKILL_ID_1001;
                playerCtrl.CreateOneAttackEffect(apType, playerCtrl.bulletShotPoint_T.position, 2f);
                break;
            case 3107:
            case 3108:
                apType = AttackPoolType.ATK_SKILL_ID_1001;
                playerCtrl.CreateOneAttackEffect(apType, playerCtrl.bulletShotPoint_T.position, 2f);
                break;
        }

        // Stays null only for an unknown ID, and the default case ends the coroutine before it is
        // used.
        GameObject bullet = null;
        // Per-skill scale factor that is multiplied by paraData.adjustScale after the switch; for
        // example 9001 with adjustScale 1.5 ends at 2 × 1.5 = 3 on each axis.
        float adjustScaleRate = 1.0f;

        //修改技能射出速度
        SSP.speed = new Vector3(0f, 0f, paraData.moveSpeedEveryFrame);

        //根据子弹扩展表的配置信息设置技能持续时间
        SSP.stayTime = 3f;
        // The table destroy time replaces the 3 s default only when it is positive; zero or a
        // negative value keeps 3 and logs a message.
        if (_refSkillInfo.skillDestroyTimes > 0)
        {
            SSP.stayTime = _refSkillInfo.skillDestroyTimes;
        }
        else
        {
            DebugGame.Log("技能" + skillID + "未配置技能销毁时间，已使用默认值3，请检查", DebugColor.Red);
        }

        //根据子弹扩展表的配置信息设置技能伤害值
        SSP.damage = (int)_refSkillInfo.skillValue + Mathf.CeilToInt(_refSkillInfo.skillValueRate * playerCtrl.ppData.playerMaxAp);
        //以策划配置的技能为准
        SSP.damageRate = paraData.damageRate;

        //赋值唯一ID
        SSP.instanceID = paraData.instanceID;


        // Each known ID takes its object from WeaponPool, places it at paraData.bornV3 under
        // effectStay_T, turns it to paraData.skillAngle and calls StartMove after its parameter
        // changes. Damage was set just above as skillValue plus ceil(skillValueRate ×
        // playerMaxAp); for example 50 + ceil(0.5 × 101) = 50 + 51 = 101.
        switch (skillID)
        {
            case 9001:
                bullet = playerCtrl.CreateOneObj(WeaponPool.instance.GetGO(WeaponPoolType.SKILL_ID_9001), playerCtrl.effectStay_T, paraData.stayTime, Vector3.zero, paraData.bornV3, 1f);
                SSP.hitType = HitPoolType.SKILL_ID_9001;
                SSP.skillDamageType = SkillDamageType.Skill_Bullet;
                bullet.transform.rotation = Quaternion.Euler(paraData.skillAngle);
                adjustScaleRate = 2f;
                bullet.GetComponent<SkillSystem>().StartMove(SSP);
                break;
            case 2001:
                bullet = playerCtrl.CreateOneObj(WeaponPool.instance.GetGO(WeaponPoolType.SKILL_ID_2001), playerCtrl.effectStay_T, paraData.stayTime, Vector3.zero, paraData.bornV3, 1f);
                SSP.hitType = HitPoolType.SKILL_ID_2001;
                SSP.skillDamageType = SkillDamageType.Skill_Bullet;
                bullet.transform.rotation = Quaternion.Euler(paraData.skillAngle);
                adjustScaleRate = 2f;
                bullet.GetComponent<SkillSystem>().StartMove(SSP);
                break;
            case 2103:
                bullet = playerCtrl.CreateOneObj(WeaponPool.instance.GetGO(WeaponPoolType.SKILL_ID_2103), playerCtrl.effectStay_T, paraData.stayTime, Vector3.zero, paraData.bornV3, 1f);
                SSP.hitType = HitPoolType.HIT_EFFECT_NONE;
                // 2103 hits once and does not fly straight, because its path comes from
                // StartCircleFly, which runs after StartMove.
                SSP.skillDamageType = SkillDamageType.Skill_Once;
                bullet.transform.rotation = Quaternion.Euler(paraData.skillAngle);
                adjustScaleRate = 1f;
                // A fixed 3 s lifetime here overrides the table destroy time for this skill.
                SSP.stayTime = 3f;
                SSP.needFly = false;
                //曳光弹拖尾生成
                GameObject trailGO = WeaponPool.instance.GetTrailGO(TrailPoolType.Skill_ID_2103, paraData.bornV3);
                // The trail receives the object's transform and a 1.4 s value.
                trailGO.GetComponent<TrailPoolTick>().DestorySelf(1.4f, bullet.transform);
                bullet.GetComponent<SkillSystem>().StartMove(SSP);
                // The second argument is false only when step is 1; for example step 2 gives true.
                bullet.GetComponent<SkillSystem>().StartCircleFly(paraData.targetPos, paraData.step == 1 ? false : true); // b站动画修改成右边先飞，参数反着传
                break;
            case 7002:
                bullet = playerCtrl.CreateOneObj(WeaponPool.instance.GetGO(WeaponPoolType.SKILL_ID_7002), playerCtrl.effectStay_T, paraData.stayTime, Vector3.zero, paraData.bornV3, 1f);
                SSP.hitType = HitPoolType.SKILL_ID_7002;
                SSP.skillDamageType = SkillDamageType.Skill_Once;
                bullet.transform.rotation = Quaternion.Euler(paraData.skillAngle);
                adjustScaleRate = 1f;
                // Only 7002 forwards paraData.step, and every other case leaves SSP.Step at its
                // default of 1.
                SSP.Step = paraData.step;
                bullet.GetComponent<SkillSystem>().StartMove(SSP);
                break;
            case SkillId._1001:
                bullet = playerCtrl.CreateOneObj(WeaponPool.instance.GetGO(WeaponPoolType.SKILL_ID_1001), playerCtrl.effectStay_T, paraData.stayTime, Vector3.zero, paraData.bornV3);
                SSP.hitType = HitPoolType.SKILL_ID_1001;
                SSP.skillDamageType = SkillDamageType.Skill_Bullet;
                bullet.transform.rotation = Quaternion.Euler(paraData.skillAngle);
                adjustScaleRate = 1f;
                // 1001 deals no direct damage because the computed value is replaced by 0; it is
                // also the only ID whose self effects are not attached to the object below.
                SSP.damage = 0;
                bullet.GetComponent<SkillSystem>().StartMove(SSP);
                break;
            case 4101:
                bullet = playerCtrl.CreateOneObj(WeaponPool.instance.GetGO(WeaponPoolType.SKILL_ID_4101), playerCtrl.effectStay_T, paraData.stayTime, Vector3.zero, paraData.bornV3);
                SSP.hitType = HitPoolType.HIT_EFFECT_NONE;
                SSP.skillDamageType = SkillDamageType.Skill_AreaContinueHit;
                bullet.transform.rotation = Quaternion.Euler(paraData.skillAngle);
                adjustScaleRate = 1f;
                // The area hit ticks every 0.2 s instead of 0.1 s, and the damage-type change to
                // single hit is scheduled with 3 s before movement starts.
                SSP.intervalTime = 0.2f;
                bullet.GetComponent<SkillSystem>().SkillChangeDamageType(3f, SkillDamageType.Skill_Once);
                bullet.GetComponent<SkillSystem>().StartMove(SSP);
                break;
            case 6107:
                bullet = playerCtrl.CreateOneObj(WeaponPool.instance.GetGO(WeaponPoolType.SKILL_ID_6107), playerCtrl.effectStay_T, paraData.stayTime, Vector3.zero, paraData.bornV3);
                SSP.hitType = HitPoolType.HIT_EFFECT_NONE;
                SSP.needFly = false;
                SSP.skillDamageType = SkillDamageType.Skill_Once;
                // The height is forced to 1 whatever bornV3.y holds; 4004 does the same.
                bullet.transform.position = new Vector3(bullet.transform.position.x, 1f, bullet.transform.position.z);
                bullet.transform.rotation = Quaternion.Euler(paraData.skillAngle);
                // Activation is held back 0.4 s, and the call is made before StartMove.
                bullet.GetComponent<SkillSystem>().DelayActiveSkill(0.4f);
                bullet.GetComponent<SkillSystem>().StartMove(SSP);
                break;
            case 4004:
                bullet = playerCtrl.CreateOneObj(WeaponPool.instance.GetGO(WeaponPoolType.SKILL_ID_4004), playerCtrl.effectStay_T, paraData.stayTime, Vector3.zero, paraData.bornV3);
                SSP.hitType = HitPoolType.SKILL_ID_4004;
                SSP.skillDamageType = SkillDamageType.Skill_Once;
                bullet.transform.position = new Vector3(bullet.transform.position.x, 1f, bullet.transform.position.z);
                bullet.transform.rotation = Quaternion.Euler(paraData.skillAngle);
                bullet.GetComponent<SkillSystem>().StartMove(SSP);
                break;
            case 3002:
                bullet = playerCtrl.CreateOneObj(WeaponPool.instance.GetGO(WeaponPoolType.SKILL_ID_3002), playerCtrl.effectStay_T, paraData.stayTime, Vector3.zero, paraData.bornV3);
                SSP.hitType = HitPoolType.SKILL_ID_3002;
                SSP.skillDamageType = SkillDamageType.Skill_Bounce;
                bullet.transform.rotation = Quaternion.Euler(paraData.skillAngle);
                // The bounce count comes from SkillShotMax, and this is the only case that sets
                // hitTimes away from 1.
                SSP.hitTimes = SkillShotMax(_refSkillInfo);
                bullet.GetComponent<SkillSystem>().StartMove(SSP);
                break;
            case 4003:
                bullet = playerCtrl.CreateOneObj(WeaponPool.instance.GetGO(WeaponPoolType.SKILL_ID_4003), playerCtrl.effectStay_T, paraData.stayTime, Vector3.zero, paraData.bornV3);
                SSP.hitType = HitPoolType.SKILL_ID_4003_1;
                SSP.skillDamageType = SkillDamageType.Skill_Bullet;
                bullet.transform.rotation = Quaternion.Euler(paraData.skillAngle);
                bullet.GetComponent<SkillSystem>().StartMove(SSP);
                break;
            case 3102:
                bullet = playerCtrl.CreateOneObj(WeaponPool.instance.GetGO(WeaponPoolType.SKILL_ID_3102), playerCtrl.effectStay_T, paraData.stayTime, Vector3.zero, paraData.bornV3);
                SSP.hitType = HitPoolType.HIT_EFFECT_NONE;
                SSP.skillDamageType = SkillDamageType.Skill_Bullet;
                bullet.transform.rotation = Quaternion.Euler(paraData.skillAngle);
                GameObject _trail_1 = WeaponPool.instance.GetTrailGO(TrailPoolType.Skill_ID_3102, paraData.bornV3);//生成弹道拖尾
                TrailPoolTick _trailPT = _trail_1.GetComponent<TrailPoolTick>();
                // The trail gets a 99 s value and a fixed render time, and it is also passed to
                // SkillSystem through SetTrailTick so the moving object holds a reference to it.
                _trailPT.DestorySelf(99f, bullet.transform);
                _trailPT.SetTrailRenderTime(10f); //子弹拖尾时间固定为10秒
                bullet.GetComponent<SkillSystem>().SetTrailTick(_trailPT);
                // Only 3102 turns its collider on here, before moving.
                bullet.GetComponent<Collider>().enabled = true;
                bullet.GetComponent<SkillSystem>().StartMove(SSP);
                DebugGame.Log("SSP.speed：" + SSP.speed, DebugColor.Cyan);
                break;
            case 9007:
                // Spawned 0.2 above bornV3 and does not fly.
                bullet = playerCtrl.CreateOneObj(WeaponPool.instance.GetGO(WeaponPoolType.SKILL_ID_9007), playerCtrl.effectStay_T, paraData.stayTime, Vector3.zero, paraData.bornV3 + new Vector3(0f, 0.2f, 0f));
                SSP.hitType = HitPoolType.SKILL_ID_9007;
                SSP.skillDamageType = SkillDamageType.Skill_Once;
                SSP.needFly = false;
                bullet.transform.rotation = Quaternion.Euler(paraData.skillAngle);
                bullet.GetComponent<SkillSystem>().StartMove(SSP);
                break;


            // An unknown ID logs an error and ends the coroutine before scaling, effects and
            // registration, so nothing is added to bulletDic.
            default:
                DebugGame.LogError("调用了未定义技能" + skillID);
                yield break;
        }
        // Cases that never set adjustScaleRate keep 1, so their scale is just
        // paraData.adjustScale.
        bullet.transform.localScale = Vector3.one * adjustScaleRate * paraData.adjustScale;
        // The player checks these self effects for every ID, but they are attached to the spawned
        // object for all IDs except 1001.
        List<SkillEffect> seList = playerCtrl.GetSelfSkillEffectList(skillID);

        //技能命中已对自己的buff和单体debuff做处理，不适合技能生产者。
        if (skillID != SkillId._1001)
        {
            bullet.GetComponent<SkillSystem>().SetEffect(seList);
        }
        playerCtrl.SkillEffectSelfCheck(seList);

        //当前技能的ID是否已存在字典中
        if (playerCtrl.bulletDic.ContainsKey(skillID))
        {
            playerCtrl.bulletDic[skillID].Add(bullet.GetComponent<SkillSystem>());
        }
        else
        {
            // The first shot of an ID creates its list; later shots append to it, so every spawned
            // SkillSystem is kept per skill on the player.
            List<SkillSystem> systemList = new List<SkillSystem>();
            systemList.Add(bullet.GetComponent<SkillSystem>());
            playerCtrl.bulletDic.Add(skillID, systemList);
        }
    }

    /// <summary>
    /// 从技能表中获取击中目标的次数
    /// </summary>
    /// <returns></returns>
    int SkillShotMax(RefSkillInfo skillInfo)
    {
        // Starts from the table hit count, which is returned unchanged when no passive entry
        // matches or the table string has fewer than two parts.
        int shotMax = skillInfo.skillHitNum;
        int count = 0;
        //统计已学习的被动技能中该技能出现的次数
        for (int k = 0; k < playerCtrl.ppData.passiveSkillIdList.Count; k++)
        {
            List<int> list = playerCtrl.ppData.passiveSkillIdList;
            // Each repeat of this skill's ID in the passive list adds one, so duplicates are
            // counted on purpose.
            if (list[k] == skillInfo.skillId)
            {
                count++;
            }
        }
        if (count > 0 && skillInfo.skillLevelUpShotMax != null)
        {
            // The '|'-separated string is indexed by count - 1; for example "2|3|5" with the ID
            // listed twice picks arr[1] = "3".
            string[] arr = skillInfo.skillLevelUpShotMax.Split('|');
            if (arr.Length > 1)
            {
                DebugGame.Log("触发技能射击次数或弹射次数加成，加成为：" + arr[count - 1], DebugColor.Yellow);
                // The parsed value is clamped to 1..100, and Int32.Parse throws on a non-numeric
                // entry.
                shotMax = Mathf.Clamp(System.Int32.Parse(arr[count - 1]), 1, 100);
            }
        }
        return shotMax;
    }
}

/// <summary>
/// Several names share one value (1001, 2001, 3102, 6007), so a switch can use only one of each
/// pair as a case label.
/// </summary>
public class SkillId
{
    //脆弱
    public const int _1001 = 1001;
    // Skill ids named after their skill (the number is the id), as PlayerCtrl uses them.
    public const int
        SilentAttack_1001 = 1001,
        ShotOnceBomb_1002 = 1002,
        SilentBomb_1003 = 1003,
        SilentBarrel_1004 = 1004,
        SilentAttack_1005 = 1005,
        SelfIgnition_1007 = 1007,
        SpikeTrap_1101 = 1101,
        Illusion_2001 = 2001,
        NormalAttack_2001 = 2001,
        Shield_2002 = 2002,
        Blink_2003 = 2003,
        FlyingSpider_2004 = 2004,
        Sword_2008 = 2008,
        Vacuum_2101 = 2101,
        SwordShow_2102 = 2102,
        Cutter_2103 = 2103,
        SwordToSky_2104 = 2104,
        Skill_3001 = 3001,
        Poison_3002 = 3002,
        ChaChaClose_3003 = 3003,
        MagicChange_3005 = 3005,
        Skill_3101 = 3101,
        Magic_Mark_3102 = 3102,
        Vacuum_3102 = 3102,
        PoisonGasFire_3103 = 3103,
        Teleport_3104 = 3104,
        SkyShelterDamage_4001 = 4001,
        SkyShelterInvisible_4002 = 4002,
        SkyShelterInvisible_4003 = 4003,
        SkyShelterDamage_4004 = 4004,
        SkyShelterDamage_4005 = 4005,
        SkyShelterDamage_4007 = 4007,
        Satellite_4008 = 4008,
        Arc_Laser_4101 = 4101,
        VampireAttack_5007 = 5007,
        Bump_6001 = 6001,
        Vampire_6002 = 6002,
        HolyShield_6003 = 6003,
        SneakAttack_6004 = 6004,
        Runs_6005 = 6005,
        Escape_6006 = 6006,
        SelfIgnition_6007 = 6007,
        Stealth_6007 = 6007,
        BarrierMode_6008 = 6008,
        BarrierMode_6009 = 6009,
        MagicChange_6010 = 6010,
        CrystalShield_6101 = 6101,
        ChaCha_6102 = 6102,
        CrystalFence_6103 = 6103,
        Athanasy_6104 = 6104,
        SwordToSkyInSkill_6105 = 6105,
        TrueForm_6106 = 6106,
        Dragon_6107 = 6107,
        SelfHelp_6108 = 6108,
        Reflect_7001 = 7001,
        Umbrella_7002 = 7002,
        SideJump_7003 = 7003,
        YourBlades_7004 = 7004,
        TheWorld_7005 = 7005,
        Jump_9001 = 9001,
        Multiple_9007 = 9007,
        Sprint_80009 = 80009;
}

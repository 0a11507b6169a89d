/*
 * Turns a skill cast into pooled skill objects. Each BaseSkillEvent subclass is bound to one
 * caster and skill ID through Init. It builds the actual objects in SkillActionFromRPC. In
 * SkillEvent_CircleSK, SkillActionLocal first stamps a spawn position into the SkillParameterData
 * and broadcasts it as a JSON string through the caster's photonView to all clients; the other two
 * subclasses leave SkillActionLocal empty. SkillActionFromRPC reads the skill's table row and
 * fills a SkillSystemPara with damage, timing and hit settings; it then takes a WeaponPool object,
 * places and scales it, starts its SkillSystem, attaches the caster's SkillEffect list and records
 * it in playerCtrl.bulletDic under the skill ID. SkillEffect carries one add-on effect and
 * converts itself to and from JsonValue.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 技能事件基类
/// </summary>
public abstract class BaseSkillEvent : MonoBehaviour
{
    #region variable

    /// <summary>
    /// Skill ID that every switch below branches on, set by Init; it is also the key under which
    /// spawned SkillSystems are stored in playerCtrl.bulletDic.
    /// </summary>
    public int skillID;
    /// <summary>
    /// Caster whose stats, transforms, photonView and effect lists the subclasses read; it must be
    /// set through Init before either skill method runs, since neither checks it for null.
    /// </summary>
    public PlayerCtrl playerCtrl;

    #endregion

    #region protected and private


    #endregion

    #region function

    /// <summary>
    /// Binds this event to a skill and a caster; both fields are plain overwrites, so calling it
    /// again rebinds the same component.
    /// </summary>
    public void Init(int skillid, PlayerCtrl pc)
    {
        skillID = skillid;
        playerCtrl = pc;
    }

    /// <summary>
    /// 技能在本地端触发
    /// </summary>
    /// <param name="paraData"></param>
    public abstract void SkillActionLocal(SkillParameterData paraData = null);

    /// <summary>
    /// 技能技能在Master发出RPC触发
    /// </summary>
    /// <param name="paraData"></param>
    public abstract void SkillActionFromRPC(SkillParameterData paraData);

    #endregion
}

//用于给子弹带入效果 目前支持 1x伽罗特 2互扔球技能   3脚下弹球技能
[System.Serializable]
public class SkillEffect
{
    //施放效果者的ID
    public int shoterID;
    //效果类型
    [Tooltip("技能附加效果类型，选择对应类型时其他类型参数不生效")]
    public SkillEffectType effectType;
    //效果值
    public float effectValue;
    //效果次数（）
    public int effectCount;
    //效果间隔时间（秒）
    public float effectInterval;
    //效果持续时间
    public float effectTime;
    //Buff对象，是否在整个对局双方都享受效果 （1 自己 2敌人 3双方）
    public int buffTarget;
    public int skillId;
    /// <summary>
    /// Stays at zero unless the JSON list read by the constructor holds exactly three numbers.
    /// </summary>
    public Vector3 targetPos = Vector3.zero;

    public SkillEffect() { }

    /// <summary>
    /// Reads the same keys that ToJson writes; effectType arrives as its integer value and is cast
    /// back to the enum.
    /// </summary>
    public SkillEffect(JsonValue _json)
    {
        shoterID = _json.Get("shoterID").GetInt();
        effectType = (SkillEffectType)_json.Get("effectType").GetInt();
        effectValue = _json.Get("effectValue").GetFloat();
        effectCount = _json.Get("effectCount").GetInt();
        effectInterval = _json.Get("effectInterval").GetFloat();
        effectTime = _json.Get("effectTime").GetFloat();
        skillId = _json.Get("skillId").GetInt();
        List<float> _fList = new List<float>();
        JsonUtility.CopyJsonToFloatList(_json.Get("targetPosList") , ref _fList);
        // Only a full x, y, z triple is accepted; a list of any other length leaves targetPos at
        // Vector3.zero.
        if (_fList.Count == 3)
        {
            targetPos = new Vector3(_fList[0], _fList[1], _fList[2]);
        }
    }

    /// <summary>
    /// Builds the JsonValue that the constructor above reads back; the enum is written as an int so
    /// the constructor's cast restores it.
    /// </summary>
    public JsonValue ToJson()
    {
        JsonValue _json = new JsonValue();
        _json.Add("shoterID", shoterID);
        _json.Add("effectType", (int)effectType);
        _json.Add("effectValue", effectValue);
        _json.Add("effectCount", effectCount);
        _json.Add("effectInterval", effectInterval);
        _json.Add("effectTime", effectTime);
        _json.Add("skillId", skillId);
        // targetPos is written as a three-entry list in x, y, z order, the layout the
        // constructor's length check expects.
        JsonValue _jV3 = new JsonValue(new List<object>());
        _jV3.Add(targetPos.x);
        _jV3.Add(targetPos.y);
        _jV3.Add(targetPos.z);
        if (_jV3.GetLength() > 0)
        {
            _json.Add("targetPosList" , _jV3);
        }
        else
        {
            _json.Add("targetPosList", string.Empty);
        }
        return _json;
    }
}

/// <summary>
/// 技能ID = 9
/// 安吉拉技能
/// 在自身位置产生一个强大的龙卷风，其会将啊附近的球吸入，（龙卷风会根据玩家朝向向前移动）
/// 龙卷风技能会持续5s，每0.5s
/// </summary>
public class SkillEvent_CircleSK : BaseSkillEvent
{
    /// <summary>
    /// Caster-side trigger. Only IDs 6009, 1101, 3101, 6007 and 6101 do anything here; any other ID
    /// returns without broadcasting. Each branch ends by sending RPC_SkillAction with the
    /// serialized paraData to PhotonTargets.All, so the caster's own client receives the same call
    /// as everyone else. Every branch reads or writes paraData, so a caller must pass one despite
    /// the null default.
    /// </summary>
    public override void SkillActionLocal(SkillParameterData paraData = null)
    {
        switch (skillID)
        {
            case 6009:
                // 6009 applies the caster's own effects here, before the jump; IE_SkillAction
                // skips SkillEffectSelfCheck for 6009, so they are not applied twice.
                List<SkillEffect> _list = playerCtrl.GetSelfSkillEffectList(6009);
                playerCtrl.SkillEffectSelfCheck(_list);
                StartCoroutine(Skill_6009_Delay(paraData));
                break;
            case 1101:
                StartCoroutine(Skill_1101_Delay(paraData));
                break;
            case 3101:
                // Two broadcasts share one paraData. step is set before each ToJson, so the first
                // message carries step 2 and the second step 1, and IE_SkillAction spawns a
                // different pool object for each.
                paraData.step = 2;
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(paraData.ToJson()));
                paraData.step = 1;
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(paraData.ToJson()));
                break;
            case 6007:
            case 6101:
                // Stamps the caster's current position as the spawn point, so every client places
                // the effect at the same spot.
                paraData.bornV3 = playerCtrl.transform.position;
                playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(paraData.ToJson()));
                break;
        }
    }

    #region RPC call

    /// <summary>
    /// 技能在Master发出RPC触发
    /// </summary>
    /// <param name="paraData"></param>
    public override void SkillActionFromRPC(SkillParameterData paraData)
    {
        // Runs as a coroutine because IE_SkillAction may wait for the table's attack delay before
        // spawning.
        StartCoroutine(IE_SkillAction(paraData));
    }

    #endregion

    /// <summary>
    /// 实例化技能子弹
    /// </summary>
    /// <returns></returns>
    IEnumerator IE_SkillAction(SkillParameterData paraData)
    {
        // Spawns one pooled skill object for skillID. Starting from shared defaults, a switch
        // picks the pool type, hit type, damage mode, size, offset, parent and spawn position per
        // skill. The object is then placed and given skill-specific timers, started with
        // Start_CircleSkill, given the caster's effects and stored in bulletDic. IDs the switch
        // does not list keep the 2001 pool and hit types and spawn at paraData.bornV3.
        RefSkillInfo _refSkillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(skillID);
        if (_refSkillInfo == null)
        {
            // 80009 has no table row and gets built-in values instead: no delay, no flat damage,
            // 1.5 times the caster's max AP, and a 1.5 s lifetime.
            if (skillID != 80009)
            {
                DebugGame.LogError("技能" + skillID + "未找到表的配置扩展信息!");
            }
            else
            {
                _refSkillInfo = new RefSkillInfo();
                _refSkillInfo.skillAttackDelayTimes = 0;
                _refSkillInfo.skillValue = 0;
                _refSkillInfo.skillValueRate = 1.5f;
                _refSkillInfo.skillDestroyTimes = 1.5f;
            }
        }
        float delayTime = _refSkillInfo.skillAttackDelayTimes;
        // Reflected casts and the listed IDs spawn at once, ignoring the table's
        // skillAttackDelayTimes.
        if (paraData.isReflect
            || skillID == 4005
            || skillID == 3101
            || skillID == 2002
            || skillID == 1003
            || skillID == 4007
            || skillID == 6007
            || skillID == 6101
            || skillID == 6102
            || skillID == 6009
            || skillID == 6001
            || skillID == 1101
            || skillID == 2104
            || skillID == 6104
            || skillID == 6106
            || skillID == 6108)
        {
            delayTime = 0;
        }
        yield return new WaitForSeconds(delayTime);
        SkillSystemPara ssp = new SkillSystemPara();
        // Forward speed of 0.2 on z; no case below changes it.
        ssp.speed = new Vector3(0, 0, 0.2f);
        ssp.sideID = playerCtrl.SideID;
        // Damage is the flat table value plus max AP times the rate, rounded up: skillValue 10,
        // rate 1.5 and playerMaxAp 7 give 10 + ceil(10.5) = 21.
        ssp.damage = _refSkillInfo.skillValue + Mathf.CeilToInt(_refSkillInfo.skillValueRate * playerCtrl.ppData.playerMaxAp);
        ssp.hitType = HitPoolType.SKILL_ID_2001;
        ssp.skillDamageType = SkillDamageType.Skill_Once;
        ssp.intervalTime = 0.1f;
        ssp.shotPC = playerCtrl;
        ssp.skillID = skillID;
        ssp.instanceID = paraData.instanceID;
        ssp.damageRate = paraData.damageRate;

        // Defaults kept by any ID the switch does not list: the 2001 pool object at full size,
        // parented under effectStay_T, with no offset, at the broadcast position.
        WeaponPoolType wpType = WeaponPoolType.SKILL_ID_2001;
        float adjustSizeRate = 1;
        Transform parent_T = playerCtrl.effectStay_T;
        Vector3 adjustV3 = Vector3.zero;
        Vector3 pos = paraData.bornV3;
        // Lifetime comes from the table only when it is positive; otherwise stayTime keeps
        // SkillSystemPara's own starting value and a warning is logged.
        if (_refSkillInfo.skillDestroyTimes > 0)
        {
            ssp.stayTime = _refSkillInfo.skillDestroyTimes;
        }
        else
        {
            DebugGame.Log("技能" + skillID + "未配置技能销毁时间，已使用默认值1，请检查", DebugColor.Red);
        }
        // Per-skill setup. Cases that set pos = transform.position spawn at this component's
        // current position rather than the broadcast bornV3, and cases that set parent_T =
        // transform attach the object to this component's transform.
        switch (skillID)
        {
            case 9:
                adjustSizeRate = 1f;
                ssp.skillDamageType = SkillDamageType.Skill_AreaContinueHit;
                wpType = WeaponPoolType.SKILL_ID_0009;
                ssp.hitType = HitPoolType.SKILL_ID_0009;
                ssp.intervalTime = 0.5f;
                break;
            case 11:
                adjustSizeRate = 2.5f;
                ssp.skillDamageType = SkillDamageType.Skill_AreaContinueHit;
                wpType = WeaponPoolType.SKILL_ID_0011;
                ssp.hitType = HitPoolType.SKILL_ID_0011;
                break;
            case 6004:
                adjustV3 = new Vector3(0, 0.5f, 0);
                wpType = WeaponPoolType.SKILL_ID_6004;
                ssp.hitType = HitPoolType.HIT_EFFECT_NONE;
                ssp.skillDamageType = SkillDamageType.Skill_Once;
                break;
            case 1003:
                adjustSizeRate = 1f;
                adjustV3 = new Vector3(0, -0.6f, 0);
                wpType = WeaponPoolType.SKILL_ID_1003;
                ssp.hitType = HitPoolType.SKILL_ID_1003;
                ssp.damage = 0;
                ssp.intervalTime = 0.5f;
                ssp.skillDamageType = SkillDamageType.Skill_Bullet;
                break;
            case 2104:
                // Divides the size by the caster's playerScaleRate, so 1.25 gives 0.8; if no
                // player data is found the size stays 1.
                PlayerPrivateData _pp_0 = RoomDataManager.instance.GetPlayerDataByPlayerId(paraData.playerID, false);
                if (_pp_0 != null)
                {
                    adjustSizeRate /= _pp_0.playerScaleRate;
                }
                adjustV3 = new Vector3(0, -0.4f, 0);
                parent_T = transform;
                wpType = WeaponPoolType.SKILL_ID_2104;
                ssp.hitType = HitPoolType.SKILL_ID_2002;
                pos = transform.position;
                break;
            case 6104:
                PlayerPrivateData _pp_6104 = RoomDataManager.instance.GetPlayerDataByPlayerId(paraData.playerID, false);
                if (_pp_6104 != null)
                {
                    adjustSizeRate /= _pp_6104.playerScaleRate;
                }
                adjustV3 = new Vector3(0, -0.5f, 0);
                parent_T = transform;
                wpType = WeaponPoolType.SKILL_ID_6104;
                ssp.hitType = HitPoolType.HIT_EFFECT_NONE;
                pos = transform.position;
                break;
            case 6106:
                PlayerPrivateData _pp_6106 = RoomDataManager.instance.GetPlayerDataByPlayerId(paraData.playerID, false);
                if (_pp_6106 != null)
                {
                    adjustSizeRate /= _pp_6106.playerScaleRate;
                }
                adjustV3 = new Vector3(0, -1, 0);
                parent_T = transform;
                wpType = WeaponPoolType.SKILL_ID_6106;
                ssp.hitType = HitPoolType.SKILL_ID_6106;
                pos = transform.position;
                break;
            case 7004:
                ssp.intervalTime = 0.3f;
                PlayerPrivateData _pp_7004 = RoomDataManager.instance.GetPlayerDataByPlayerId(paraData.playerID, false);
                if (_pp_7004 != null)
                {
                    adjustSizeRate /= _pp_7004.playerScaleRate;
                }
                adjustV3 = new Vector3(0, -1, 0);
                // 7004 attaches to playerCtrl.effectObj instead of this transform and hits every
                // 0.3 s over an area.
                parent_T = playerCtrl.effectObj.transform;
                ssp.skillDamageType = SkillDamageType.Skill_AreaContinueHit;
                wpType = WeaponPoolType.SKILL_ID_7004;
                ssp.hitType = HitPoolType.SKILL_ID_7004;
                pos = transform.position;
                break;
            case 3101:
                adjustSizeRate = 1f;
                adjustV3 = new Vector3(0, -1, 0);
                // Step 1 spawns at this object's position and step 2 one unit above the broadcast
                // point, each with its own pool object; any other step value keeps the default
                // pool type and bornV3.
                if (paraData.step == 1)
                {
                    pos = transform.position;
                    wpType = WeaponPoolType.SKILL_ID_3101_1;
                }
                else if (paraData.step == 2)
                {
                    pos = paraData.bornV3 + new Vector3(0, 1, 0);
                    wpType = WeaponPoolType.SKILL_ID_3101_2;
                }
                ssp.skillDamageType = SkillDamageType.Skill_Range;
                ssp.hitType = HitPoolType.SKILL_ID_3101;
                break;
            case 3005:
                adjustSizeRate = 1f;
                ssp.skillDamageType = SkillDamageType.Skill_Once;
                wpType = WeaponPoolType.SKILL_ID_3005;
                ssp.hitType = HitPoolType.HIT_EFFECT_NONE;
                break;
            case 4005:
                PlayerPrivateData _pp_4005 = RoomDataManager.instance.GetPlayerDataByPlayerId(paraData.playerID, false);
                if (_pp_4005 != null)
                {
                    adjustSizeRate /= _pp_4005.playerScaleRate;
                }
                adjustV3 = new Vector3(0, -1, 0);
                parent_T = transform;
                wpType = WeaponPoolType.SKILL_ID_4005;
                ssp.hitType = HitPoolType.SKILL_ID_4005;
                pos = transform.position;
                break;
            case 4007:
                adjustSizeRate = 1f;
                wpType = WeaponPoolType.SKILL_ID_4007;
                ssp.hitType = HitPoolType.SKILL_ID_4007;
                ssp.skillDamageType = SkillDamageType.Skill_AreaContinueHit;
                ssp.intervalTime = 0.2f;
                break;
            case 6001:
                adjustSizeRate = 1f;
                adjustV3 = new Vector3(0, -1.5f, 0);
                parent_T = transform;
                wpType = WeaponPoolType.SKILL_ID_6001;
                ssp.hitType = HitPoolType.SKILL_ID_6001;
                pos = transform.position;
                break;
            case 7005:
                adjustSizeRate = 1f;
                adjustV3 = new Vector3(0, 0, 0);
                parent_T = transform;
                wpType = WeaponPoolType.SKILL_ID_7005;
                ssp.hitType = HitPoolType.SKILL_ID_7005;
                pos = transform.position;
                break;
            case 6108:
                adjustSizeRate = 1f;
                adjustV3 = new Vector3(0, -1.5f, 0);
                parent_T = transform;
                wpType = WeaponPoolType.SKILL_ID_6108;
                ssp.hitType = HitPoolType.SKILL_ID_6108;
                pos = transform.position;
                break;
            case 6007:
                adjustSizeRate = 1f;
                adjustV3 = new Vector3(0, -1f, 0);
                parent_T = playerCtrl.effectObj.transform;
                wpType = WeaponPoolType.SKILL_ID_6007;
                ssp.hitType = HitPoolType.SKILL_ID_6001;
                pos = transform.position;
                break;
            case 6101:
                adjustSizeRate = 1f;
                adjustV3 = new Vector3(0, -1f, 0);
                parent_T = transform;
                wpType = WeaponPoolType.SKILL_ID_6101;
                ssp.hitType = HitPoolType.HIT_EFFECT_NONE;
                pos = transform.position;
                break;
            case 6009:
                adjustSizeRate = 1f;
                adjustV3 = new Vector3(0, -1.5f, 0);
                ssp.skillDamageType = SkillDamageType.Skill_Once;
                wpType = WeaponPoolType.SKILL_ID_6009;
                ssp.hitType = HitPoolType.SKILL_ID_6009;
                pos = transform.position;
                break;
            case 1101:
                adjustSizeRate = 1f;
                adjustV3 = new Vector3(0, -0.65f, 0);
                ssp.skillDamageType = SkillDamageType.Skill_Once;
                wpType = WeaponPoolType.SKILL_ID_1101;
                ssp.hitType = HitPoolType.SKILL_ID_1101;
                pos = transform.position;
                break;
            case 6010:
                adjustSizeRate = 1f;
                adjustV3 = new Vector3(0, -1.5f, 0);
                parent_T = transform;
                wpType = WeaponPoolType.SKILL_ID_6010;
                ssp.hitType = HitPoolType.SKILL_ID_6010;
                pos = transform.position;
                break;
            case 6103:
                adjustSizeRate = 1f;
                wpType = WeaponPoolType.SKILL_ID_6103;
                ssp.hitType = HitPoolType.HIT_EFFECT_NONE;
                ssp.skillDamageType = SkillDamageType.Skill_Once;
                ssp.intervalTime = 0.2f;
                break;
            case 7003:
                ssp.intervalTime = 0.2f;
                adjustSizeRate = 1f;
                wpType = WeaponPoolType.SKILL_ID_7003;
                ssp.hitType = HitPoolType.HIT_EFFECT_NONE;
                break;
            case 80009:
                adjustSizeRate = 1f;
                adjustV3 = new Vector3(0, -1.1f, 0);
                wpType = WeaponPoolType.SKILL_ID_80009;
                ssp.hitType = HitPoolType.HIT_EFFECT_NONE;
                break;
            case 2102:
                adjustSizeRate = 1f;
                adjustV3 = new Vector3(0, -0.6f, 0);
                wpType = WeaponPoolType.SKILL_ID_2102;
                ssp.hitType = HitPoolType.SKILL_ID_2102;
                ssp.skillDamageType = SkillDamageType.Skill_Bullet;
                break;
        }
        // Writes the final position back into paraData before GetGO, so the pool receives the spot
        // where the object will stand.
        paraData.bornV3 = pos + adjustV3;
        GameObject bullet = playerCtrl.CreateOneObj(WeaponPool.instance.GetGO(wpType, paraData), parent_T, -1, Vector3.zero, transform.position, 1f);
        // CreateOneObj was given this transform's position; this overrides it with the per-skill
        // position plus offset.
        bullet.transform.position = pos + adjustV3;
        // Final size is the per-skill rate times the caller's adjustScale.
        bullet.transform.localScale = Vector3.one * adjustSizeRate * paraData.adjustScale;
        // These skills arm late. DelayActiveSkill holds the hit for delayTim seconds, then the
        // collider is removed or the damage mode changed shortly after; for example, 4005
        // activates at 1 s and loses its collider at 1.2 s.
        if (skillID == 4005 || skillID == 3005 || skillID == 2002 || skillID == 6103 || skillID == 7003 || skillID == 2104 || skillID == 6106 || skillID == 6104)
        {
            float delayTim = 1f;
            switch (skillID)
            {
                case 4005:
                    delayTim = 1f;
                    bullet.GetComponent<SkillSystem>().DelayActiveSkill(delayTim);
                    bullet.GetComponent<SkillSystem>().SkillRemoveCollider(delayTim + 0.2f);
                    break;
                case 6104:
                    delayTim = 1f;
                    bullet.GetComponent<SkillSystem>().DelayActiveSkill(delayTim);
                    bullet.GetComponent<SkillSystem>().SkillRemoveCollider(delayTim + 0.2f);
                    break;
                case 3005:
                    delayTim = 1.5f;
                    bullet.GetComponent<SkillSystem>().DelayActiveSkill(delayTim, true);
                    bullet.GetComponent<SkillSystem>().SkillRemoveCollider(delayTim + 0.3f);
                    break;
                case 7003:
                    delayTim = 1.5f;
                    bullet.GetComponent<SkillSystem>().DelayActiveSkill(delayTim, true);
                    // 7003 and 6103 switch to continuous area hits 0.3 s after activation, at 1.8
                    // s.
                    bullet.GetComponent<SkillSystem>().SkillChangeDamageType(delayTim + 0.3f, SkillDamageType.Skill_AreaContinueHit);
                    break;
                case 6106:
                    bullet.GetComponent<SkillSystem>().DelayActiveSkill(0.3f);
                    bullet.GetComponent<SkillSystem>().SkillRemoveCollider(0.5f);
                    break;
                case 6103:
                    delayTim = 1.5f;
                    bullet.GetComponent<SkillSystem>().DelayActiveSkill(delayTim, true);
                    bullet.GetComponent<SkillSystem>().SkillChangeDamageType(delayTim + 0.3f, SkillDamageType.Skill_AreaContinueHit);
                    break;
                case 2104:
                    delayTim = 1.5f;
                    bullet.GetComponent<SkillSystem>().DelayActiveSkill(delayTim, true);
                    bullet.GetComponent<SkillSystem>().SkillRemoveCollider(delayTim + 0.2f);
                    break;
            }
        }
        // Second pass of per-skill tweaks. Changes to ssp here still reach the bullet because
        // Start_CircleSkill receives ssp only after this switch.
        switch (skillID)
        {
            case 1003:
            case 2102:
                bullet.GetComponent<SkillSystem>().DelayActiveSkill(1f);
                break;
            case 1101:
                // 1101 loses its collider after 0.5 s.
                bullet.GetComponent<SkillSystem>().SkillRemoveCollider(0.5f);
                break;
            case 6009:
                // 6009 turns its SphereCollider on and removes it 0.1 s later, giving one short
                // hit window.
                bullet.GetComponent<SphereCollider>().enabled = true;
                bullet.GetComponent<SkillSystem>().SkillRemoveCollider(0.1f);
                break;
            case 3101:
                ssp.targetDir = paraData.targetPos;
                // Replaces the table lifetime with a fixed 4 s. Step 1 hits every 0.2 s and
                // becomes a single hit at 2.8 s.
                ssp.stayTime = 4f;
                if (paraData.step == 1)
                {
                    ssp.skillDamageType = SkillDamageType.Skill_AreaContinueHit;
                    ssp.intervalTime = 0.2f;
                    bullet.GetComponent<SkillSystem>().SkillChangeDamageType(2.8f, SkillDamageType.Skill_Once);
                }
                break;
            case 4007:
                // 4007 starts as continuous hits every 0.2 s, set in the first switch, and becomes
                // a single hit at 3 s.
                bullet.GetComponent<SkillSystem>().SkillChangeDamageType(3f, SkillDamageType.Skill_Once);
                break;
            case 6004:
                bullet.transform.rotation = Quaternion.Euler(paraData.skillAngle);
                // 6004 is drawn at double the computed size and rotated to the broadcast
                // skillAngle.
                bullet.transform.localScale = Vector3.one * 2f * adjustSizeRate * paraData.adjustScale;
                bullet.GetComponent<SkillSystem>().DelayActiveSkill(0.2f);
                bullet.GetComponent<SkillSystem>().SkillRemoveCollider(1f);
                break;
            case 6001:
                bullet.transform.localScale = Vector3.one;
                // 6001 and 6108 are moved under playerAni and placed at the caster's x and z at
                // bulletShotPoint_T's height, replacing the position set above. 6001 follows the
                // model's facing; 6108 follows the broadcast angle.
                bullet.transform.SetParent(playerCtrl.playerAni.transform);
                bullet.transform.position = new Vector3(transform.position.x, playerCtrl.bulletShotPoint_T.position.y, transform.position.z);
                bullet.transform.rotation = playerCtrl.playerAni.transform.rotation;
                break;
            case 6108:
                bullet.transform.localScale = Vector3.one;
                bullet.transform.SetParent(playerCtrl.playerAni.transform);
                bullet.transform.position = new Vector3(transform.position.x, playerCtrl.bulletShotPoint_T.position.y, transform.position.z);
                bullet.transform.rotation = Quaternion.Euler(paraData.skillAngle);
                ssp.targetDir = paraData.skillAngle;
                break;
            case 7005:
                bullet.transform.rotation = playerCtrl.playerAni.transform.rotation;
                bullet.GetComponent<SkillSystem>().SetSkillEffectDelayDestroy(0.5f);
                break;
        }
        bullet.GetComponent<SkillSystem>().Start_CircleSkill(ssp);

        List<SkillEffect> seList = playerCtrl.GetSelfSkillEffectList(skillID);
        // 1003 and 2102 get no caster effects attached. 6103 and 6009 skip the self check, 6009
        // because SkillActionLocal already ran it.
        if (skillID != 1003 && skillID != 2102)
        {
            bullet.GetComponent<SkillSystem>().SetEffect(seList);
        }
        if (skillID != 6103 && skillID != 6009)
        {
            playerCtrl.SkillEffectSelfCheck(seList);
        }
        // bulletDic keeps the spawned SkillSystems per skill ID; the first object for an ID
        // creates its list.
        if (playerCtrl.bulletDic.ContainsKey(skillID))
        {
            playerCtrl.bulletDic[skillID].Add(bullet.GetComponent<SkillSystem>());
        }
        else
        {
            List<SkillSystem> _ar = new List<SkillSystem>();
            _ar.Add(bullet.GetComponent<SkillSystem>());
            playerCtrl.bulletDic.Add(skillID, _ar);
        }
    }

    /// <summary>
    /// Moves this object in a straight line to the target's x and z at the caster's height, using a
    /// DOJump with zero height and one jump over 0.5 s. The wait matches the tween, so the
    /// broadcast carries the landing position as bornV3.
    /// </summary>
    IEnumerator Skill_6009_Delay(SkillParameterData paraData)
    {
        Vector3 _targetPos = new Vector3(paraData.targetPos.x , playerCtrl.transform.position.y , paraData.targetPos.z);
        transform.DOJump(_targetPos, 0f, 1, 0.5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.5f);
        paraData.bornV3 = playerCtrl.transform.position;
        playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(paraData.ToJson()));
    }

    /// <summary>
    /// Broadcasts first from the current position, then for 0.5 s pushes the caster backwards each
    /// frame with ConstraintMove at 3.
    /// </summary>
    IEnumerator Skill_1101_Delay(SkillParameterData paraData)
    {
        paraData.bornV3 = playerCtrl.transform.position;
        playerCtrl.photonView.RPC("RPC_SkillAction", PhotonTargets.All, JsonUtility.ToStringForJS(paraData.ToJson()));
        float jumpTime = 0.5f;
        // The direction is read once, so turning during the half second does not change the push.
        Vector3 dir = -playerCtrl.WalkingDir_T.forward;
        while (jumpTime > 0)
        {
            // deltaTime is subtracted before the move, so the frame that takes jumpTime below zero
            // still moves.
            jumpTime -= Time.deltaTime;
            playerCtrl.ConstraintMove(dir, 3f, true);
            yield return new WaitForEndOfFrame();
        }
    }
}

/// <summary>
/// 持续型技能（1005、2008、3103）
/// </summary>
public class SkillEvent_ContinueSK : BaseSkillEvent
{
    /// <summary>
    /// Does nothing; this skill type acts only in SkillActionFromRPC.
    /// </summary>
    public override void SkillActionLocal(SkillParameterData paraData = null)
    {
    }

    #region RPC call

    /// <summary>
    /// 技能事件触发
    /// </summary>
    /// <param name="paraData"></param>
    public override void SkillActionFromRPC(SkillParameterData paraData)
    {
        // Spawns one continuous area object under bulletShotPoint_T that faces with the caster's
        // model and lasts the table's skillContinueTime. It then registers a break-off handler
        // that stops the skill's sound and despawns the object. Damage uses the same formula as
        // the circle skills: skillValue plus ceil(rate times max AP).
        RefSkillInfo _refSkillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(skillID);
        if (_refSkillInfo == null)
        {
            DebugGame.LogError("技能" + skillID + "未找到表的配置扩展信息!");
        }
        SkillSystemPara ssp = new SkillSystemPara();
        ssp.sideID = playerCtrl.SideID;
        ssp.damage = _refSkillInfo.skillValue + Mathf.CeilToInt(_refSkillInfo.skillValueRate * playerCtrl.ppData.playerMaxAp);
        ssp.hitType = HitPoolType.SKILL_ID_2001;
        // Every skill here hits repeatedly; only the pool type, the hit type, the 0.2 s interval
        // and, for 3103, a 0.26 raise differ per ID.
        ssp.skillDamageType = SkillDamageType.Skill_AreaContinueHit;
        ssp.targetPos = paraData.targetPos;
        ssp.stayTime = _refSkillInfo.skillContinueTime;
        ssp.shotPC = playerCtrl;
        ssp.skillID = skillID;
        ssp.damageRate = paraData.damageRate;

        Vector3 etraV3 = Vector3.zero;
        WeaponPoolType wpType = WeaponPoolType.SKILL_ID_1005;
        float adjustSizeRate = 1f;
        // Size is divided by the caster's playerScaleRate, so 2 gives 0.5; with no player data it
        // stays 1.
        PlayerPrivateData _pp_0 = RoomDataManager.instance.GetPlayerDataByPlayerId(paraData.playerID, false);
        if (_pp_0 != null)
        {
            adjustSizeRate /= _pp_0.playerScaleRate;
        }
        // Any other ID keeps the 1005 pool object with the generic 2001 hit type, and no interval
        // is set here.
        switch (skillID)
        {
            case 1005:
                wpType = WeaponPoolType.SKILL_ID_1005;
                ssp.hitType = HitPoolType.SKILL_ID_1005;
                ssp.intervalTime = 0.2f;
                break;
            case 2008:
                wpType = WeaponPoolType.SKILL_ID_2008;
                ssp.hitType = HitPoolType.SKILL_ID_2008;
                ssp.intervalTime = 0.2f;
                break;
            case 3103:
                wpType = WeaponPoolType.SKILL_ID_3103;
                ssp.hitType = HitPoolType.SKILL_ID_3103;
                ssp.intervalTime = 0.2f;
                etraV3 = new Vector3(0, 0.26f, 0f);
                break;
        }
        GameObject bullet = playerCtrl.CreateOneObj(WeaponPool.instance.GetGO(wpType, null), playerCtrl.bulletShotPoint_T, -1, new Vector3(0, 0, 0), playerCtrl.bulletShotPoint_T.position, 1f);
        // Local offset under bulletShotPoint_T: 0.2 back along z, plus 3103's extra height.
        bullet.transform.localPosition = new Vector3(0, 0, -0.2f) + etraV3;
        bullet.transform.rotation = playerCtrl.playerAni.transform.rotation;
        bullet.transform.localScale = Vector3.one * adjustSizeRate * paraData.adjustScale;
        bullet.GetComponent<SkillSystem>().Start_CircleSkill(ssp);

        List<SkillEffect> seList = playerCtrl.GetSelfSkillEffectList(skillID);
        bullet.GetComponent<SkillSystem>().SetEffect(seList);
        playerCtrl.SkillEffectSelfCheck(seList);
        // Each call adds one handler that closes over this bullet. When the caster's continuous
        // skill is broken off, the handler stops the sound played for skillID and despawns the
        // bullet at once, skipping it if it is already inactive.
        playerCtrl.continueSkillBreakOffCallback += () =>
            {
                MgrMusic.Instance.SoundStopByID(skillID);
                if (bullet.activeSelf) bullet.GetComponent<PoolTick>().DestorySelf(0f);
            };
    }

    #endregion
}


/// <summary>
/// 技能ID=2
/// 高斯特射出去的子弹，根据角度的不同，子弹数量和方向也不同
/// 玩家能根据蓄力，来调节射击范围的大小，蓄力能力大，射击范围大
/// </summary>
public class SkillEvent_ID1002 : BaseSkillEvent
{
    public override void SkillActionLocal(SkillParameterData paraData = null)
    {

    }

    #region RPC call


    /// <summary>
    /// 技能事件触发
    /// </summary>
    /// <param name="paraData"></param>
    public override void SkillActionFromRPC(SkillParameterData paraData)
    {
        // Coroutine because the bullets wait for the attack delay unless the cast is reflected.
        StartCoroutine(IE_SkillAction(paraData));
    }

    #endregion

    /// <summary>
    /// 实例化技能子弹
    /// </summary>
    /// <returns></returns>
    IEnumerator IE_SkillAction(SkillParameterData paraData)
    {
        // Fires a fan of bullets on a circle of paraData.radius around bornV3, lowered by 0.3.
        // paraData.center is a facing yaw, paraData.width half the spread in degrees, and
        // paraData.distance the step between bullets in degrees. Each bullet spawns on the circle,
        // faces outward, moves forward at moveSpeedEveryFrame and gets the next instance ID.
        RefSkillInfo _refSkillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(skillID);
        if (_refSkillInfo == null)
        {
            DebugGame.LogError("技能" + skillID + "未找到相应的表的技能扩展信息");
        }
        // Reflected casts skip the table's attack delay.
        if (paraData.isReflect)
        {
            yield return new WaitForSeconds(0);
        }
        else
        {
            yield return new WaitForSeconds(_refSkillInfo.skillAttackDelayTimes);
        }

        SkillSystemPara SSP = new SkillSystemPara();
        SSP.skillDamageType = SkillDamageType.Skill_Bullet;
        SSP.hitType = HitPoolType.SKILL_ID_1002;
        SSP.needFly = true;
        SSP.skillID = skillID;
        SSP.sideID = playerCtrl.SideID;
        SSP.hitTimes = 1;
        SSP.speed = new Vector3(0, 0, paraData.moveSpeedEveryFrame);
        SSP.stayTime = 3;
        SSP.shotPC = playerCtrl;
        // Base damage is then scaled by damageRate and rounded: skillValue 20, rate 1.2 and max AP
        // 10 give 32, and damageRate 1.5 makes it 48.
        SSP.damage = _refSkillInfo.skillValue + Mathf.CeilToInt(_refSkillInfo.skillValueRate * playerCtrl.ppData.playerMaxAp);
        SSP.damageRate = paraData.damageRate;
        SSP.damage = Mathf.RoundToInt(SSP.damage * SSP.damageRate);
        // Lifetime stays at 3 s unless the table gives a positive skillDestroyTimes.
        if (_refSkillInfo.skillDestroyTimes > 0)
        {
            SSP.stayTime = _refSkillInfo.skillDestroyTimes;
        }
        else
        {
            DebugGame.Log("技能" + skillID + "未配置技能销毁时间，已使用默认值3，请检查", DebugColor.Red);
        }

        float r = paraData.radius;//圆的半径
        float x0 = paraData.bornV3.x;
        float y0 = paraData.bornV3.y - 0.3f;
        float z0 = paraData.bornV3.z;

        // With a step of zero or less the loop counter would never pass its bound, so no bullets
        // are fired.
        if (paraData.distance <= 0)
        {
            yield break;
        }
        // Converts a Unity yaw (0 = +z, turning toward +x) into a math angle on the x-z plane (0 =
        // +x, turning toward +z). Yaw 0 gives 360 - (0 - 90) = 450, wrapped to 90, which points
        // along +z.
        int centerAngle = Adjust360Angle(360 - (paraData.center - 90));
        // width is the half-spread, clamped to 0–180 so the fan never exceeds a full circle.
        int width = Mathf.Clamp(paraData.width, 0, 180);
        int startAngle = centerAngle - width;
        int endAngle = centerAngle + width;

        // Bullets sit in the middle of each step: center angle 90, width 30 and distance 20 give
        // start 60, end 120 and bullets at 70, 90 and 110. With width 0 the loop runs zero times.
        float angle = startAngle + paraData.distance / 2;
        float hudu = angle * Mathf.PI / 180;
        long instanceId = paraData.instanceID;
        // The caster's own effects are checked once for the whole fan, then the same list is
        // attached to every bullet.
        List<SkillEffect> seList = playerCtrl.GetSelfSkillEffectList(skillID);
        playerCtrl.SkillEffectSelfCheck(seList);
        for (int i = (startAngle + paraData.distance / 2); i < endAngle + paraData.distance / 2; i += paraData.distance)
        {
            // Point on the circle at the current angle; y stays at the lowered center height.
            float x = x0 + r * Mathf.Cos(hudu);
            float z = z0 + r * Mathf.Sin(hudu);
            paraData.bornV3 = new Vector3(x, y0, z);
            GameObject bullet = playerCtrl.CreateOneObj(WeaponPool.instance.GetGO(WeaponPoolType.SKILL_ID_1002, paraData), playerCtrl.effectStay_T, 3, Vector3.zero, Vector3.zero, 1f);
            // Turns the math angle back into a yaw so the bullet faces away from the center: angle
            // 70 gives yaw 20, whose forward vector matches the outward direction (cos 70, sin
            // 70).
            bullet.transform.rotation = Quaternion.Euler(0, -angle + 90, 0);
            bullet.transform.localScale = Vector3.one * paraData.adjustScale;
            bullet.transform.position = paraData.bornV3;
            // The same SSP is passed to every bullet; only instanceID changes, counting up from
            // paraData.instanceID.
            SSP.instanceID = instanceId;
            bullet.GetComponent<SkillSystem>().StartMove(SSP);
            bullet.GetComponent<SkillSystem>().SetEffect(seList);

            if (playerCtrl.bulletDic.ContainsKey(skillID))
            {
                playerCtrl.bulletDic[skillID].Add(bullet.GetComponent<SkillSystem>());
            }
            else
            {
                List<SkillSystem> _ar = new List<SkillSystem>();
                _ar.Add(bullet.GetComponent<SkillSystem>());
                playerCtrl.bulletDic.Add(skillID, _ar);
            }

            // angle advances as a float alongside the integer loop counter and drives both
            // position and rotation for the next bullet.
            angle += paraData.distance;
            hudu = angle * Mathf.PI / 180;
            instanceId += 1;
        }
    }

    /// <summary>
    /// Wraps an angle into range: 450 gives 90, and -30 gives 360 + (-30) = 330; an exact negative
    /// multiple such as -360 comes back as 360.
    /// </summary>
    private int Adjust360Angle(int angle)
    {
        if (angle >= 360)
        {
            return angle % 360;
        }
        else if (angle < 0)
        {
            return 360 + angle % 360;
        }
        else
        {
            return angle;
        }
    }
}

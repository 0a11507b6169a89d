/*
 * Holds per-skill tuning rows and finds them by row id or by skillId. Rows are built either by
 * AddKey, which appends a row and makes it the target of the AddValue calls that follow, or by
 * Add, which deserializes a whole JSON array. AddValue copies one non-null cell into the matching
 * field, so absent or null cells keep their defaults. RefSkillList reads this table through
 * GetRefSkillInfoBySkillId when it gathers candidates for random skill picks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class RefSkillInfoList : BaseRefDataSingleton<RefSkillInfoList>
{
    /// <summary>
    /// Row being filled, shared by AddKey and AddValue; it is null after InitLogout until the next
    /// AddKey.
    /// </summary>
    private RefSkillInfo tempRef;

    public List<RefSkillInfo> refList = new List<RefSkillInfo>();

    /// <summary>
    /// Empties the table and drops the row in progress; both lookups return null until rows are
    /// added again.
    /// </summary>
    public void InitLogout()
    {
        refList.Clear();
        tempRef = null;
    }

    protected override string AssetPath
    {
        get { return "refSkillInfo"; }
    }

    protected override void Add(string dt)
    {
        // Json.NET matches JSON property names to these fields ignoring case. This path fills the
        // same fields as AddValue except skillRefreshRate, whose column is named RefreshRate, so
        // that property finds no field and is dropped.
        RefSkillInfo[] nowRef = JsonConvert.DeserializeObject<RefSkillInfo[]>(dt);
        refList.AddRange(nowRef);
    }

    protected override void AddKey(int _id)
    {
        // Appended before any column is read, so the row appears in lookups even if no AddValue
        // follows, with every field at its default.
        tempRef = new RefSkillInfo();
        refList.Add(tempRef);
        tempRef.id = _id;
    }

    protected override void AddValue(string _name, JsonValue _value)
    {
        // Each case copies one cell into one field, keyed on the exact column name; a column under
        // any other name is silently skipped.
        switch (_name)
        {
            // Unlike every later case, Id has no null check; it also overwrites the id passed to
            // AddKey.
            case "Id":
                tempRef.id = _value.GetInt();
                break;
            case "SkillId":
                // From here on each column is written only when its cell is not null, so an empty
                // cell leaves 0, false or null in place.
                if (!_value.IsNull())
                    tempRef.skillId = _value.GetInt();
                break;
            case "SkillValue":
                if (!_value.IsNull())
                    tempRef.skillValue = _value.GetInt();
                break;
            case "SkillValueRate":
                if (!_value.IsNull())
                    tempRef.skillValueRate = _value.GetFloat();
                break;
            case "SkillTarget":
                if (!_value.IsNull())
                    tempRef.skillTarget = _value.GetInt();
                break;
            case "SkillBuffTarget":
                if (!_value.IsNull())
                    tempRef.skillBuffTarget = _value.GetString();
                break;
            case "SkillHitNum":
                if (!_value.IsNull())
                    tempRef.skillHitNum = _value.GetInt();
                break;
            case "SkillRange":
                if (!_value.IsNull())
                    tempRef.skillRange = _value.GetFloat();
                break;
            case "SkillCDTimes":
                if (!_value.IsNull())
                    tempRef.skillCDTimes = _value.GetFloat();
                break;
            case "SkillDestroyTimes":
                if (!_value.IsNull())
                    tempRef.skillDestroyTimes = _value.GetFloat();
                break;
            case "SkillAttackDelayTimes":
                if (!_value.IsNull())
                    tempRef.skillAttackDelayTimes = _value.GetFloat();
                break;
            case "SkillDoNotMoveWhenAttack":
                if (!_value.IsNull())
                    tempRef.skillDoNotMoveWhenAttack = _value.GetBoolean();
                break;
            case "SkillContinueTime":
                if (!_value.IsNull())
                    tempRef.skillContinueTime = _value.GetFloat();
                break;
            case "SkillBuffEffectList":
                if (!_value.IsNull())
                    tempRef.skillBuffEffectList = _value.GetString();
                break;
            case "SkillBuffEffectValue":
                if (!_value.IsNull())
                    tempRef.skillBuffEffectValue = _value.GetString();
                break;
            case "SkillBuffEffectCount":
                if (!_value.IsNull())
                    tempRef.skillBuffEffectCount = _value.GetString();
                break;
            case "SkillBuffEffectInterval":
                if (!_value.IsNull())
                    tempRef.skillBuffEffectInterval = _value.GetString();
                break;
            case "SkillBuffEffectTime":
                if (!_value.IsNull())
                    tempRef.skillBuffEffectTime = _value.GetString();
                break;
            case "SkillAniNum":
                if (!_value.IsNull())
                    tempRef.skillAniNum = _value.GetInt();
                break;
            case "RefreshRate":
                // The RefreshRate column lands in skillRefreshRate, the only case whose field name
                // adds a prefix beyond a change of case.
                if (!_value.IsNull())
                    tempRef.skillRefreshRate = _value.GetFloat();
                break;
            case "SkillButtonType":
                if (!_value.IsNull())
                    tempRef.skillButtonType = _value.GetInt();
                break;
            case "SkillShoveValue":
                if (!_value.IsNull())
                    tempRef.skillShoveValue = _value.GetFloat();
                break;
            case "SkillLevelUpValue":
                if (!_value.IsNull())
                    tempRef.skillLevelUpValue = _value.GetString();
                break;
            case "SkillLevelUpCDValue":
                if (!_value.IsNull())
                    tempRef.skillLevelUpCDValue = _value.GetString();
                break;
            case "SkillLevelUpScaleValue":
                if (!_value.IsNull())
                    tempRef.skillLevelUpScaleValue = _value.GetString();
                break;
            case "SkillLevelUpDamage":
                if (!_value.IsNull())
                    tempRef.skillLevelUpDamage = _value.GetString();
                break;
            case "SkillLevelUpDistance":
                if (!_value.IsNull())
                    tempRef.skillLevelUpDistance = _value.GetString();
                break;
            case "Thrust":
                if (!_value.IsNull())
                    tempRef.Thrust = _value.GetFloat();
                break;
            case "SkillLevelUpDestroyTimeRate":
                if (!_value.IsNull())
                    tempRef.skillLevelUpDestroyTimeRate = _value.GetString();
                break;
            case "SkillLevelUpShotMax":
                if (!_value.IsNull())
                    tempRef.skillLevelUpShotMax = _value.GetString();
                break;
            default:
                break;
        }
    }

    protected override void LoadSuccess()
    {
    }

    /// <summary>
    /// 通过Id获取Ref数据
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public RefSkillInfo GetRefSkillInfoById(int _id)
    {
        // Matches the row id, which is the Id column if one was read and otherwise the AddKey
        // argument.
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].id == _id)
            {
                return refList[i];
            }
        }
        return null;
    }

    public RefSkillInfo GetRefSkillInfoBySkillId(int _skillId)
    {
        // Matches skillId; if several rows share a skillId the earliest wins. RefSkillList relies
        // on this lookup to decide which skills can be offered.
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].skillId == _skillId)
            {
                return refList[i];
            }
        }
        return null;
    }
}

[Serializable]
public class RefSkillInfo
{
    public int id;
    //编号ID
    public int skillId;
    //参数1
    public int skillValue;
    //参数2
    public float skillValueRate;
    //参数3
    public int skillTarget;
    //参数4
    public int skillHitNum;//技能击中目标次数(目标数量)
    public float skillRange;
    //参数5
    public float skillCDTimes;
    //参数6
    public float skillDestroyTimes;
    //参数7
    public float skillAttackDelayTimes;
    //参数8
    public bool skillDoNotMoveWhenAttack; //攻击时不移动     (bool类型)
    public float skillContinueTime; //buff持续时间
    public string skillBuffTarget; //Buff对象
    /// <summary>
    /// The skillBuffEffect strings keep the raw cell text; nothing in this table splits or converts
    /// them.
    /// </summary>
    public string skillBuffEffectList; //技能效果List
    public string skillBuffEffectValue; //每个效果参数
    public string skillBuffEffectCount; //每个效果个数
    public string skillBuffEffectInterval; //每个效果持续的时间   
    public string skillBuffEffectTime; //每个效果间隔时间
    public int skillAniNum;
    //技能动画编号（由动画播放器反序列化获取）
    public float skillRefreshRate; //技能刷新频率
    /// <summary>
    /// RefSkillList compares this integer with the values of PlayerButtonEventReg.SkillBtnType
    /// Click and Ballistic when choosing NORMAL skills to roll.
    /// </summary>
    public int skillButtonType;
    public float skillShoveValue;

    //技能升级参数表
    public string skillLevelUpValue;
    /// <summary>
    /// The level-up columns are likewise kept as raw strings and are not interpreted here.
    /// </summary>
    public string skillLevelUpCDValue;
    public string skillLevelUpScaleValue;
    public string skillLevelUpDamage;
    public string skillLevelUpDistance;
    public float Thrust;
    public string skillLevelUpDestroyTimeRate;
    public string skillLevelUpShotMax;
}

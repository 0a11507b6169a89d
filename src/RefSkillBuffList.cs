/*
 * Holds the skill buff table and looks rows up by BuffId or by effect type. Rows come either from
 * AddKey, which opens a row, and the AddValue calls that fill it through tempRef, or from a JSON
 * array in Add. Both lookups return the first matching row in refList order, or null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class RefSkillBuffList : BaseRefDataSingleton<RefSkillBuffList>
{
    private RefSkillBuff tempRef;

    public List<RefSkillBuff> refList = new List<RefSkillBuff>();

    public void InitLogout()
    {
        refList.Clear();
        tempRef = null;
    }

    protected override string AssetPath
    {
        get { return "refSkillBuff"; }
    }

    protected override void Add(string dt)
    {
        RefSkillBuff[] nowRef = JsonConvert.DeserializeObject<RefSkillBuff[]>(dt);
        refList.AddRange(nowRef);
    }

    protected override void AddKey(int _id)
    {
        // Appended before its columns are read, so the row is visible to lookups even if no
        // AddValue follows.
        tempRef = new RefSkillBuff();
        refList.Add(tempRef);
        tempRef.id = _id;
    }

    protected override void AddValue(string _name, JsonValue _value)
    {
        switch (_name)
        {
            // An Id column overwrites the id that AddKey set from its argument.
            case "Id":
                tempRef.id = _value.GetInt();
                break;
            case "BuffId":
                tempRef.BuffId = _value.GetInt();
                break;
            case "BuffName":
                // Null cells are skipped, so the field keeps its default, null for strings.
                if (!_value.IsNull())
                    tempRef.buffName = _value.GetString();
                break;
            case "BuffType":
                // Parses the enum name ignoring case; a name SkillEffectType lacks makes
                // Enum.Parse throw ArgumentException. A null cell leaves buffType at the enum's
                // zero value.
                if (!_value.IsNull())
                    tempRef.buffType =
                        (SkillEffectType) Enum.Parse(typeof (SkillEffectType), _value.GetString(), true);
                break;
            case "BuffIcon":
                if (!_value.IsNull())
                    tempRef.buffIcon = _value.GetString();
                break;
            case "BuffEffect":
                if (!_value.IsNull())
                    tempRef.buffEffect = _value.GetString();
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
    public RefSkillBuff GetRefSkillBuffById(int _id)
    {
        // Matches on BuffId, not on id.
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].BuffId == _id)
            {
                return refList[i];
            }
        }
        return null;
    }

    public RefSkillBuff GetRefSkillBuffByType(SkillEffectType _buffType)
    {
        // Rows sharing a buffType resolve to the earliest one.
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].buffType == _buffType)
            {
                return refList[i];
            }
        }
        return null;
    }
}

[Serializable]
public class RefSkillBuff
{
    public int id;
    //编号ID
    public int BuffId;
    //参数1
    public SkillEffectType buffType;
    //参数2
    public string buffName;
    //参数3
    public string buffIcon;
    //参数4
    public string buffEffect;
}

/*
 * Loads per-hero level rows into refList and looks them up either by row id or by the pair of
 * heroId and level. Rows come from Add as a JSON array, or from AddKey, which appends an empty
 * RefPlayerLevel, followed by AddValue calls that fill it through tempRef. Both lookups scan
 * refList in load order and return the first match or null.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System;
using IO.Operations;

/// <summary>
/// 角色等级属性表
/// </summary>
public class RefPlayerLevelList : BaseRefDataSingleton<RefPlayerLevelList>
{
    //在加载的时候依次读取的时候字段的值
    private RefPlayerLevel tempRef;
    private static Dictionary<string, int> _hash;

    //保存列表数据
    public List<RefPlayerLevel> refList = new List<RefPlayerLevel>();

    /// <summary>
    /// 注销时清空列表
    /// </summary>
    public void InitLogout()
    {
        // Clears the rows and the row in progress so that the next load starts empty.
        refList.Clear();
        tempRef = null;
    }

    /// <summary>
    /// 读取资源的路径
    /// </summary>
    protected override string AssetPath
    {
        get
        {
            return "refPlayerLevel";
        }
    }

    /// <summary>
    /// Add method
    /// </summary>
    /// <param name="dt"></param>
    protected override void Add(string dt)
    {
        // Appends every deserialized row with no merging, so duplicate heroId and level pairs
        // resolve to the earliest one in the list.
        RefPlayerLevel[] _data = JsonConvert.DeserializeObject<RefPlayerLevel[]>(dt);
        refList.AddRange(_data);
    }

    /// <summary>
    /// 添加key属性，初始化对象
    /// </summary>
    /// <param name="_id"></param>
    protected override void AddKey(int _id)
    {
        // Appends the row before filling it, so once AddKey has run, AddValue has a row to write
        // to.
        tempRef = new RefPlayerLevel();
        refList.Add(tempRef);
        tempRef.id = _id;
    }

    /// <summary>
    /// 添加value属性 , 并设置相应的值
    /// </summary>
    /// <param name="_name"></param>
    /// <param name="_value"></param>
    protected override void AddValue(string _name, JsonValue _value)
    {
        switch (_name)
        {
            // An "Id" column overrides the key stored by AddKey, which changes what
            // GetRefPlayerLevelById(int) matches.
            case "Id": tempRef.id = _value.GetInt(); break;
            case "HeroId": if (!_value.IsNull()) { tempRef.heroId = _value.GetInt(); } break;
            case "Level": if (!_value.IsNull()) { tempRef.level = _value.GetInt(); } break;
            // Experience is read as a long, unlike the int stats. A null cell here, and in each
            // guarded case below, leaves the field at its default of 0.
            case "LevelExp": if (!_value.IsNull()) { tempRef.levelExp = _value.GetLong(); } break;
            // The rates and levelSpeed are read with GetFloat; levelHp, levelArmor and levelAp are
            // read as ints.
            case "LevelScaleRate": if (!_value.IsNull()) { tempRef.levelScaleRate = _value.GetFloat(); } break;
            case "LevelSpeed": if (!_value.IsNull()) { tempRef.levelSpeed = _value.GetFloat(); } break;
            case "LevelSpeedRate": if (!_value.IsNull()) { tempRef.levelSpeedRate = _value.GetFloat(); } break;
            case "LevelHp": if (!_value.IsNull()) { tempRef.levelHp = _value.GetInt(); } break;
            case "LevelHpRate": if (!_value.IsNull()) { tempRef.levelHpRate = _value.GetFloat(); } break;
            case "LevelArmor": if (!_value.IsNull()) { tempRef.levelArmor = _value.GetInt(); } break;
            case "LevelArmorRate": if (!_value.IsNull()) { tempRef.levelArmorRate = _value.GetFloat(); } break;
            case "LevelAp": if (!_value.IsNull()) { tempRef.levelAp = _value.GetInt(); } break;
            case "LevelApRate": if (!_value.IsNull()) { tempRef.levelApRate = _value.GetFloat(); } break;
        }
    }

    /// <summary>
    /// 加载资源之后处理
    /// </summary>
    protected override void LoadSuccess()
    {
    }

    /// <summary> 根据id，获取角色等级属性 </summary>
    /// <returns></returns>
    public RefPlayerLevel GetRefPlayerLevelById(int _id)
    {
        // Matches on id, which holds either the AddKey key or a later Id column.
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].id == _id)
            {
                return refList[i];
            }
        }
        return null;
    }

    /// <summary> 根据英雄id和等级，获取英雄等级属性 </summary>
    /// <returns></returns>
    public RefPlayerLevel GetRefPlayerLevelById(int _heroId, int _lvl)
    {
        // Both heroId and level must match. A level with no row for that hero returns null rather
        // than the nearest level.
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].heroId == _heroId && refList[i].level == _lvl)
            {
                return refList[i];
            }
        }
        return null;
    }
}

/// <summary>
/// One level row for one hero.
/// </summary>
[Serializable]
public class RefPlayerLevel
{
    /// <summary>
    /// 反射用字段
    /// </summary>
    public int id;
    /// <summary>
    /// 英雄Id
    /// </summary>
    public int heroId;
    /// <summary>
    /// 等级
    /// </summary>
    public int level;
    /// <summary>
    /// 经验
    /// </summary>
    public long levelExp;
    /// <summary>
    /// 大小比例速率
    /// </summary>
    public float levelScaleRate;
    /// <summary>
    /// 速度
    /// </summary>
    public float levelSpeed;
    /// <summary>
    /// 速度比例速率
    /// </summary>
    public float levelSpeedRate;
    /// <summary>
    /// 生命值
    /// </summary>
    public int levelHp;
    /// <summary>
    /// 生命值比例速率
    /// </summary>
    public float levelHpRate;

    /// <summary>
    /// 护盾
    /// </summary>
    public int levelArmor;

    /// <summary>
    /// 护盾比例速率
    /// </summary>
    public float levelArmorRate;
    /// <summary>
    /// 法力值
    /// </summary>
    public int levelAp;

    /// <summary>
    /// 法力比例速率（攻击）
    /// </summary>
    public float levelApRate;
}

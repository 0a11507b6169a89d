using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Newtonsoft.Json;
using System;
using IO.Operations;

/// <summary>
/// (数值表)引用数据的列表 RefLevelList
/// </summary>
public class RefLevelList : BaseRefDataSingleton<RefLevelList>
{
    //保存列表数据
    public List<RefLevel> RefList = new List<RefLevel>();

    /// <summary>
    /// 注销时清空列表
    /// </summary>
    public void InitLogout()
    {
        RefList.Clear();
    }

    /// 是否为新的逻辑
    protected override bool _isNew { get { return true; } }

    /// <summary>
    /// 读取资源的路径
    /// </summary>
    protected override string AssetPath
    {
        get
        {
            return "refLvlList";
        }
    }

    /// <summary>
    /// Add method
    /// </summary>
    /// <param name="dt"></param>
    protected override void Add(string dt)
    {
        RefLevel[] _data = JsonConvert.DeserializeObject<RefLevel[]>(dt);
        RefList.AddRange(_data);
    }

    /// <summary>
    /// This table is filled only from the JSON array in Add. The key and value callbacks do
    /// nothing.
    /// </summary>
    protected override void AddKey(int _id)
    {
    }

    protected override void AddValue(string _name, JsonValue _value)
    {
    }

    /// <summary>
    /// 获取数值数据
    /// </summary>
    /// <returns></returns>
    public RefLevel GetDtByLevel(int level)
    {
        // Returns the first row whose Lvl matches, or null when the level is absent.
        for (int i = RefList.Count, _i = 0; _i < i; _i++)
        {
            if (RefList[_i].Lvl == level)
            {
                return RefList[_i];
            }
        }
        return null;
    }
}

/// <summary>
/// 引用数据 
/// </summary>
public class RefLevel
{
    /// <summary>
    /// 反射用字段
    /// </summary>
    public int Id;
    /// <summary> 等级 </summary>
    public int Lvl;
    /// <summary> 当前等级经验 </summary>
    public int LvlExp;
    /// <summary> 可消除的道具列表 格式： 1,2,3,4 </summary>
    public string RewardList;
    /// <summary> 列表的类型 [32,16,8] 格式： 1,2,3,4 </summary>
    public string RewardTag;
}

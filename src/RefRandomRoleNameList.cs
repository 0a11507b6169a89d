using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Newtonsoft.Json;
using System;
using IO.Operations;

/// <summary>
/// 角色等级随机名字表
/// </summary>
public class RefRandomRoleNameList : BaseRefDataSingleton<RefRandomRoleNameList>
{
    //在加载的时候依次读取的时候字段的值
    private RefRandomRoleName tempRef;

    //保存列表数据
    public List<RefRandomRoleName> refList = new List<RefRandomRoleName>();

    /// <summary>
    /// 读取资源的路径
    /// </summary>
    protected override string AssetPath
    {
        get
        {
            return "refRandomRoleNameList";
        }
    }

    /// <summary>
    /// Add method
    /// </summary>
    /// <param name="dt"></param>
    protected override void Add(string dt)
    {
        RefRandomRoleName[] _data = JsonConvert.DeserializeObject<RefRandomRoleName[]>(dt);
        refList.AddRange(_data);
    }

    /// <summary>
    /// 添加key属性，初始化对象
    /// </summary>
    /// <param name="_id"></param>
    protected override void AddKey(int _id)
    {
        tempRef = new RefRandomRoleName();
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
            // Only the lowercase "name" field is read. The switch is case-sensitive, so "Name" is
            // ignored here.
            case "name": tempRef.name = _value.GetString(); break;
        }
    }

    /// <summary>
    /// 加载资源之后处理
    /// </summary>
    protected override void LoadSuccess()
    {
    }

    /// <summary>
    /// 获取随机的名字
    /// </summary>
    /// <returns></returns>
    public string getRandomName()
    {
        // The upper bound is excluded, so every row can be picked. An empty list makes the index
        // throw.
        int _ramdom = UnityEngine.Random.Range(0, refList.Count);
        return refList[_ramdom].name;
    }

}

[Serializable]
public class RefRandomRoleName
{
    /// <summary>
    /// 反射用字段
    /// </summary>
    public int id;
    /// <summary>
    ///  名字
    /// </summary>
    public string name;
}

/*
 * Keeps a list of names loaded from the robot name table and returns one picked at random. Rows
 * arrive either through Add or through AddKey and AddValue, which fill the row that tempRef points
 * to.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class RefRandomRobotName : BaseRefDataSingleton<RefRandomRobotName>
{

    private RefRandomRobotNameInfo tempRef;
    public List<RefRandomRobotNameInfo> refList = new List<RefRandomRobotNameInfo>();


    /// <summary>
    /// 注销时清空列表
    /// </summary>
    public void InitLogout()
    {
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
            return "refRandomRobotName";
        }
    }

    /// <summary>
    /// Add method
    /// </summary>
    /// <param name="dt"></param>
    protected override void Add(string dt)
    {
        RefRandomRobotNameInfo[] _data = JsonConvert.DeserializeObject<RefRandomRobotNameInfo[]>(dt);
        refList.AddRange(_data);
    }

    /// <summary>
    /// 添加key属性，初始化对象
    /// </summary>
    /// <param name="_id"></param>
    protected override void AddKey(int _id)
    {
        // Appends the row and stores the key before the following AddValue calls fill in its name.
        tempRef = new RefRandomRobotNameInfo();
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
            // Overwrites the key stored by AddKey when the row carries its own Id.
            case "Id": tempRef.id = _value.GetInt(); break;
            case "Name": tempRef.name = _value.GetString(); break;
        }
    }

    /// <summary>
    /// 获取随机的名字
    /// </summary>
    /// <returns></returns>
    public string GetRandomName()
    {

        // Random here is UnityEngine.Random, because no System namespace is imported. Its int
        // Range excludes the upper bound, giving 0 to Count-1. An empty list gives index 0 and the
        // lookup throws, so the names must be loaded first.
        return refList[Random.Range(0, refList.Count)].name;
    }

}

[System.Serializable]
public class RefRandomRobotNameInfo
{
    public int id;
    public string name;
}

using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Head icon table. Rows come either as a whole JSON array through Add or one field at a time
/// through AddKey and AddValue.
/// </summary>
public class RefHeadIconList : BaseRefDataSingleton<RefHeadIconList>
{
    private RefHeadIcon tempRef;

    //保存列表数据
    public List<RefHeadIcon> refList = new List<RefHeadIcon>();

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
            return "refHeadIcon";
        }
    }

    /// <summary>
    /// Add method
    /// </summary>
    /// <param name="dt"></param>
    protected override void Add(string dt)
    {
        RefHeadIcon[] _data = JsonConvert.DeserializeObject<RefHeadIcon[]>(dt);
        refList.AddRange(_data);
    }
    /// <summary>
    /// 添加key属性，初始化对象
    /// </summary>
    /// <param name="_id"></param>
    protected override void AddKey(int _id)
    {
        // Each key starts a new row, and the AddValue calls that follow fill it until the next
        // key. The key id is not stored on this type.
        tempRef = new RefHeadIcon();
        refList.Add(tempRef);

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
            // Field names not listed here are ignored, so an icon row only ever carries a name and
            // a hero id.
            case "HeadIconName": tempRef.iconName = _value.GetString(); break;
            case "HeroId": tempRef.heroId = _value.GetInt(); break;
        }
    }
}

public class RefHeadIcon
{
    /// <summary>
    /// item名
    /// </summary>
    public string iconName;
    /// <summary>
    /// 英雄ID
    /// </summary>
    public int heroId;
}

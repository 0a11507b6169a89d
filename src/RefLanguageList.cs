using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System;
using IO.Operations;

public class RefLanguageList : BaseRefDataSingleton<RefLanguageList>
{

    //在加载的时候依次读取的时候字段的值
    private RefLanguage tempRef;

    //保存列表数据
    public List<RefLanguage> refList = new List<RefLanguage>();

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
            return "refLanguage";
        }
    }

    /// <summary>
    /// Add method
    /// </summary>
    /// <param name="dt"></param>
    protected override void Add(string dt)
    {
        RefLanguage[] _data = JsonConvert.DeserializeObject<RefLanguage[]>(dt);
        refList.AddRange(_data);
    }

    /// <summary>
    /// 添加key属性，初始化对象
    /// </summary>
    /// <param name="_id"></param>
    protected override void AddKey(int _id)
    {
        // id only tags the row. Lookups go by key.
        tempRef = new RefLanguage();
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
            case "LanguageKey": tempRef.key = _value.GetString(); break;
            case "LanguageValue": tempRef.value = _value.GetString(); break;
        }
    }

    /// <summary>  获取语言值 </summary>
    /// <returns></returns>
    public string GetLanguage(string _key)
    {
        // Exact, case-sensitive match on the key. A row whose key is null throws here.
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].key.Equals(_key))
            {
                return refList[i].value;
            }
        }
        // An unknown key is returned as is, so a missing translation shows the key text.
        return _key;
    }

    /// <summary>
    /// 加载资源之后处理
    /// </summary>
    protected override void LoadSuccess()
    {
    }
}

[Serializable]
public class RefLanguage
{
    /// <summary>
    /// 反射用字段
    /// </summary>
    public int id;

    /// <summary>
    /// 键值
    /// </summary>
    public string key;
    /// <summary>
    /// 实际值
    /// </summary>
    public string value;
}

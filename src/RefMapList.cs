/*
 * Loads the map table into refList and picks a random usable map for a match. Rows are built
 * either by Add or by AddKey followed by AddValue calls that fill the row held in tempRef.
 * GetRandomMapInfo keeps only maps flagged ready whose mapType fits the current mode, type 1 in
 * guide mode and type 2 otherwise, and draws one of them at random.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Newtonsoft.Json;
using System;
using IO.Operations;

/// <summary>
/// 地图表
/// </summary>
public class RefMapList : BaseRefDataSingleton<RefMapList>
{
    //在加载的时候依次读取的时候字段的值
    private RefMap tempRef;

    //保存列表数据
    public List<RefMap> refList = new List<RefMap>();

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
            return "refMapList";
        }
    }

    /// <summary>
    /// Add method
    /// </summary>
    /// <param name="dt"></param>
    protected override void Add(string dt)
    {
        RefMap[] _data = JsonConvert.DeserializeObject<RefMap[]>(dt);
        refList.AddRange(_data);
    }

    /// <summary>
    /// 添加key属性，初始化对象
    /// </summary>
    /// <param name="_id"></param>
    protected override void AddKey(int _id)
    {
        tempRef = new RefMap();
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
            // An "Id" column overwrites the id that AddKey has just stored from the key.
            case "Id": tempRef.id = _value.GetInt(); break;
            case "MapName": if (!_value.IsNull()) { tempRef.mapName = _value.GetString(); } break;
            case "MapType": if (!_value.IsNull()) { tempRef.mapType = _value.GetInt(); } break;
            // Only the value 1 counts as ready; 0 or any other integer gives false.
            case "MapIsReady": if (!_value.IsNull()) { tempRef.mapIsReady = _value.GetInt() == 1 ? true : false; } break;
        }
    }

    /// <summary>
    /// 加载资源之后处理
    /// </summary>
    protected override void LoadSuccess()
    {
    }

    //得到随机的地图
    public RefMap GetRandomMapInfo()
    {
        System.Random _rdm = new System.Random();
        List<RefMap> _readyList = new List<RefMap>();
        foreach (RefMap _item in refList)
        {
            //小白战斗锁定地图
            if (MyIOPhotonListener.instance.IsOpenGuid && BaseMgrSingleton<MgrLogin>.Instance.UserInfo.IsOpenGuid == 1)
            {
                // In guide mode only ready maps of type 1 are candidates; maps of every other type
                // are skipped.
                if (_item.mapType == 1 && _item.mapIsReady == true)
                {
                    _readyList.Add(_item);
                }
            }
            else
            {
                // Outside guide mode only ready maps of type 2 are candidates.
                if (_item.mapType == 2 && _item.mapIsReady == true)
                {
                    _readyList.Add(_item);
                }
            }
        }
        // Returns null when no ready map of the wanted type exists, so callers must handle a
        // missing map.
        if (_readyList.Count > 0)
        {
            // Next(Count) gives 0 to Count-1, so each ready map has an equal chance of being
            // picked.
            RefMap _reInfo = _readyList[_rdm.Next(_readyList.Count)];
            return _reInfo;
        }
        return null;
    }
}

[Serializable]
public class RefMap
{
    /// <summary>
    /// id
    /// </summary>
    public int id;
    /// <summary>
    /// 地图名称
    /// </summary>
    public string mapName;
    /// <summary>
    /// 地图类型（1 小白）
    /// </summary>
    public int mapType;
    /// <summary>
    /// 地图是否可使用
    /// </summary>
    public bool mapIsReady;
}

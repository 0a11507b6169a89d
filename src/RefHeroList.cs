/*
 * Holds the hero table as RefHero rows and answers the hero screens' queries over it. Rows reach
 * refList either as a whole JSON array through Add, or one at a time: AddKey creates and appends
 * an empty row, and the AddValue calls after it fill that same row through tempRef. LoadSuccess
 * then reorders refList by heroQuality, and every later scan sees that order. GetSortList and
 * GetSortNum rank NORMAL heroes using the hero, item and free-hero managers. GetIndexRefHero,
 * GetRefListByHeroAppointId and GetRandomHero pick heroes from the loaded list.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;
using IO.Operations;

/// <summary>
/// (数值表)引用数据的列表 RefHeroList
/// </summary>
public class RefHeroList : BaseRefDataSingleton<RefHeroList>
{

    //在加载的时候依次读取的时候字段的值
    private RefHero tempRef;
    private static Dictionary<string, int> _hash;
    //保存列表数据
    public List<RefHero> refList = new List<RefHero>();

    /// <summary>
    /// 注销时清空列表
    /// </summary>
    public void InitLogout()
    {
        // Clears the loaded rows and drops the row in progress, so a later load starts from an
        // empty list; RefHero objects already handed out keep their values.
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
            return "refHerosList";
        }
    }

    /// <summary>
    /// Add method
    /// </summary>
    /// <param name="dt"></param>
    protected override void Add(string dt)
    {
        // Deserializes the whole string as a JSON array of RefHero and appends every element. Rows
        // already in refList stay, so loading the same data twice doubles the entries. A JSON null
        // makes _data null, and AddRange then throws.
        RefHero[] _data = JsonConvert.DeserializeObject<RefHero[]>(dt);
        refList.AddRange(_data);
    }

    /// <summary>
    /// 添加key属性，初始化对象
    /// </summary>
    /// <param name="_id"></param>
    protected override void AddKey(int _id)
    {
        // Starts a new row and appends it before any value is set. Every AddValue call after this
        // writes into it, so AddValue must not run before the first AddKey.
        tempRef = new RefHero();
        refList.Add(tempRef);
        // _id is the row key and is kept in id; heroId is a separate column that AddValue sets.
        tempRef.id = _id;
    }

    /// <summary>
    /// 添加value属性 , 并设置相应的值
    /// </summary>
    /// <param name="_name"></param>
    /// <param name="_value"></param>
    protected override void AddValue(string _name, JsonValue _value)
    {
        // Maps one column of the current row onto its field; unknown column names fall through and
        // are ignored. Columns guarded by IsNull keep the field's default (0 or null) when the
        // cell is null, while the unguarded ones read the value directly.
        switch (_name)
        {
            case "HeroId": tempRef.heroId = _value.GetInt(); break;
            // Enum.Parse runs with ignoreCase true, so "normal" and "NORMAL" give the same
            // HeroType; a string that names no member throws.
            case "HeroType": tempRef.heroType = (HeroType)Enum.Parse(typeof(HeroType), _value.GetString(), true); break;
            case "HeroIcon": tempRef.heroIcon = _value.GetString(); break;
            case "SkinIcon": tempRef.skinIcon = _value.GetString(); break;
            case "HeroName": tempRef.heroName = _value.GetString(); break;
            case "HeroModel": tempRef.heroModel = _value.GetString(); break;
            case "HeroExchangeCost": tempRef.heroExchangeCost = _value.GetInt(); break;
            case "HeroDescribe": tempRef.heroDescribe = _value.GetString(); break;
            case "CostItemId": tempRef.costItemId = _value.GetInt(); break;
            case "HeroLvl": tempRef.heroLvl = _value.GetInt(); break;
            case "HeroFont": tempRef.heroFont = _value.GetString(); break;
            case "HeroSkillId": if (!_value.IsNull()) { tempRef.heroSkillId = _value.GetInt(); } break;
            case "HeroQuality": if (!_value.IsNull()) { tempRef.heroQuality = _value.GetInt(); } break;
            case "InitHp": if (!_value.IsNull()) { tempRef.InitHp = _value.GetInt(); } break;
            case "InitAp": if (!_value.IsNull()) { tempRef.InitAp = _value.GetInt(); } break;
            case "InitSp": if (!_value.IsNull()) { tempRef.InitSp = _value.GetInt(); } break;
            case "BackGround": if (!_value.IsNull()) { tempRef.backGround = _value.GetString(); } break;
            case "HeroAppoint": if (!_value.IsNull()) { tempRef.heroAppoint = _value.GetInt(); } break;
            case "HeroSkinDescribe": if (!_value.IsNull()) { tempRef.heroSkinDescribe = _value.GetString(); } break;
            case "AddHp": if (!_value.IsNull()) { tempRef.addHp = _value.GetInt(); } break;
            case "AddAp": if (!_value.IsNull()) { tempRef.addAp = _value.GetInt(); } break;
            case "AddSp": if (!_value.IsNull()) { tempRef.addSp = _value.GetInt(); } break;
            case "HeroPassiveSkillID": if (!_value.IsNull()) { tempRef.HeroPassiveSkillID = _value.GetInt(); } break;
            case "HeroPassiveSkillName": if (!_value.IsNull()) { tempRef.HeroPassiveSkillName = _value.GetString(); } break;
            case "HeroPassiveSkillContent": if (!_value.IsNull()) { tempRef.HeroPassiveSkillContent = _value.GetString(); } break;
            case "HeroPassiveSkillIcon": if (!_value.IsNull()) { tempRef.HeroPassiveSkillIcon = _value.GetString(); } break;
        }
    }

    /// <summary>
    /// 加载资源之后处理
    /// </summary>
    protected override void LoadSuccess()
    {
        // Orders by heroQuality, lowest first.
        refList.Sort((RefHero a, RefHero b) => a.heroQuality.CompareTo(b.heroQuality));
    }

    /// <summary> 根据英雄id获取英雄信息 </summary>
    /// <returns></returns>
    public RefHero GetRefHeroByHeroId(int _HeroId)
    {
        // Linear scan that returns the first row whose heroId matches, or null. After LoadSuccess,
        // the first match among rows sharing a heroId is one with the lowest heroQuality.
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].heroId == _HeroId)
            {
                return refList[i];
            }
        }
        return null;
    }

    /// <summary> 根据排序获取英雄信息 </summary>
    /// <returns></returns>
    public List<RefHero> GetSortList()
    {
        // Collects only non-null NORMAL heroes and stamps each with its weight. SortNum is written
        // onto the shared RefHero objects in refList, so the value stays on them until the next
        // call.
        List<RefHero> _list_0 = new List<RefHero>();
        for (var i = 0; i < refList.Count; i++)
        {
            RefHero _item = refList[i];
            if (_item == null)
            {
                continue;
            }
            if (_item.heroType != HeroType.NORMAL)
            {
                continue;
            }
            _item.SortNum = GetSortNum(_item);
            _list_0.Add(_item);
        }
        //按权重 从小排到大
        _list_0.Sort((RefHero Refhero1, RefHero Refhero2) => { return Refhero1.SortNum.CompareTo(Refhero2.SortNum); });


        List<RefHero> _list_1 = new List<RefHero>();
        foreach (RefHero _itemHero in _list_0)
        {
            if (!_list_1.Contains(_itemHero) && BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo(_itemHero.heroId) != null && !BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.isFreeHero(_itemHero.heroId))
            {
                _list_1.Add(_itemHero);
            }
        }
        foreach (RefHero _itemHero in _list_0)
        {
            if (!_list_1.Contains(_itemHero) && BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.isFreeHero(_itemHero.heroId))
            {
                _list_1.Add(_itemHero);
            }
        }
        foreach (RefHero _itemHero in _list_0)
        {
            if (!_list_1.Contains(_itemHero) && BaseMgrSingleton<MgrItem>.Instance.GetItemInfo(_itemHero.heroId) != null && BaseMgrSingleton<MgrItem>.Instance.GetItemInfo(_itemHero.heroId).count >= _itemHero.heroExchangeCost)
            {
                _list_1.Add(_itemHero);
            }
        }

        foreach (RefHero _itemHero in _list_0)
        {
            if (!_list_1.Contains(_itemHero))
            {
                _list_1.Add(_itemHero);
            }
        }
        // Returns the weight-ordered list: owned non-free heroes first, then owned free ones, then
        // unowned heroes that are free or affordable, then the rest. List.Sort is not stable, so
        // heroes with equal weight may come out in any order.
        return _list_0;
    }

    /// <summary>
    /// 得到排序权重值
    /// </summary>
    int GetSortNum(RefHero refHero)
    {
        // Weight tiers are powers of ten, so each condition outweighs all those below it. Example:
        // owned and not free gives 1 + 1000000 + 100000 = 1100001; unowned, free and with enough
        // fragments gives 1 + 10000 + 1000 = 11001; unowned with neither gives 1.
        int _sortNum = 1;
        if (BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo(refHero.heroId) != null)
        {
            _sortNum += 1000000;//已拥有
            if (!BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.isFreeHero(refHero.heroId))
            {
                _sortNum += 100000;//已拥有,不是随机英雄
            }
        }
        else
        {
            if (BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.isFreeHero(refHero.heroId))
            {
                _sortNum += 10000;//未拥有,是随机英雄
            }
            // Looks up the item record stored under the hero's heroId and counts the hero as
            // affordable when that record's count reaches heroExchangeCost; a missing record adds
            // nothing.
            if (BaseMgrSingleton<MgrItem>.Instance.GetItemInfo(refHero.heroId) != null && BaseMgrSingleton<MgrItem>.Instance.GetItemInfo(refHero.heroId).count >= refHero.heroExchangeCost)
            {
                _sortNum += 1000;//碎片够兑换
            }
        }
        // Negated so that the ascending sort in GetSortList puts the heaviest weight first:
        // -1100001 sorts before -11001, which sorts before -1.
        return -_sortNum;
    }

    /// <summary> 获取英雄_根据单双号）</summary>
    /// <returns></returns>
    public RefHero GetIndexRefHero(RefHero _heroInfo, string _operation)
    {
        // Gathers every hero that shares _heroInfo's heroAppoint, in refList order, so the method
        // can step through them.
        List<RefHero> _heroList = new List<RefHero>();
        for (int i = 0; i < refList.Count; i++)
        {
            RefHero _refHero = refList[i];
            if (_refHero == null)
            {
                continue;
            }
            if (_heroInfo.heroAppoint == _refHero.heroAppoint)
            {
                _heroList.Add(_refHero);
            }
        }
        // Finds _heroInfo's position in that group. If no row has its heroId, _id stays 0 and the
        // step starts from the first entry.
        int _id = 0;
        for (int i = 0; i < _heroList.Count; i++)
        {
            RefHero _heroInfot = _heroList[i];
            if (_heroInfot.heroId == _heroInfo.heroId)
            {
                _id = i;
                break;
            }
        }
        // "+" moves forward and any other string moves back, and both wrap around. Example with 3
        // heroes: from index 2, "+" gives 3, which wraps to 0; from index 0, "-" gives -1, which
        // wraps to 2.
        if (_operation == "+")
        {
            _id++;
            if (_id >= _heroList.Count)
            {
                _id = 0;
            }
        }
        else
        {
            _id--;
            if (_id < 0)
            {
                _id = _heroList.Count - 1;
            }
        }
        // When _heroInfo is itself a row in refList, the group contains it and is never empty; an
        // empty group makes this index throw.
        return _heroList[_id];
    }

    /// <summary> 根据英雄类型获取英雄列表 </summary>
    /// <returns></returns>
    public List<RefHero> GetRefListByHeroAppointId(int _heroAppointId)
    {
        // Builds a new list of the rows with the given heroAppoint and sorts it by heroQuality
        // ascending; an id with no match gives an empty list.
        List<RefHero> _refHeroList = new List<RefHero>();
        for (int i = 0; i < refList.Count; i++)
        {
            RefHero _refHero = refList[i];
            if (_refHero == null)
            {
                continue;
            }
            if (_heroAppointId == _refHero.heroAppoint)
            {
                _refHeroList.Add(_refHero);
            }
        }
        _refHeroList.Sort((RefHero Refhero1, RefHero Refhero2) =>
        {
            return Refhero1.heroQuality.CompareTo(Refhero2.heroQuality);
        });
        return _refHeroList;
    }

    /// <summary>
    ///  随机获取一个英雄
    /// </summary>
    /// <returns></returns>
    public RefHero GetRandomHero()
    {
        // Seeds from the time of day as a 9-digit number, which fits in an int; for example
        // 13:05:07.123 becomes 130507123. Calls within the same millisecond get the same seed and
        // therefore the same pick.
        System.Random _rdm = new System.Random(int.Parse(DateTime.Now.ToString("HHmmssfff")));
        // Next(Count) returns 0 to Count-1. On an empty refList, Next returns 0 and the index
        // throws, so the table must be loaded first.
        RefHero _refHero = refList[_rdm.Next(refList.Count)];

        //小白战斗锁定英雄（不能为机器人的英雄）
        if (MyIOPhotonListener.instance.IsOpenGuid && BaseMgrSingleton<MgrLogin>.Instance.UserInfo.IsOpenGuid == 1)
        {
            int _id = _refHero.heroId;
            // In guide mode this redraws until the heroId is neither of these two values, so
            // refList must hold at least one other hero or the loop never ends.
            while (_id == 30001 || _id == 30002)
            {
                _refHero = refList[_rdm.Next(refList.Count)];
                _id = _refHero.heroId;
            }
        }
        return _refHero;
    }
}

/// <summary>
/// One hero row. SortNum is not a table column: only GetSortList writes it.
/// </summary>
[Serializable]
public class RefHero
{
    /// <summary>
    /// id标识
    /// </summary>
    public int id;
    /// <summary>
    /// 英雄id
    /// </summary>
    public int heroId;
    /// <summary>
    /// 英雄类型
    /// </summary>
    public HeroType heroType;
    /// <summary>
    /// 头像
    /// </summary>
    public string heroIcon;
    /// <summary>
    /// 皮肤
    /// </summary>
    public string skinIcon;
    /// <summary>
    /// 英雄名字
    /// </summary>
    public string heroName;
    /// <summary>
    /// 英雄模型
    /// </summary>
    public string heroModel;
    /// <summary>
    /// 英雄一次性使用碎片数量
    /// </summary>
    public int heroExchangeCost;
    /// <summary>
    /// 英雄描述
    /// </summary>
    public string heroDescribe;
    /// <summary>
    /// 消耗道具id
    /// </summary>
    public int costItemId;
    /// <summary>
    /// 上限等级
    /// </summary>
    public int heroLvl;
    /// <summary>
    /// 英雄的特性
    /// </summary>
    public string heroFont;
    /// <summary>
    /// 英雄的技能
    /// </summary>
    public int heroSkillId;
    /// <summary>
    /// 英雄的品质
    /// </summary>
    public int heroQuality;
    /// <summary>
    /// 英雄初始化时血量
    /// </summary>
    public int InitHp;
    /// <summary>
    /// 英雄初始化时法力
    /// </summary>
    public int InitAp;
    /// <summary>
    /// 英雄初始化时攻击力
    /// </summary>
    public int InitSp;
    /// <summary>
    /// 英雄背景
    /// </summary>
    public string backGround;
    /// <summary>
    /// 英雄兵种
    /// </summary>
    public int heroAppoint;
    /// <summary>
    /// 英雄皮肤描述
    /// </summary>
    public string heroSkinDescribe;
    /// <summary>
    /// 英雄血量增加量
    /// </summary>
    public int addHp;
    /// <summary>
    /// 英雄法力增加量
    /// </summary>
    public int addAp;
    /// <summary>
    /// 英雄攻击增加量
    /// </summary>
    public int addSp;
    /// <summary>
    /// 排序权重值
    /// </summary>
    public int SortNum;
    /// <summary>
    /// 英雄被动技能ID
    /// </summary>
    public int HeroPassiveSkillID;
    /// <summary>
    /// 英雄被动技能名字
    /// </summary>
    public string HeroPassiveSkillName;
    /// <summary>
    /// 英雄被动技能描述
    /// </summary>
    public string HeroPassiveSkillContent;
    /// <summary>
    /// 英雄被动技能图标
    /// </summary>
    public string HeroPassiveSkillIcon;
}

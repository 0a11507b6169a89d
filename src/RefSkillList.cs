/*
 * Holds the skill catalog and builds skill menus and random skill picks from it. Rows come either
 * from AddKey, followed by AddValue calls that fill tempRef, or from a JSON array in Add.
 * LoadSuccess orders refList by skillQuality, highest first, which sets the order every later scan
 * sees. The GetSortList overloads filter ready NORMAL skills, stamp each with a score from
 * GetSortNum, and sort by it; GetSortNum queries four manager singletons. The GetRandomSkill
 * overloads gather candidates, checking RefSkillInfoList for each, and draw a number of them
 * without repeats.
 */
using System;
using System.Collections.Generic;
using IO.Operations;
using Newtonsoft.Json;

public class RefSkillList : BaseRefDataSingleton<RefSkillList>
{
    /// <summary>
    /// Row in progress; AddKey sets it and the following AddValue calls fill it, so AddValue before
    /// any AddKey would hit null.
    /// </summary>
    private RefSkill tempRef;


    public List<RefSkill> refList = new List<RefSkill>();

    public void InitLogout()
    {
        refList.Clear();
        tempRef = null;
    }

    protected override string AssetPath
    {
        get { return "refSkillsList"; }
    }

    protected override void AddKey(int _id)
    {
        tempRef = new RefSkill();
        refList.Add(tempRef);
        tempRef.id = _id;
    }

    protected override void Add(string dt)
    {
        RefSkill[] nowRef = JsonConvert.DeserializeObject<RefSkill[]>(dt);
        refList.AddRange(nowRef);
    }

    protected override void AddValue(string _name, JsonValue _value)
    {
        switch (_name)
        {
            case "SkillId":
                tempRef.skillId = _value.GetInt();
                break;
            case "SkillName":
                tempRef.skillName = _value.GetString();
                break;
            case "SkillType":
                // SkillType and SkillActiveType are parsed by enum name ignoring case, with no
                // null check. A cell naming no member of the enum makes Enum.Parse throw.
                tempRef.skillType = (MySkillType)Enum.Parse(typeof(MySkillType), _value.GetString(), true);
                break;
            case "SkillIcon":
                tempRef.skillIcon = _value.GetString();
                break;
            case "SkillModel":
                tempRef.skillModel = _value.GetString();
                break;
            case "SkillDescribe":
                tempRef.skillDescribe = _value.GetString();
                break;
            case "SkillActiveType":
                tempRef.skillActiveType = (SkillActiveType)Enum.Parse(typeof(SkillActiveType), _value.GetString(), true);
                break;
            case "CostItemId":
                if (!_value.IsNull())
                    tempRef.costItemId = _value.GetInt();
                break;
            case "SkillExchangeCost":
                if (!_value.IsNull())
                    tempRef.skillExchangeCost = _value.GetInt();
                break;
            case "SkillLvl":
                if (!_value.IsNull())
                    tempRef.skillLvl = _value.GetInt();
                break;
            case "SkillFont":
                if (!_value.IsNull())
                    tempRef.skillFont = _value.GetString();
                break;
            case "SkillQuality":
                if (!_value.IsNull())
                    tempRef.skillQuality = _value.GetInt();
                break;
            case "SkillIsReady":
                if (!_value.IsNull())
                    tempRef.skillIsReady = _value.GetInt() == 1 ? true : false;
                break;
            case "Tag":
                if (!_value.IsNull())
                    tempRef.tag = _value.GetString();
                break;
            default:
                break;
        }
    }

    protected override void LoadSuccess()
    {
        // Sorts by skillQuality descending, since the comparer returns 1 when a is lower:
        // qualities 1, 3, 2 become 3, 2, 1. List.Sort is not stable, so rows of equal quality may
        // change places.
        refList.Sort((a, b) =>
        {
            if (a.skillQuality == b.skillQuality)
            {
                return 0;
            }
            if (a.skillQuality < b.skillQuality)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        });
    }
    /// <summary>
    /// 通过SkillId获取Ref数据
    /// </summary>
    /// <param name="_SkillId"></param>
    /// <returns></returns>
    public RefSkill GetRefSkillBySkillId(int _SkillId)
    {
        // Returns the first row with this skillId in the quality-sorted order, or null.
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].skillId != _SkillId)
                continue;

            return refList[i];
        }
        return null;
    }

    /// <summary>
    /// 通过筛选获取可用菜单列表
    /// </summary>
    /// <returns></returns>
    public List<RefSkill> GetSortList(MySkillType _skillType, SkillTag _skillTag)
    {
        // Keeps ready NORMAL skills whose tag text contains the enum name of _skillTag as a
        // substring, or all of them for SkillTag.All.
        List<RefSkill> _hanlderList = new List<RefSkill>();
        for (int i = 0; i < refList.Count; i++)
        {
            RefSkill _skill = refList[i];
            if (_skill == null)
                continue;

            if (_skill.skillType != MySkillType.NORMAL)
                continue;

            if (!_skill.skillIsReady)
                continue;

            // A ready skill with no Tag column has an empty tag, so it is listed under All only.
            if (_skillTag == SkillTag.All || _skill.tag.Contains(_skillTag.ToString()))
            {
                // SortNum is written onto the shared row in refList. The score persists there and
                // is replaced by the next GetSortList call.
                _skill.SortNum = GetSortNum(_skill);
                _hanlderList.Add(_skill);
            }
        }

        // Descending SortNum, highest score first, the reverse of the other overload.
        _hanlderList.Sort(delegate(RefSkill RefSkill1, RefSkill RefSkill2)
        {
            return RefSkill2.SortNum.CompareTo(RefSkill1.SortNum);
        });

        return _hanlderList;
    }

    /// <summary>
    /// 通过筛选获取可用菜单列表
    /// </summary>
    /// <returns></returns>
    public List<RefSkill> GetSortList(MySkillType _skillType, SkillActiveType _activeType)
    {
        List<RefSkill> _hanlderList = new List<RefSkill>();
        int i = 0;
        for (i = 0; i < refList.Count; i++)
        {
            RefSkill _skill = refList[i];
            if (_skill == null)
                continue;

            // SkillActiveType.NONE acts as a wildcard; any other value keeps only skills with
            // exactly that active type.
            if (_activeType != SkillActiveType.NONE && _activeType != _skill.skillActiveType)
                continue;

            if (_skill.skillType != MySkillType.NORMAL)
                continue;

            if (!_skill.skillIsReady)
                continue;

            _hanlderList.Add(_skill);
            _skill.SortNum = GetSortNum(_skill);
        }

        // Ascending SortNum, lowest score first.
        _hanlderList.Sort(delegate(RefSkill RefSkill1, RefSkill RefSkill2)
        {
            return RefSkill1.SortNum.CompareTo(RefSkill2.SortNum);
        });

        return _hanlderList;
    }

    /// <summary>
    /// Starts at 1 and adds bands of falling weight: 10,000,000 when SkillHadWorking is true, and
    /// 1,000,000 when MgrSkill has info. Without info, the item check decides. Example: a skill
    /// with info, free, not working, active type value 2 scores 1 + 1,000,000 - 100,000 + 200 =
    /// 900,201.
    /// </summary>
    public int GetSortNum(RefSkill refSkill)
    {
        int _sortNum = 1;
        if (BaseMgrSingleton<MgrHeroCombatConfig>.Instance.SkillHadWorking(refSkill.skillId))
            _sortNum += 10000000;

        if (BaseMgrSingleton<MgrSkill>.Instance.GetSkillInfo(refSkill.skillId) != null)
        {
            _sortNum += 1000000;

            // A free skill that MgrSkill knows drops 100,000, ranking below known non-free skills
            // but still far above unknown ones when neither is working.
            if (BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.isFreeSkill(refSkill.skillId))
            {
                _sortNum -= 100000;
            }
        }
        else
        {
            // The item is looked up by the skill's skillId, and its count is compared with
            // skillExchangeCost; a missing ItemInfo counts as not enough.
            ItemInfo _itemInfo = BaseMgrSingleton<MgrItem>.Instance.GetItemInfo(refSkill.skillId);

            //根据是否是本次可选来排
            if (BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.isFreeSkill(refSkill.skillId))
            {
                _sortNum += 10000;

                if (_itemInfo != null && _itemInfo.count >= refSkill.skillExchangeCost)
                {
                    // With enough items a free skill loses 1,000 while a non-free one gains 1,000.
                    // With cost 3 and count 5, free gives 1 + 10,000 - 1,000 = 9,001 and non-free
                    // gives 1 + 1,000 = 1,001, before the active type term.
                    _sortNum = _sortNum - 1000;
                }
            }
            else
            {
                if (_itemInfo != null && _itemInfo.count >= refSkill.skillExchangeCost)
                {
                    _sortNum = _sortNum + 1000;
                }
            }
        }

        // Adds 100 per step of the active type's integer value; at value 10 or more it reaches the
        // 1,000 step of the item check and the bands overlap.
        _sortNum = _sortNum + (int)refSkill.skillActiveType * 100;
        return _sortNum;
    }

    /// <summary>
    /// 获取随机技能
    /// </summary>
    public List<RefSkill> GetRandomSkill(MySkillType _skillType, int _selectNum)
    {
        // Candidates are ready skills of exactly _skillType that have a RefSkillInfoList row. For
        // NORMAL, that row's skillButtonType must also equal Click or Ballistic.
        List<RefSkill> _list = new List<RefSkill>();
        List<RefSkill> _No3List = new List<RefSkill>();

        //根据技能类型将技能加入到List
        for (int i = 0; i < refList.Count; i++)
        {
            RefSkill _refSkill = refList[i];
            if (_refSkill == null)
                continue;

            if (_refSkill.skillIsReady && _refSkill.skillType == _skillType)
            {
                //除钉耙技能外，其他的三攻需要2次按钮弹出
                RefSkillInfo _refSkillInfo =
                    BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(_refSkill.skillId);
                // A skill with no info row is never a candidate, whatever its type.
                if (_refSkillInfo != null)
                {
                    if (_skillType == MySkillType.NORMAL)
                    {
                        if (_refSkillInfo.skillButtonType == (int)PlayerButtonEventReg.SkillBtnType.Click ||
                            _refSkillInfo.skillButtonType == (int)PlayerButtonEventReg.SkillBtnType.Ballistic)
                        {
                            _list.Add(_refSkill);
                        }
                    }
                    else
                    {
                        _list.Add(_refSkill);
                    }
                }
            }
        }

        // Draws _selectNum distinct candidates, removing each pick from _list. _selectNum must not
        // exceed the candidate count: Next on an empty list returns 0, and indexing it throws
        // ArgumentOutOfRangeException.
        for (int i = 0; i < _selectNum; i++)
        {
            // The seed is the time of day as HHmmssfff read as a number; the largest, 235959999,
            // fits in an int.
            Random rd = new Random(int.Parse(DateTime.Now.ToString("HHmmssfff"))); //毫秒种子不会重复
            RefSkill _skill = _list[rd.Next(_list.Count)];
            _No3List.Add(_skill);
            _list.Remove(_skill);
        }
        return _No3List;
    }

    /// <summary>
    /// Candidates are ready skills with a RefSkillInfoList row. PASSIVE skills qualify directly;
    /// others only when targetPC already lists the skillId. Either way the skillId must appear
    /// fewer than 3 times in _passiveSkillIdList: with [7, 7] skill 7 still qualifies, with [7, 7,
    /// 7] it is left out.
    /// </summary>
    public List<RefSkill> GetRandomSkill(MySkillType _skillType, int _selectNum, List<int> _passiveSkillIdList, PlayerCtrl targetPC)
    {
        List<RefSkill> _list = new List<RefSkill>();
        List<RefSkill> _No3List = new List<RefSkill>();
        //根据技能类型将技能加入到List
        for (int i = 0; i < refList.Count; i++)
        {
            RefSkill _refSkill = refList[i];
            if (_refSkill == null)
                continue;

            if (_refSkill.skillIsReady)
            {
                //除钉耙技能外，其他的三攻需要2次按钮弹出
                RefSkillInfo _refSkillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(_refSkill.skillId);

                if (_refSkillInfo != null)
                {
                    if (_refSkill.skillType == MySkillType.PASSIVE)
                    {
                        //添加三攻控制
                        int No3Num = 0;
                        foreach (var childSkill in _passiveSkillIdList)
                        {
                            if (_refSkillInfo.skillId == childSkill)
                            {
                                No3Num++;
                            }
                        }
                        if (No3Num < 3)
                        {
                            _list.Add(_refSkill);
                        }
                    }
                    else if (CheckSkillInPlayer(targetPC, _refSkillInfo.skillId))
                    {
                        //添加三攻控制
                        int No3Num = 0;
                        foreach (var childSkill in _passiveSkillIdList)
                        {
                            if (_refSkillInfo.skillId == childSkill)
                            {
                                No3Num++;
                            }
                        }
                        if (No3Num < 3)
                        {
                            _list.Add(_refSkill);
                        }
                    }
                }
            }
        }

        // Same draw without repeats as the other overload, with the same limit that _selectNum not
        // exceed the candidates.
        for (int i = 0; i < _selectNum; i++)
        {
            Random rd = new Random(int.Parse(DateTime.Now.ToString("HHmmssfff"))); //毫秒种子不会重复
            RefSkill _skill = _list[rd.Next(_list.Count)];
            _No3List.Add(_skill);
            _list.Remove(_skill);
        }
        return _No3List;

    }

    /// <summary>
    /// 检查角色是否有这个技能
    /// </summary>
    /// <param name="pc"></param>
    /// <returns></returns>
    private bool CheckSkillInPlayer(PlayerCtrl pc, int targetID)
    {
        // Linear search of pc.ppData.SkillIDList, returning true on the first equal id.
        List<int> skillIDList = pc.ppData.SkillIDList;
        foreach (var childID in skillIDList)
        {
            if (targetID == childID)
            {
                return true;
            }
        }
        return false;
    }
}

[Serializable]
public class RefSkill
{
    /// <summary>
    /// Set from the AddKey argument; AddValue has no Id case, so no column overwrites it.
    /// </summary>
    public int id;
    //编号ID
    public int skillId;
    //编号ID
    public string skillName;
    //技能名字
    public MySkillType skillType;
    //技能类型
    public string skillIcon;
    //换装模型(技能图标)
    public string skillModel;
    //技能模型
    public string skillDescribe;
    //技能描述
    public SkillActiveType skillActiveType;
    //技能类型
    public int costItemId;
    //道具编号
    public int skillExchangeCost;
    //兑换次数
    public int skillLvl;
    //技能等级
    public string skillFont;
    //技能类型字体
    public int skillQuality;
    //技能品质
    public bool skillIsReady;
    //技能是否上架
    public string tag = string.Empty;
    // 技能标签 (a row with no Tag column keeps it empty)

    public int SortNum;
    // 排序
}

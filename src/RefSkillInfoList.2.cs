/*
 * Skill reference table keyed by each entry's skillId rather than by the row Id. Add parses a JSON
 * string into a RefSkillInfo and stores it under that skillId. AddKey and AddValue are empty, so
 * entries arrive only through Add, and lookups go through GetRefSkillInfoBySkillId.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 这个表并未利用Id作为alkey;
/// </summary>
public class RefSkillInfoList : BaseRefDataSingleton<RefSkillInfoList>
{
    private Dictionary<int, RefSkillInfo> dt = new Dictionary<int,RefSkillInfo>();
    protected override string AssetPath
    {
        get { return "RefSkillInfoList"; }
    }

    


    protected override void Add(string data)
    {
        RefSkillInfo item = new RefSkillInfo(JsonUtility.ToObjectFromJS(data));
        // Dictionary.Add throws on a duplicate key, so two entries with the same skillId stop the
        // load at the second one.
        dt.Add(item.skillId, item);
    }

    protected override void AddKey(int _id)
    {
       
    }

    protected override void AddValue(string _name, JsonValue _value)
    {
       
    }

    
    /// <summary>
    /// 根据skill的Id取得SkillInfo,skillid，在配表时和技能解锁有关联
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public RefSkillInfo GetRefSkillInfoBySkillId(int _id)
    {
        RefSkillInfo item;

        // A missing id logs a message and returns null; AISkillComponent's loop skips null
        // results.
        if (dt.TryGetValue(_id, out item))
        {
            return item;
        }
        Debug.Log("key:" + _id + "is not exist!!!");
        return null;
    }
}

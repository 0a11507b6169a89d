/*
 * Holds one skill record and keeps refSkill resolved from skillId in each constructor and in
 * ReSetInfo.
 */
using IO.Operations;
using UnityEngine;

public class SkillInfo
{
    /// <summary>
    /// 同经服返回的Id值
    /// </summary>
    public int id;
    public int skillId;
    public int userId;
    public int created;
    public RefSkill refSkill;
    public int SortNum;
    /// <summary>
    /// 技能信息
    /// </summary>
    /// <param name="_id"></param>
    /// <param name="_skillId"></param>
    /// <param name="_userId"></param>
    /// <param name="_created"></param>
    public SkillInfo(int _id, int _skillId, int _userId, int _created = 0)
      {
        this.id = _id;
        this.skillId = _skillId;
        this.userId = _userId;
        this.created = _created;
        this.refSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(_skillId);
    }
    /// <summary>
    /// Sets only skillId and refSkill; the other fields stay 0.
    /// </summary>
    public SkillInfo(int _skillId)
    {
        this.skillId = _skillId;
        refSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(_skillId);
    }

    /// <summary>
    /// Overwrites id, userId, skillId and created from JSON and resolves refSkill again; SortNum is
    /// left unchanged.
    /// </summary>
    public void ReSetInfo(JsonValue _json)
    {
        int id = _json.Get("Id").GetInt();
        int userId= _json.Get("UserId").GetInt();
        int skillId= _json.Get("SkillId").GetInt();
        int created= _json.Get("Created").GetInt();
        this.id = id;
        this.skillId = skillId;
        this.userId = userId;
        this.created = created;
        this.refSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(skillId);
    }
}

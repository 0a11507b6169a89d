/*
 * Caches the skills the logged-in player owns and syncs them with the server through the MySkills
 * operation. Init creates the list and requests it. GetSkillListResult and AddSkillResult merge
 * replies into the list by skill id, and AddSkillBySkillId adds a skill locally without a request.
 * GetSortList builds the display order with equipped skills first. Both reply handlers broadcast
 * UIRefreshSkillInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using IO.Operations;
public class MgrSkill : BaseMgrSingleton<MgrSkill>
{
    public List<SkillInfo> list;


    public void Init()
    {
        list = new List<SkillInfo>();
        ReqSkillList();
    }
    public void InitLogout()
    {
        // Replaces the list with a new instance instead of clearing it, so a caller still holding
        // the old list keeps the old entries.
        list = new List<SkillInfo>();
    }

    public void ReqSkillList()
    {
        JsonValue jsonValue = new JsonValue();
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MySkills, MySubOperationCode.GetList, jsonValue);
    }

    public void ReqSkillAddItem(int _skillId)
    {
        JsonValue jsonValue = new JsonValue();
        jsonValue.Add("SkillId", _skillId);
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MySkills, MySubOperationCode.AddItem, jsonValue);
    }

    public SkillInfo GetSkillInfo(int _skillId)
    {
        // Linear scan by skillId that returns null when the skill is not in the list.
        for (int i = 0; i < list.Count; i++)
        {
            if (_skillId == list[i].skillId)
            {
                return list[i];
            }
        }

        return null;
    }

    public List<SkillInfo> GetSortList()
    {
        // Sorts the shared list in place, so the cached order changes for every caller.
        list.Sort(SortSkillList);

        List <SkillInfo> _list = new List<SkillInfo>();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].skillId == BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curSkill1.skillId
                || list[i].skillId == BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curSkill2.skillId
                || list[i].skillId == BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curSkill3.skillId
                 )
            {

                // Each equipped skill is inserted at index 0, so equipped skills come first in
                // reverse sorted order. For sorted [A, B, C, D] with A and C equipped, the steps
                // give [A], [A, B], [C, A, B], then [C, A, B, D]. All three curSkill fields must
                // be non-null.
                _list.Insert(0,list[i]);
            }
            else
            {
                _list.Add(list[i]);
            }
        }

        return _list;
    }

    /// <summary>
    /// Orders by quality, lowest first, then by id; equal items compare as 0.
    /// </summary>
    public int SortSkillList(SkillInfo info1, SkillInfo Info2)
    {
        // Reads refSkill on both items, so an entry kept with a null refSkill makes the sort
        // throw.
        if (info1.refSkill.skillQuality == Info2.refSkill.skillQuality)
        {
            if(info1.refSkill.id > Info2.refSkill.id)
            {
                return 1;
            }
            else if (info1.refSkill.id < Info2.refSkill.id)
            {
                return -1;
            }
            else
            {
                return 0;
            }
            
        }
        else if (info1.refSkill.skillQuality > Info2.refSkill.skillQuality)
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }

    #region GetList

    public void GetSkillListResult(JsonValue jsonData)
    {
        // Merges rather than replaces. Known ids are refreshed through ReSetInfo, and new ones are
        // built and appended. Skills missing from the reply stay cached.
        for (int i = 0; i < jsonData.GetLength(); i++)
        {
            SkillInfo skillInfo;
            JsonValue jsonValue = jsonData.Get(i);
            if (!jsonValue.IsNull())
            {
                int skillId = jsonValue.Get("SkillId").GetInt();
                skillInfo = GetSkillInfo(skillId);
                if (skillInfo == null)
                {
                    skillInfo = CommomJsonToObj.GetSkillInfo(jsonValue);
                    // A missing reference entry is only logged with the skill id, and the skill is
                    // still added.
                    if(skillInfo.refSkill == null)
                    {
                        Debug.LogError(skillInfo.skillId);
                    }
                    list.Add(skillInfo);
                }
                else
                {
                    skillInfo.ReSetInfo(jsonValue);
                }
            }

        }

        MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshSkillInfo);

    }

    #endregion


    #region AddItem

    public void AddSkillResult(JsonValue jsonData)
    {
        SkillInfo skillInfo;
        JsonValue jsonValue = jsonData.Get(0);

        // Only ErrorCode 1 is treated as success. Otherwise the code is logged and nothing
        // changes.
        if (jsonValue.Get("ErrorCode").GetInt() == 1)
        {
            if (!jsonValue.IsNull())
            {
                int skillId = jsonValue.Get("SkillId").GetInt();
                skillInfo = GetSkillInfo(skillId);
                if (skillInfo == null)
                {
                    skillInfo = CommomJsonToObj.GetSkillInfo(jsonValue);
                    if (skillInfo.refSkill == null)
                    {
                        Debug.LogError(skillInfo.skillId);
                    }
                    list.Add(skillInfo);
                }
                else
                {
                    skillInfo.ReSetInfo(jsonValue);
                }
            }

            RefSkill refSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(jsonValue.Get("SkillId").GetInt());

            // When the reference skill exists, the reward window opens with a single Skill reward
            // whose convert value is 0.
            if(refSkill != null)
            {
                List<RewardInfo> rewardList = new List<RewardInfo>();
                RewardInfo rewardInfo = new RewardInfo();
                rewardInfo.itemType = (byte)RewardItemType.Skill;
                rewardInfo.itemId = refSkill.skillId;
                rewardInfo.itemConvertValue = 0;

                rewardList.Add(rewardInfo);
                BaseWndSingleton<WndReward, WndRewardMono>.Instance.SetRewardAndOpen(rewardList, true);
            }

            
            MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshSkillInfo);
        }
        else
        {
            Debug.LogError("AddSkill ||| errorCode :" + jsonValue.Get("ErrorCode").GetString());
        }
    }
    

    public void AddSkillBySkillId(int _skillId)
    {
        // Local-only add with no request or broadcast, and an id already in the list is left
        // untouched. The skill id fills both of the first two constructor arguments, followed by
        // the current user id and MgrLogin's serverTime.
        SkillInfo skillInfo = GetSkillInfo(_skillId);
        if (skillInfo == null)
        {
            skillInfo = new SkillInfo(_skillId, _skillId , BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id , BaseMgrSingleton<MgrLogin>.Instance.serverTime);
            if (skillInfo.refSkill == null)
            {
                Debug.LogError(skillInfo.skillId);
            }
            list.Add(skillInfo);
        }    

    }
    #endregion


}

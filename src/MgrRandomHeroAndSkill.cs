/*
 * Holds the server's current lists of free heroes and skills and merges them with a given list
 * into sorted views. Init creates both lists and requests them, and each reply replaces the
 * matching list. GetHeroList and GetSkillList join the free list with the given list and skip
 * given entries that are also free. They write a SortNum onto each shared object and sort
 * ascending on it, so the highest score comes first.
 */
using System.Collections.Generic;
using UnityEngine;
using IO.Operations;

/// <summary>
/// 随机英雄和技能
/// </summary>
public class MgrRandomHeroAndSkill : BaseMgrSingleton<MgrRandomHeroAndSkill>
{
    public List<HeroInfo> RandomHeroList;
    public List<SkillInfo> RandomSkillList;

    public void Init()
    {
        RandomHeroList = new List<HeroInfo>();
        RandomSkillList = new List<SkillInfo>();
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyRandomHero, MySubOperationCode.GetList, new JsonValue());
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyRandomSkill, MySubOperationCode.GetList, new JsonValue());
    }

    public void InitLogout()
    {
        RandomHeroList.Clear();
        RandomSkillList.Clear();
    }

    /// <summary>
    /// Each reply replaces the whole list, and only HeroId is read from each entry.
    /// </summary>
    public void GetRandomHeroList(JsonValue jsonData)
    {
        RandomHeroList.Clear();
        for (int i = 0; i < jsonData.GetLength(); i++)
        {
            JsonValue jsv = jsonData.Get(i);
            int heroid = jsv.Get("HeroId").GetInt();
            RandomHeroList.Add(new HeroInfo(heroid));
        }
    }
    public void GetRandomSkillList(JsonValue jsonData)
    {
        RandomSkillList.Clear();
        for (int i = 0; i < jsonData.GetLength(); i++)
        {
            JsonValue jsv = jsonData.Get(i);
            int Skillid = jsv.Get("SkillId").GetInt();
            RandomSkillList.Add(new SkillInfo(Skillid));
        }
    }

    /// <summary>
    /// Linear searches by id; GetHeroInfo returns null when the hero is not in the free list.
    /// </summary>
    public bool isFreeHero(int heroId)
    {
        for (int i = 0; i < RandomHeroList.Count; i++)
        {
            if (heroId == RandomHeroList[i].heroId)
            {
                return true;
            }
        }
        return false;
    }

    public HeroInfo GetHeroInfo(int heroId)
    {
        for (int i = 0; i < RandomHeroList.Count; i++)
        {
            if (heroId == RandomHeroList[i].heroId)
            {
                return RandomHeroList[i];
            }
        }
        return null;
    }
    public bool isFreeSkill(int skillId)
    {
        for (int i = 0; i < RandomSkillList.Count; i++)
        {
            if (skillId == RandomSkillList[i].skillId)
            {
                return true;
            }
        }
        return false;
    }
    public SkillInfo GetSkillInfo(int skillId)
    {
        for (int i = 0; i < RandomSkillList.Count; i++)
        {
            if (skillId == RandomSkillList[i].skillId)
            {
                return RandomSkillList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 从武器库获取英雄列表排好序的
    /// </summary>
    public List<HeroInfo> GetHeroList(List<HeroInfo> heroList)
    {
        List<HeroInfo> sortHeroList = new List<HeroInfo>();

        for (int i = 0; i < RandomHeroList.Count; i++)
        {
            HeroInfo item = RandomHeroList[i];
            if (item == null)
                continue;
            // A hero with no reference data passes; only a hero found with a type other than
            // NORMAL is skipped.
            RefHero refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(item.heroId);
            if (refHero != null)
            {
                if (refHero.heroType != HeroType.NORMAL)
                {
                    continue;
                }
            }
            // SortNum is written onto the shared HeroInfo, so the object held in RandomHeroList
            // changes too.
            item.SortNum = GetSortNum(item);
            sortHeroList.Add(item);
        }

        for (int i = 0; i < heroList.Count; i++)
        {
            HeroInfo item = heroList[i];


            RefHero refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(item.heroId);
            if (refHero != null)
            {
                if (refHero.heroType != HeroType.NORMAL)
                {
                    continue;
                }
            }

            // Heroes that are also free are skipped here, since their free copy was added above.
            if (!isFreeHero(item.heroId))
            {
                item.SortNum = GetSortNum(item);
                sortHeroList.Add(item);
            }
        }
        // List.Sort is not stable, so heroes with equal SortNum can come out in any order.
        sortHeroList.Sort((hero1, hero2) => {
            return hero1.SortNum.CompareTo(hero2.SortNum);
        });
        return sortHeroList;
    }

    //出战英雄和自由英雄排序用
    private int GetSortNum(HeroInfo refHero)
    {
        // Free heroes score -1 and the rest -1001, so in the ascending sort the given non-free
        // heroes come before the free ones.
        int sortNum = 1;
        if (!isFreeHero(refHero.heroId))
        {
            sortNum += 1000;
        }
        return -sortNum;
    }

    /// <summary>
    /// 从武器库获取技能列表排好序的
    /// </summary>
    public List<SkillInfo> GetSkillList(List<SkillInfo> skillList)
    {
        List<SkillInfo> sortSkillList = new List<SkillInfo>();

        // Only free skills whose refSkill is ready are added; a free skill that is not ready is
        // also skipped by the second loop, so it is left out entirely.
        for (int i = 0; i < RandomSkillList.Count; i++)
        {
            if (RandomSkillList[i].refSkill.skillIsReady)
            {
                sortSkillList.Add(RandomSkillList[i]);
                RandomSkillList[i].SortNum = GetSkillSortNum(RandomSkillList[i]);
            }
        }

        // Skills from the given list get no ready check.
        for (int i = 0; i < skillList.Count; i++)
        {
            if (!isFreeSkill(skillList[i].skillId))
            {
                sortSkillList.Add(skillList[i]);
                skillList[i].SortNum = GetSkillSortNum(skillList[i]);
            }
        }
        sortSkillList.Sort((Skill1, Skill2) => {
            return Skill1.SortNum.CompareTo(Skill2.SortNum);
        });
        return sortSkillList;
    }

    //出战技能和自由技能排序用
    private int GetSkillSortNum(SkillInfo refSkill)
    {
        // Scores add 10000 if the combat config has the skill working, 1000 if MgrSkill holds it
        // and 100 if it is not free. An owned, working, non-free skill gives -11101 and sorts
        // first; a free, unowned one that is not working gives -1 and sorts last.
        int sortNum = 1;
        if (BaseMgrSingleton<MgrHeroCombatConfig>.Instance.SkillHadWorking(refSkill.skillId))
        {
            sortNum += 10000;
        }
        if (BaseMgrSingleton<MgrSkill>.Instance.GetSkillInfo(refSkill.skillId) != null)
        {
            sortNum += 1000;
        }
        if (!isFreeSkill(refSkill.skillId))
        {
            sortNum += 100;
        }
        return -sortNum;
    }
}

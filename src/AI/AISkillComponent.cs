/*
 * Builds an AI player's skill list from configured ids plus one extra skill taken from the
 * player's data, and answers cooldown queries for those skills. Init runs at most once per
 * instance. It looks up each id in the skill table, wraps each result in a SkillBase, and
 * registers skill events on the controller. Conditions and actions then call InSkillCD to check
 * readiness and UseSkill to start a cooldown.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AI
{
    public class AISkillComponent : SkillComponent
    {
        /// <summary>
        /// Ids assigned from outside; Init builds its list from these, not from the skillIds
        /// argument.
        /// </summary>
        public List<int> Skills = new List<int>();
        private bool _isInit = false;
        public override void Init(PlayerCtrl ctrl, int[] skillIds)
        {
            // Repeat calls return early, so the skill array and the controller events are set up
            // only once.
            if (_isInit)
            {
                return;
            }
            _isInit = true;
            base.Init(ctrl, skillIds);
            int count = Skills.Count;
            List<SkillBase> items = new List<SkillBase>();
            for (int i = 0; i < count; i++)
            {
                RefSkillInfo refSkillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(Skills[i]);
                // Ids that are missing from the table are skipped rather than stored as empty
                // entries.
                if (refSkillInfo != null)
                {
                    SkillBase item = new SkillBase();
                    item.Init(refSkillInfo);
                    items.Add(item);
                }
            }

            // Element 3 of the player's skill id list is appended after the configured skills and
            // gets its own event registration below.
            RefSkillInfo refSkill = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(_ctrl.ppData.SkillIDList[3]);
            SkillBase SummonItem = new SkillBase();
            SummonItem.Init(refSkill);
            items.Add(SummonItem);

            _skills = items.ToArray();
            _ctrl.InitSkillEvent(Skills);
            _ctrl.InitBaseEventWithID(_ctrl.ppData.SkillIDList[3]);
        }

        public override void Clear()
        {
        }

        public override void OnUpdate()
        {
            int count = _skills.Length;
            for (int i = 0; i < count; i++)
            {
                _skills[i].OnUpdate();
            }
        }

        /// <summary>
        /// The loop does not stop at the first match, so when two entries share an id the last one
        /// wins. Null entries are skipped, and the result is null when nothing matches.
        /// </summary>
        public SkillBase GetSkillItemBySkillId(int id)
        {
            SkillBase skillItem = null;
            int count = _skills.Length;
            for (int i = 0; i < count; i++)
            {
                if (_skills[i] != null)
                {
                    if (_skills[i].Dt.skillId == id)
                    {
                        skillItem = _skills[i];
                    }
                }
            }
            return skillItem;
        }

        public void UseSkill(int skillId)
        {
            SkillBase skillItem = GetSkillItemBySkillId(skillId);
            if (skillItem != null)
            {
                skillItem.GoToCD();
            }
        }

        /// <summary>
        /// An id the component does not know counts as being in cooldown, so callers treat that
        /// skill as unusable.
        /// </summary>
        public bool InSkillCD(int skillId)
        {
            SkillBase skillItem = GetSkillItemBySkillId(skillId);
            if (skillItem != null)
            {
                return skillItem.IsInCD();
            }
            return true;
        }
    }
}

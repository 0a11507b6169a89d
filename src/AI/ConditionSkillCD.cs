/*
 * A condition that passes when a given skill of the player is off cooldown, found by asking the
 * player's skill component.
 */
using UnityEngine;

namespace AI
{
    public class ConditionSkillCD:ConditionBase
    {
        private int _skillID;
        private bool _CDing;

        public ConditionSkillCD(string param)
            : base(param)
        {
            string[] strs = CommonFunction.ParseString(param);
            if (strs != null && strs.Length > 0 && !strs[0].Equals("null"))
            {
                // The first token is the skill id; the second is read as a flag where 0 means
                // false.
                _skillID = int.Parse(strs[0]);
                _CDing = int.Parse(strs[1]) == 0 ? false : true;
            }
        }

        public override bool CheckCondition(PlayerCtrl ctrl)
        {
            // Passes only when the skill is ready. An id unknown to the skill component reports
            // being in cooldown, so the condition fails.
            if(!ctrl.SkillComponent.InSkillCD(_skillID))
            {
                return true;
            }
            return false;
        }
    }
}

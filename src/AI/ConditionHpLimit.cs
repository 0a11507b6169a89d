/*
 * A condition on the player's health as a fraction of maximum health, compared against a
 * percentage read from the parameter.
 */
using UnityEngine;

namespace AI
{
    public class ConditionHpLimit:ConditionBase
    {
        private bool _isGreater;
        private float _hpPercent;

        public ConditionHpLimit(string param)
            : base(param)
        {
            string[] strs = CommonFunction.ParseString(param);
            if (strs != null && strs.Length > 0 && !strs[0].Equals("null"))
            {
                // The parameter is a percentage, so 30 becomes 0.3.
                _hpPercent = float.Parse(strs[0])*0.01f;
            }
        }

        public override bool CheckCondition(PlayerCtrl ctrl)
        {
            // Example: Health 25 with maxHealth 100 gives 0.25, which is at most 0.3, so the
            // at-or-below branch passes.
            if(_isGreater && ((ctrl.Health*1f / ctrl.maxHealth*1f) >= _hpPercent))
            {
                return true;
            }else if(!_isGreater && ((ctrl.Health*1f / ctrl.maxHealth*1f) <= _hpPercent))
            {
                return true;
            }
            return false;
        }
    }
}

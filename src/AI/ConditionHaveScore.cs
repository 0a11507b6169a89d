/*
 * A condition that passes when any position in the game manager's public bean dictionary lies
 * within a configured planar range of the player.
 */
using UnityEngine;

namespace AI
{
    public class ConditionHaveScore:ConditionBase
    {
        private float _range;
        public ConditionHaveScore(string param)
            : base(param)
        {
            string[] strs = CommonFunction.ParseString(param);
            if (strs != null && strs.Length > 0 && !strs[0].Equals("null"))
            {
                // Stored unsquared; CheckCondition squares it on each call.
                _range = float.Parse(strs[0]);
            }
        }

        public override bool CheckCondition(PlayerCtrl ctrl)
        {
            float ran = _range * _range;
            foreach (var item in MyGameManager.Instance.AllBeansPosDic_public.Values)
            {
                float dis = Vector2.SqrMagnitude( item - new Vector2(ctrl.transform.position.x, ctrl.transform.position.z));
                // Returns on the first position strictly inside the range. Example: range 3
                // squares to 9, and a point offset by 2 on x and 2 on z gives 8, so the condition
                // passes.
                if (ran > dis)
                {
                    ran = dis;
                    return true;
                }
            }
            return false;
        }
    }
}

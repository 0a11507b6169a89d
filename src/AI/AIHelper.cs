/*
 * Turns configured AI data into concrete objects: action type numbers become action instances and
 * condition types become condition instances, so callers only handle the AIActionBase and
 * ConditionBase bases. Both factories are static and keep no state, and each call builds a fresh
 * object from the parameters it is given.
 */
using UnityEngine;

namespace AI
{
    public class AIHelper:MonoBehaviour
    {
        /// <summary>
        /// The integer ActionType is cast to the enum. Any value outside the five handled cases,
        /// including unknown numbers, yields an AIActionNone, so this method never returns null.
        /// Every branch passes the first action parameter and the interrupt settings through
        /// unchanged.
        /// </summary>
        public static AIActionBase GetAIAction(PlayerCtrl ctrl, AIData dt)
        {
            AIActionBase aiAction = null;
            switch ((ActionType)dt.ActionType)
            {
                case ActionType.UseSkill:
                    aiAction = new AIActionUseSkill(ctrl, dt.ActionParam1, dt.InterruptType, dt.InterruptParam);
                    break;
                case ActionType.GetScore:
                    aiAction = new AIActionGetScore(ctrl, dt.ActionParam1, dt.InterruptType, dt.InterruptParam);
                    break;
                case ActionType.GoToLand:
                    aiAction = new AIActionGoLand(ctrl, dt.ActionParam1, dt.InterruptType, dt.InterruptParam);
                    break;
                case ActionType.Saunter:
                    aiAction = new AIActionSaunter(ctrl, dt.ActionParam1, dt.InterruptType, dt.InterruptParam);
                    break;
                case ActionType.Expression:
                    aiAction = new AIActionExpression(ctrl,dt.ActionParam1,dt.InterruptType,dt.InterruptParam);
                    break;
                default:
                    aiAction = new AIActionNone(ctrl, dt.ActionParam1,dt.InterruptType,dt.InterruptParam);
                    break;
            }
            return aiAction;
        }

        /// <summary>
        /// Unlike GetAIAction there is no default branch, so a condition type not listed here
        /// returns null and the caller has to check for it. The raw parameter string goes to the
        /// condition's constructor, which parses it.
        /// </summary>
        public static ConditionBase GetCondition(Condition conditionType, string param)
        {
            ConditionBase condition = null;
            switch (conditionType)
            {
                case Condition.BelowHp:
                    condition = new ConditionHpLimit(param);
                    break;
                case Condition.SkillCD:
                    condition = new ConditionSkillCD(param);
                    break;
                case Condition.FoundEnemy:
                    condition = new ConditionEnemy(param);
                    break;
                case Condition.CanGoToPlan:
                    condition = new ConditionCanGoLand(param);
                    break;
                case Condition.BeAttack:
                    condition = new ConditionBeAttack(param);
                    break;
                case Condition.HaveScore:
                    condition = new ConditionHaveScore(param);
                    break;
            }
            return condition;
        }
    }
}

/*
 * Met only while the character's FightState is BeAttack; the param is ignored.
 */
namespace AI
{
    public class ConditionBeAttack : ConditionBase
    {
        public ConditionBeAttack(string param) : base(param) { }

        public override bool CheckCondition(PlayerCtrl ctrl)
        {
            if (ctrl.FightState == AIFightState.BeAttack)
            {
                return true;
            }
            return false;
        }
    }
}

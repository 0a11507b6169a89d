/*
 * Runs one AI entry: Init builds the two conditions and the action from an AIData row through
 * AIHelper, and marks the entry Finished when no action comes back. AIComponent calls
 * CheckCondition and CanInterruptOtherAI while choosing, StartAI when the entry is picked, Action
 * each tick, and Reset when the entry ends or is replaced.
 */
using UnityEngine;

namespace AI
{
    public class AIBase : AI
    {
        public AIBase() { }

        public override void Init(AIComponent component, AIData dt)
        {
            _aiComponent = component;
            _data = dt;
            _con1 = AIHelper.GetCondition((Condition)dt.Conditional1, dt.Con1Param);
            _con2 = AIHelper.GetCondition((Condition)dt.Conditional2, dt.Con2Param);
            _action = AIHelper.GetAIAction(component.Ctrl, dt);
            if (_action == null)
            {
                // With no action the entry is Finished at once, and Action skips it.
                Destroy();
            }
        }

        public override void Action()
        {
            if (_action != null)
            {
                _action.Action();

                // An action that reports Finished ends this entry; otherwise it stays running
                // until AIComponent replaces it.
                if (_action.State == AiLogicState.Finished)
                {
                    Destroy();
                }
            }
        }

        /// <summary>
        /// 可打断别的AI(还需检查自身是否能被打断)
        /// </summary>
        public bool CanInterruptOtherAI(AIBase ai)
        {
            // -1 lets this entry interrupt any running entry; otherwise only one with the same
            // ActionType, e.g. 0 interrupts only entries whose ActionType is 0.
            if (_data.InterruptActionType == -1 || _data.InterruptActionType == ai.Data.ActionType)
            {
                return true;
            }
            return false;
        }

        public override bool CheckCondition()
        {
            // A null condition counts as met, so an entry with no conditions always passes.
            bool b = true;
            if (_con1 != null)
            {
                b = _con1.CheckCondition(_aiComponent.Ctrl);
            }
            if (_con2 != null)
            {
                b = b && _con2.CheckCondition(_aiComponent.Ctrl);
            }
            return b;
        }

        public override void StartAI()
        {
            _state = AiLogicState.Running;
        }

        public override void Pause()
        {
            _state = AiLogicState.Pause;
        }

        public override void Reset()
        {
            _state = AiLogicState.Hold;
            // Puts the entry back to Hold and finishes its action, so the entry can be picked
            // again later.
            _action.Finish();
        }

        public override void Destroy()
        {
            _state = AiLogicState.Finished;
        }
    }
}

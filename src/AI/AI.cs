/*
 * Holds one AI behaviour entry: the row data, the owning component, the run state, up to two
 * conditions and one action. Data, state and action are exposed read-only. Concrete subclasses
 * fill these fields in Init and drive them through the lifecycle methods.
 */
using UnityEngine;

namespace AI
{
    /// <summary>
    /// AI行为集合
    /// </summary>
    public abstract class AI : AIInterface
    {
        protected AIData _data;
        protected AIComponent _aiComponent;
        protected AiLogicState _state;
        /// <summary>
        /// Either condition may stay null, and AIBase.CheckCondition then treats it as met.
        /// </summary>
        protected ConditionBase _con1;
        protected ConditionBase _con2;
        protected AIActionBase _action;

        public abstract void Init(AIComponent component, AIData dt);
        public abstract void Action();
        public abstract bool CheckCondition();
        public abstract void Destroy();
        public abstract void Pause();
        public abstract void StartAI();
        public abstract void Reset();

        public AIData Data
        {
            get
            {
                return _data;
            }
        }

        public AiLogicState State
        {
            get
            {
                return _state;
            }
        }

        public AIActionBase ActionPart
        {
            get
            {
                return _action;
            }
        }
    }
}

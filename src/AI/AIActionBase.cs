/*
 * Base for the actions that an AI entry runs each tick. The constructor keeps the controller and
 * the interrupt settings. Subclasses implement Action and Finish and set _state themselves.
 */
using UnityEngine;

namespace AI
{
    /// <summary>
    /// 行为基类
    /// </summary>
    public abstract class AIActionBase
    {
        protected PlayerCtrl _ctrl;
        protected AiLogicState _state;
        /// <summary>
        /// Compared with InterruptType values; only InterruptType.Any makes the default
        /// CanInterrupt return true.
        /// </summary>
        protected int _interruptType;
        protected string _interruptParam;

        /// <summary>
        /// param is not kept here; subclasses that need it parse it in their own constructors.
        /// </summary>
        public AIActionBase(PlayerCtrl ctrl, string param, int interrupt, string interruptParam)
        {
            _ctrl = ctrl;
            _interruptType = interrupt;
            _interruptParam = interruptParam;
        }

        public abstract void Action();
        public abstract void Finish();

        public AiLogicState State
        {
            get
            {
                return _state;
            }
        }

        /// <summary>
        /// 可打断？ 等子类重写
        /// </summary>
        /// <returns></returns>
        public virtual bool CanInterrupt()
        {
            return _interruptType == (int)InterruptType.Any;
        }
    }
}

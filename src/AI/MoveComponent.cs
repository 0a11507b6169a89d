/*
 * Abstract base for movement components. Init stores the controller that subclasses steer, so it
 * must run before Move or OnUpdate; subclasses supply movement, clearing and per-frame updates.
 */
using UnityEngine;

namespace AI
{
    public abstract class MoveComponent : IComponent, IMove
    {

        protected PlayerCtrl _ctrl;
        public virtual void Init(PlayerCtrl ctrl)
        {
            _ctrl = ctrl;
        }
        public abstract void Move(UnityEngine.Vector3 NextPoint, float stopDis, Callback MoveFinish);
        public abstract void Clear();
        public abstract void OnUpdate();
    }
}

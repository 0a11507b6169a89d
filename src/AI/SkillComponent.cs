/*
 * Tracks per-skill cooldown timing and defines the abstract component that owns an array of
 * skills. GoToCD stores the game time at which the skill becomes usable again, and IsInCD compares
 * the current Time.time against that value.
 */
using UnityEngine;

namespace AI
{
    public class SkillBase
    {
        protected SkillState _state;
        /// <summary>
        /// Time.time at which the cooldown ends; the default of 0 means the skill is ready from the
        /// start.
        /// </summary>
        protected float _nextSkillTime;
        protected RefSkillInfo _dt;
        public RefSkillInfo Dt { get { return _dt; } }

        public void Init(RefSkillInfo dt)
        {
            _dt = dt;
        }

        public void GoToCD()
        {
            // Example: a skill used at Time.time 10 with a cooldown of 3 stores 13, and IsInCD
            // stays true until Time.time reaches 13.
            _nextSkillTime = Time.time + Dt.skillCDTimes;
        }

        public bool IsInCD()
        {
            if (Time.time >= _nextSkillTime)
            {
                return false;
            }
            return true;
        }

        public void OnUpdate()
        {
            switch (_state)
            {
                case SkillState.None:
                    break;
                case SkillState.Ready:
                    break;
                case SkillState.Execute:
                    break;
                case SkillState.Finish:
                    break;
            }
        }
    }
    public abstract class SkillComponent : IComponent
    {
        /// <summary>
        /// Filled by subclasses during Init; subclass OnUpdate and lookups iterate over it.
        /// </summary>
        protected SkillBase[] _skills;
        protected PlayerCtrl _ctrl;
        public virtual void Init(PlayerCtrl ctrl, int[] skillIds)
        {
            _ctrl = ctrl;
        }

        public abstract void Clear();

        public abstract void OnUpdate();
    }
}

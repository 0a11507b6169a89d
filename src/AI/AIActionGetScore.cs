/*
 * Walks the character toward the nearest bean position held by the game manager, measuring
 * distance on the X/Z plane. A search runs at most every 0.3 seconds. Once a move starts, no new
 * target is picked until the move component calls Finish.
 */
using UnityEngine;

namespace AI
{
    /// <summary>
    /// 行为 搜索向量点
    /// </summary>
    public class AIActionGetScore : AIActionBase
    {
        private float _time;
        private const float _intervalTime = 0.3f;
        private bool _gotoNextPoint = true;

        public AIActionGetScore(PlayerCtrl ctrl, string param, int interrupt, string interruptParam) : base(ctrl, param, interrupt, interruptParam)
        {
        }

        public override void Action()
        {
            SearchPoint();
        }

        private void SearchPoint()
        {
            if (!_gotoNextPoint || Time.time < _time)
            {
                return;
            }
            Vector2 v2 = Vector2.zero;
            // Squared distances are compared, so this start value only accepts beans within 100
            // units; e.g. a bean 50 units away gives 2500 and is taken.
            float distance = 10000;
            foreach (Vector2 v in MyGameManager.Instance.AllBeansPosDic_public.Values)
            {
                float dis = Vector2.SqrMagnitude(v - new Vector2(_ctrl.transform.position.x, _ctrl.transform.position.z));
                if (distance > dis)
                {
                    v2 = v;
                    distance = dis;
                }
            }
            // Vector2.zero is treated as "no bean found".
            if (v2 != Vector2.zero)
            {
                _time = Time.time + _intervalTime;
                UnityEngine.AI.NavMeshHit hit;
                // Samples the nav mesh within 4 units of the bean at height 0 on area mask 1; on a
                // miss only the 0.3 s timer delays the next search.
                if (UnityEngine.AI.NavMesh.SamplePosition(new Vector3(v2.x, 0, v2.y), out hit, 4f, 1))
                {
                    _gotoNextPoint = false;
                    _ctrl.AiMoveComponent.Move(hit.position, 0, Finish);
                }
            }
        }

        public override void Finish()
        {
            _gotoNextPoint = true;
        }
    }
}

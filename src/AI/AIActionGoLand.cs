/*
 * Moves a character that stands in an unsafe area to the nearest DropArea without a drop, using
 * X/Z distance and the nav mesh. A new search runs only when there is no target or the current
 * target has got a drop. The action finishes in four cases: the scene lacks a WarLockScene
 * component, no free area exists, the character is no longer in an unsafe area, or the move
 * completes.
 */
using UnityEngine;

namespace AI
{
    public class AIActionGoLand : AIActionBase
    {
        WarLockScene _warlockScene;
        WarLockScene.DropArea _curLand;

        public AIActionGoLand(PlayerCtrl ctrl, string param, int interrupt, string interruptParam) : base(ctrl, param, interrupt, interruptParam)
        {
            // Looked up once; if it is missing, every Action call finishes at once.
            _warlockScene = GameModeManager.Instance.GetComponent<WarLockScene>();
        }

        public override void Action()
        {
            if (_warlockScene != null)
            {
                // While the chosen area stays free, Action does nothing and the move already under
                // way goes on.
                if (_curLand == null || _curLand.HasDrop)
                {
                    SearchLand();
                    RunToDestination();
                }
            }
            else
            {
                Finish();
            }
        }

        /// <summary>
        /// 搜索离自己最近的空位
        /// </summary>
        private void SearchLand()
        {
            _curLand = null;
            // Compared with squared distances, so only areas within about 100 units can be chosen.
            float minDis = 9999;
            for (int i = 0, max = _warlockScene.DropAreaList.Count; i < max; i++)
            {
                if (!_warlockScene.DropAreaList[i].HasDrop)
                {
                    Vector3 vec3 = _warlockScene.DropAreaList[i].Vec.position - _ctrl.transform.position;
                    vec3.y = 0;
                    float dis = Vector3.SqrMagnitude(vec3);
                    if (dis < minDis)
                    {
                        minDis = dis;
                        _curLand = _warlockScene.DropAreaList[i];
                    }
                }
            }
            if (_curLand == null)
            {
                Finish();
            }
        }

        /// <summary>
        /// 去目的地
        /// </summary>
        private void RunToDestination()
        {
            if (_curLand == null)
            {
                return;
            }
            if (!_ctrl.InUnsafeArea)
            {
                Finish();
                return;
            }
            // Hold marks the move as under way; AIBase ends the entry only when _state becomes
            // Finished.
            _state = AiLogicState.Hold;

            UnityEngine.AI.NavMeshHit hit;
            // Sampled at the character's own height within 2 units on area mask 1; on a miss no
            // move starts and _curLand stays set, so Action does not search again until that area
            // gets a drop.
            if (UnityEngine.AI.NavMesh.SamplePosition(new Vector3(_curLand.Vec.position.x, _ctrl.transform.position.y, _curLand.Vec.position.z), out hit, 2f, 1))
            {
                _ctrl.AiMoveComponent.Move(hit.position, 0, Finish);
            }
        }

        public override void Finish()
        {
            _curLand = null;
            _state = AiLogicState.Finished;
        }
    }
}

/*
 * Makes the character wander: each time a random 0 to 2 second timer runs out, it picks a nav mesh
 * point and asks the move component to go there. In battle type 9 the point is a random free
 * DropArea of the WarLockScene. Otherwise, or when no area is free, it is a random point within
 * the configured radius of the character. Finish only resets a flag and leaves _state unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AI
{
    /// <summary>
    /// 行为 漫步
    /// </summary>
    public class AIActionSaunter : AIActionBase
    {
        private float _time;
        private float _radius;
        private bool _gotoNextPoint = true;

        public AIActionSaunter(PlayerCtrl ctrl, string param, int interrupt, string interruptParam) : base(ctrl, param, interrupt, interruptParam)
        {
            // The first field of param is the wander radius; a non-numeric value makes float.Parse
            // throw here.
            string[] strs = CommonFunction.ParseString(param);
            _radius = float.Parse(strs[0]);
        }

        public override void Action()
        {
            GotoPoint();
        }

        private void GotoPoint()
        {
            // Only the timer gates a new target; it does not wait for the previous move's Finish
            // callback.
            if (Time.time > _time)
            {
                // Can be Vector3.zero when sampling fails, and the move is still issued toward it.
                Vector3 point = RandomNavmeshLocation();

                _ctrl.AiMoveComponent.Move(point, 0, Finish);
                _time = Random.Range(0f, 2f) + Time.time;
                _gotoNextPoint = false;
            }
        }

        public Vector3 RandomNavmeshLocation()
        {
            Vector3 finalPosition = Vector3.zero;
            if (BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType() == 9)
            {
                WarLockScene warlockScene = GameModeManager.Instance.GetComponent<WarLockScene>();
                int arealength = warlockScene.DropAreaList.Count;
                List<WarLockScene.DropArea> empltyArea = new List<WarLockScene.DropArea>();
                for (int i = 0; i < arealength; i++)
                {
                    if (!warlockScene.DropAreaList[i].HasDrop)
                    {
                        empltyArea.Add(warlockScene.DropAreaList[i]);
                    }
                }
                if (empltyArea.Count > 0)
                {
                    WarLockScene.DropArea area = empltyArea[Random.Range(0, empltyArea.Count)];
                    UnityEngine.AI.NavMeshHit hit;
                    // Sampled at height 0 within 4 units on area mask 1; on a miss finalPosition
                    // stays Vector3.zero.
                    if (UnityEngine.AI.NavMesh.SamplePosition(new Vector3(area.Vec.position.x, 0, area.Vec.position.z), out hit, 4f, 1))
                    {
                        finalPosition = hit.position;
                    }
                }
                else
                {
                    finalPosition = Saunter();
                }
            }
            else
            {
                finalPosition = Saunter();
            }
            return finalPosition;
        }

        public override void Finish()
        {
            _gotoNextPoint = true;
        }

        private Vector3 Saunter()
        {
            Vector3 finalPosition = Vector3.zero;
            // The unit-sphere point times _radius with y cleared gives a horizontal offset of at
            // most _radius; e.g. radius 5 and point (0.4, 0.9, -0.2) give the offset (2, 0, -1).
            Vector3 randomPosition = Random.insideUnitSphere * _radius;
            randomPosition.y = 0;
            randomPosition += _ctrl.transform.position;
            UnityEngine.AI.NavMeshHit hit;

            // Searches all nav mesh areas within _radius of the random point.
            bool bbb = UnityEngine.AI.NavMesh.SamplePosition(randomPosition, out hit, _radius, UnityEngine.AI.NavMesh.AllAreas);
            if (bbb)
            {
                finalPosition = hit.position;
            }
            return finalPosition;
        }
    }
}

/*
 * Steers an AI player along a NavMesh path by handing direction vectors to the controller every
 * frame. Move stores the target and finish callback and calculates a path; OnUpdate then walks the
 * path corners in order and fires the callback at the last one. While a path is active, a forward
 * raycast runs every 0.5 s and can switch into a sideways avoidance mode. Once the way ahead is
 * clear again, the path is rebuilt from the current position toward the stored target.
 */
using UnityEngine;
using UnityEngine.AI;

namespace AI
{
    public class AIMoveComponent:MoveComponent
    {
        /// <summary>
        /// Invoked once when the final corner is reached, then cleared so it cannot fire a second
        /// time.
        /// </summary>
        private Callback _moveFinish;
        private float _stopDis;
        private NavMeshPath _path;
        /// <summary>
        /// Index of the corner currently steered toward; it equals the corner count once the path
        /// is finished.
        /// </summary>
        private int _index;
        /// <summary>
        /// Seconds accumulated since the last obstacle raycast check.
        /// </summary>
        private float _raycastTime;
        private bool _avoiding;
        /// <summary>
        /// Direction passed to SmartMove: a sideways vector while avoiding, otherwise the vector to
        /// the current corner.
        /// </summary>
        private Vector3 _moveDir;
        private Vector3 _nextPoint;
        /// <summary>
        /// Set when a path is calculated and cleared at the last corner; obstacle checks only run
        /// while it is set.
        /// </summary>
        private bool _run;

        public override void Init(PlayerCtrl ctrl)
        {
            base.Init(ctrl);
            _path = new NavMeshPath();
        }

        public override void Move(UnityEngine.Vector3 NextPoint, float stopDis, Callback MoveFinish)
        {
            // The target is kept so that the end of avoidance can recalculate a path to it.
            _nextPoint = NextPoint;
            GotoDestionation(NextPoint);
            _stopDis = stopDis;
            _moveFinish = MoveFinish;
        }



        public override void OnUpdate()
        {
            // A dead player neither steers nor advances the raycast timer.
            if (_ctrl.HasDead)
            {
                return;
            }

            CheckPlayer_Front();
            // While avoiding, corner following is suspended and the stored sideways direction is
            // applied every frame.
            if(_avoiding)
            {
                ReachPoint();
                _ctrl.JoyStickMoveStart();
            }
            else if (!_avoiding && _index < _path.corners.Length)
            {
                // The corner is flattened to the player's own height, so slopes neither add to the
                // distance nor tilt the direction.
                _moveDir = new Vector3(_path.corners[_index].x, _ctrl.transform.position.y, _path.corners[_index].z) - _ctrl.transform.position;
                float dis = _moveDir.magnitude;
                _ctrl.SmartMove(_moveDir.normalized);
                _ctrl.JoyStickMoveStart();
                // A corner counts as reached when the distance is less than the stop distance
                // plus one controller radius.
                if (dis < _stopDis + _ctrl.playController.radius)
                {
                    // Example: with stop distance 1 and controller radius 0.5, the corner counts
                    // as passed once the player is closer than 1.5 units. The next frame steers
                    // toward the following corner.
                    _index++;
                    // Only the last corner ends the run: the joystick stops and further raycast
                    // checks are disabled.
                    if (_index == _path.corners.Length)
                    {
                        _ctrl.JoyStickMoveEnd();
                        _run = false;
                        if (_moveFinish != null)
                        {
                            _moveFinish();
                            _moveFinish = null;
                        }
                    }
                }
            }
        }

        private void GotoDestionation(Vector3 pos)
        {
            _run = true;
            // The area mask -1 includes every NavMesh area. Resetting the index to 0 restarts
            // corner following from the start of the new path.
            NavMesh.CalculatePath(_ctrl.transform.position, pos, -1, _path);
            _index = 0;
        }

        public override void Clear()
        {

        }

        private void CheckPlayer_Front()
        {
            // Runs only after more than 0.5 s since the last check, and only while a path is
            // active.
            if (_raycastTime > 0.5f && _run)
            {
                RaycastHit hit;
                // The 2-unit ray starts one controller radius ahead of the player along the
                // model's facing, and only hits colliders on layer bit 12.
                if (Physics.Raycast(new Ray(_ctrl.transform.position + _ctrl.playController.radius*_ctrl.playerAni.transform.forward, _ctrl.playerAni.transform.forward), out hit, 2f, 1 << 12))
                {
                    // After a hit, the left side is tried first and then the right. If both are
                    // blocked within 2 units, the avoidance flag and direction keep their previous
                    // values.
                    if (!Physics.Raycast(new Ray(_ctrl.transform.position, _ctrl.playerAni.transform.right * -1f), 2, 1 << 12))
                    {
                        _moveDir = _ctrl.playerAni.transform.right * -1f;
                        _avoiding = true;
                    }
                    else if (!Physics.Raycast(new Ray(_ctrl.transform.position, _ctrl.playerAni.transform.right), 2, 1 << 12))
                    {
                        _moveDir = _ctrl.playerAni.transform.right;
                        _avoiding = true;
                    }
                }
                else
                {
                    // The way ahead is clear, so avoidance ends and the path is recalculated from
                    // the current position.
                    _avoiding = false;
                    GotoDestionation(_nextPoint);
                }
                _raycastTime = 0;
            }
            // The timer resets after each check and then still gains this frame's delta.
            _raycastTime += Time.deltaTime;
        }

        private void ReachPoint()
        {
            _ctrl.SmartMove(_moveDir);
        }
    }
}

/*
 * Contract for moving toward a point with a stop distance and a finish callback.
 */
using UnityEngine;

namespace AI
{
    // 移动接口
    public interface IMove
    {
        void Move(Vector3 NextPoint, float stopDis, Callback MoveFinish);
    }
}

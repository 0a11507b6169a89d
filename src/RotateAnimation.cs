/*
 * Spins the object every frame about its local axes at mySpeeds degrees per second, 100 around Y
 * by default.
 */
using UnityEngine;


/// <summary>
/// 旋转动画
/// </summary>
public class RotateAnimation : MonoBehaviour
{
    public Vector3 mySpeeds = new Vector3(0f, 100f, 0f);
    void Update()
    {
        transform.Rotate(mySpeeds * Time.deltaTime, Space.Self);
    }

}

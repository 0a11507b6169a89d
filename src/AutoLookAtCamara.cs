/*
 * Each time the object is enabled, sets one of its axes from the main camera's matching axis,
 * negated or not depending on lookAxis. It acts only in OnEnable, so later camera moves are not
 * followed until the object is enabled again.
 */
using UnityEngine;

/// <summary>
/// 物体相对于相机的朝向
/// </summary>
public enum LookAtAxis
{
    X,                  //自身X轴对准相机位置
    Y,                  //自身Y轴对准相机位置
    Z,                  //自身Z轴对准相机位置
    X_against,          //自身X轴对准相机位置的反方向
    Y_against,          //自身Y轴对准相机位置的反方向
    Z_against,          //自身Z轴对准相机位置的反方向
}

/// <summary>
/// 求变指向相机的方向
/// </summary>
public class AutoLookAtCamara : MonoBehaviour
{
    public LookAtAxis lookAxis;                                     //指定 对准相机位置的轴

    private void OnEnable()
    {
        switch(lookAxis)
        {
            case LookAtAxis.X:transform.right = Camera.main.transform.right;break;
            case LookAtAxis.Y:transform.up = Camera.main.transform.up;break;
            // For Z the sign runs the other way from X and Y: Z takes the negated camera forward,
            // while Z_against takes it unchanged.
            case LookAtAxis.Z:transform.forward = -Camera.main.transform.forward;break;
            case LookAtAxis.X_against:transform.right = -Camera.main.transform.right;break;
            case LookAtAxis.Y_against:transform.up = -Camera.main.transform.up;break;
            case LookAtAxis.Z_against:transform.forward = Camera.main.transform.forward;break;
        }


    }

}

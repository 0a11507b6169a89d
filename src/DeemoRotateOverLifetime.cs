using UnityEngine;

/// <summary>
/// 物体随时间渐近旋转
/// </summary>
public class DeemoRotateOverLifetime : MonoBehaviour
{
    /// <summary>
    /// 旋转消耗时间
    /// </summary>
    public float time;

    /// <summary>
    /// 旋转速度 
    /// </summary>
    public Vector3 rotateSpeed;

    /// <summary>
    /// 旋转曲线 以旋转时间为曲线 进行赋值
    /// </summary>
    public AnimationCurve rotateCurve = AnimationCurve.Linear(0, 0, 1, 1);

    /// <summary>
    /// 为局部还是世界
    /// </summary>
    public bool isLocal = true;

    //开始时间
    private float _sleepTime;

    private void OnEnable()
    {
        // Restarting the clock on each enable replays the rotation from the curve's start.
        _sleepTime = Time.time;
    }

    /// <summary>
    /// Curve input is elapsed seconds divided by time, so time must be non-zero; with time 2, one
    /// second in reads the curve at 0.5.
    /// </summary>
    private void Update()
    {
        //根据 time来 控制动画播放速度 倍速不变  来实现加速的过程
        float offsetX = rotateSpeed.x * rotateCurve.Evaluate((Time.time - _sleepTime) / time);
        float offsetY = rotateSpeed.y * rotateCurve.Evaluate((Time.time - _sleepTime) / time);
        float offsetZ = rotateSpeed.z * rotateCurve.Evaluate((Time.time - _sleepTime) / time);
        if (isLocal == true)
        {
            // The angles are assigned, not added, so any starting rotation is replaced.
            transform.localRotation = Quaternion.Euler(offsetX, offsetY, offsetZ);
        }
        else
        {
            transform.rotation = Quaternion.Euler(offsetX, offsetY, offsetZ);
        }


    }

}

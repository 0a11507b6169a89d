using System;
using UnityEngine;

/// <summary>
/// 物体随机移动
/// </summary>
public class DeemoRandomPosition : MonoBehaviour
{
    //x，y，z轴移动范围
    public float x = 5f;
    public float y = 5f;
    public float z = 5f;

    //定义在x，y，z轴移动距离 根据其正弦值
    private float rangeX;
    private float rangeY;
    private float rangeZ;

    //初始化各个轴正弦值
    private void Start()
    {
        // Random phase offsets from 0 to each range keep the axes out of step.
        rangeX = UnityEngine.Random.Range(0f, x);
        rangeY = UnityEngine.Random.Range(0f, y);
        rangeZ = UnityEngine.Random.Range(0f, z);
    }



    /// <summary>
    /// Each axis step is deltaTime times sin(time + phase) times its range.
    /// </summary>
    private void Update()
    {
        //以自身时间作为正弦值 来决定移动速度 进而来控制移动距离
        Vector3 _move = new Vector3(Time.deltaTime * Mathf.Sin(Time.time + rangeX) * x, Time.deltaTime * Mathf.Sin(Time.time + rangeY) * y, Time.deltaTime * Mathf.Sin(Time.time + rangeZ) * z);

        //随机方向运动 运动距离xyz为一个正弦值 所以为往复运动 xyz 的最大最小值为 原始值位置 +- xyz 
        //使用一个正弦曲线来决定xyz的值
        transform.position += _move;
    }

}

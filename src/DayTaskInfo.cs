/*
 * Holds one daily task's reference data with two integers: a task time and the task start time.
 * The constructor only copies its three arguments.
 */
using UnityEngine;

/// <summary>
/// 每日任务
/// </summary>
public class DayTaskInfo
{
    public RefDayTask refDayTask;
    public int dayTaskTime;
    public int dayTaskStartTime;
    //任务开始时间

    public DayTaskInfo(RefDayTask _refDayTask, int _dayTaskTime, int _dayTaskStartTime)
    {
        this.refDayTask = _refDayTask;
        this.dayTaskTime = _dayTaskTime;
        this.dayTaskStartTime = _dayTaskStartTime;
    }
}

/*
 * Holds a task's id, status and reference row, built from JSON or from an id alone, plus a plain
 * fight task record.
 */
using IO.Operations;
using UnityEngine;

/// <summary>
/// 任务
/// </summary>
public class TaskInfo
{
    // 任务ID
    public int taskID;
    //0 未接取  1 已领取  2以交付
    public int taskStatus;

    public RefTasks refTasks;

    public TaskInfo(JsonValue _json)
    {
        this.taskID = _json.Get("TaskId").GetInt();
        this.taskStatus = _json.Get("TaskStatus").GetInt();
        this.refTasks = BaseRefDataSingleton<RefTasksList>.Instance.GetRefTasksById(this.taskID);
    }
    /// <summary>
    /// A task made from an id alone starts at status 0.
    /// </summary>
    public TaskInfo(int _taskId)
    {
        this.taskID = _taskId;
        this.taskStatus = 0;
        this.refTasks = BaseRefDataSingleton<RefTasksList>.Instance.GetRefTasksById(this.taskID);
    }
}
public class FightTaskInfo
{
    public int Type;
    public int ContentId;
    /// <summary>
    /// GameMode and IsTeam default to -1 until set.
    /// </summary>
    public int GameMode = -1;
    public int IsTeam = -1;

    public FightTaskInfo() { }
}

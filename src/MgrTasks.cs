/*
 * Holds the client's task state: the task list, the daily tasks keyed by index, the current daily
 * task and the activity-score reward tier. Request methods send bodies under operation and
 * sub-operation codes, and the Json handlers replace or patch that state from server replies. Most
 * handlers then refresh the daily quest window if it is open. A repeating timer counts down the
 * current daily task's wait. IsHadNewReward merges the three sources into one flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MgrTasks : BaseMgrSingleton<MgrTasks>
{
    /// <summary>
    /// Null until Init runs, and InitLogout and the lookups use it without a null check, so Init
    /// must come first.
    /// </summary>
    public List<TaskInfo> TasksList;

    /// <summary>
    /// 技能使用次数
    /// </summary>
    public int skillUseCount;
    /// <summary>
    /// 每日满30点任务活动分奖励信息
    /// </summary>
    public  RefTaskReward refTaskReward;

    /// <summary>
    /// 每日任务信息
    /// </summary>
    public Dictionary<int, DayTaskInfo> dayTaskInfoList;
    /// <summary>
    /// The daily task the window shows. Its dayTaskTime is -1 when finished, 0 when it can be
    /// claimed, and positive while it waits; DeleteDayTaskTime lowers the positive value once per
    /// tick.
    /// </summary>
    public DayTaskInfo curDayTaskInfo;

    /// <summary>
    /// Invoked after a reward tier is loaded or a claim is answered; InitLogout drops it.
    /// </summary>
    public Action TaskCallaback;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Containers are created even when tasks are switched off, so later reads find empty
        // collections instead of null.
        TasksList = new List<TaskInfo>();
        dayTaskInfoList = new Dictionary<int, DayTaskInfo>();
        refTaskReward = null;
        if (BaseMgrSingleton<MgrFunctionClose>.Instance.IsCloseTask)
        {
            return;
        }

        RequestList();
    }
    /// <summary>
    /// 退出登录时初始化数据
    /// </summary>
    public void InitLogout()
    {
        // Clears in place instead of reallocating, so callers holding the same list or dictionary
        // see it empty.
        TasksList.Clear();
        skillUseCount = 0;
        refTaskReward = null;
        dayTaskInfoList.Clear();
        curDayTaskInfo = null;
        TaskCallaback = null;
    }

    /// <summary>
    /// 请求列表
    /// </summary>
    public void RequestList()
    {
        // Asks for all three kinds of state; RequestList2 is the same without the reward-tier
        // request.
        RequestTaskList();
        RequestDayTask();
        RequestTaskRewardTask();
    }

    /// <summary>
    /// 强制任务请求用
    /// </summary>
    public void RequestList2()
    {
        RequestTaskList();
        RequestDayTask();
    }

    #region 请求

    /// <summary>
    /// 请求任务列表信息
    /// </summary>
    public void RequestTaskList()
    {
        // The body is empty, so the operation and sub-operation codes alone select the data.
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyTasks, IO.Operations.MySubOperationCode.GetList, new JsonValue(), true);
    }

    /// <summary>
    /// 请求每日任务信息
    /// </summary>
    public void RequestDayTask()
    {
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyDayTask, IO.Operations.MySubOperationCode.GetList, new JsonValue(), true);
    }

    /// <summary>
    /// 请求每日任务30点奖励
    /// </summary>
    public void RequestTaskRewardTask()
    {
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyTaskReward, IO.Operations.MySubOperationCode.GetList, new JsonValue(), true);
    }
    #endregion

    #region Json

    /// <summary>
    /// 获得列表信息
    /// </summary>
    /// <param name="jsonData"></param>
    public void GetTaskList(JsonValue jsonData)
    {
        // Full replacement: one TaskInfo per array element, in server order.
        TasksList.Clear();
        for (int i = 0; i < jsonData.GetLength(); i++)
        {
            JsonValue fs = jsonData.Get(i);
            TasksList.Add(new TaskInfo(fs));
        }
    }

    /// <summary>
    /// 刷新任务
    /// </summary>
    /// <param name="jsonData"></param>
    public void UpdateTaskInfoByTaskId(JsonValue jsonData)
    {

        // Only the first reply element is read.
        JsonValue fs = jsonData.Get(0);
        if (!fs.IsNull())
        {
            // The remaining change count is stored even when result is not 1, and the window
            // refresh below runs in every case.
            BaseMgrSingleton<MgrCommonValue>.Instance.TaskRefreshTimes = fs.Get("ValueContent").GetInt();
            if (fs.Get("result").GetInt() == 1)
            {
                int oldTaskId = fs.Get("oldTaskId").GetInt();
                int newTaskId = fs.Get("newTaskId").GetInt();
                // Finds the first task holding the old id and rewrites it in place, so its list
                // position is kept and its status restarts at 0.
                for (int i = 0; i < TasksList.Count; i++)
                {
                    TaskInfo model = TasksList[i];
                    if (model == null)
                    {
                        continue;
                    }

                    if (model.taskID == oldTaskId)
                    {
                        TaskInfo item = new TaskInfo(newTaskId);
                        // The slot is rewritten only when Contains finds no match for the new
                        // TaskInfo; the loop stops at the old id either way.
                        if (!TasksList.Contains(item))
                        {
                            model.taskID = newTaskId;
                            model.taskStatus = 0;
                            model.refTasks = item.refTasks;
                        }
                        break;
                    }
                }
            }
        }

        if (BaseWndSingleton<WndDailyQuest, WndDailyQuestMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndDailyQuest, WndDailyQuestMono>.Instance.RefreshTaskList();
        }
    }

    /// <summary>
    /// 获得每日任务信息
    /// </summary>
    /// <param name="jsonData"></param>
    public void GetDayTaskList(JsonValue jsonData)
    {
        // A new dictionary replaces the old one, and the current task is reset before selection.
        dayTaskInfoList = new Dictionary<int, DayTaskInfo>();
        int taskId = 0;
        int dayTaskTime = 0;
        int startTime = 0;
        RefDayTask refDayTask = null;
        curDayTaskInfo = null;

        for (int i = 0; i < jsonData.GetLength(); i++)
        {
            JsonValue fs = jsonData.Get(i);
            taskId = fs.Get("DayTaskId").GetInt();
            // 每条记录的任务时间
            refDayTask = BaseRefDataSingleton<RefDayTaskList>.Instance.GetDayTaskByTaskId(taskId);
            // A missing table entry ends the whole parse. Earlier entries stay, later ones are
            // dropped, curDayTaskInfo stays null and the window is not refreshed.
            if (refDayTask == null)
            {
                Debug.LogError(taskId + "在DayTaskList表格中未配置");
                return;
            }
            dayTaskTime = fs.Get("DayTaskTime").GetInt();
            startTime = fs.Get("DayTaskStartTime").GetInt();
            DayTaskInfo info = new DayTaskInfo(refDayTask, dayTaskTime, startTime);
            // Entries are keyed by DayTaskIndex, so a later record with the same index overwrites
            // an earlier one.
            if (dayTaskInfoList.ContainsKey(info.refDayTask.DayTaskIndex))
            {
                dayTaskInfoList[info.refDayTask.DayTaskIndex] = info;
            }
            else
            {
                dayTaskInfoList.Add(info.refDayTask.DayTaskIndex, info);
            }
        }

        // Selection: an entry with time 0 wins and stops the walk. An entry whose wait is positive
        // and no more than the table's DayTaskTime becomes current and starts the countdown.
        // Example: index 1 at -1 and index 2 at 300 with table time 600 makes index 2 current with
        // a timer.
        foreach (KeyValuePair<int, DayTaskInfo> item in dayTaskInfoList)
        {
            if (item.Value.dayTaskTime == 0)
            {
                curDayTaskInfo = item.Value;
                break;
            }
            // 这次刷新了已完成的任务  && 任务时间不为0 && 下次任务时间
            else if (item.Value.dayTaskTime <= item.Value.refDayTask.DayTaskTime && item.Value.dayTaskTime > 0)
            {
                // curDayTaskInfo can only be non-null here if the index-5 check below set it, so
                // the branch after this one accepts just the entry whose index follows that
                // finished task.
                if (curDayTaskInfo == null)
                {
                    curDayTaskInfo = item.Value;
                    // Any running countdown is unregistered before DeleteDayTaskTime is registered
                    // again, which keeps one countdown at a time.
                    BaseMgrSingleton<MgrTimeDelegate>.Instance.OnUnReginTimeDelegate((int)TimeDelegateType.DayTaskDeleteTime);
                    BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate(TimeDelegateType.DayTaskDeleteTime, DeleteDayTaskTime, 1, true);
                    break;
                }
                else if (curDayTaskInfo.dayTaskTime <= 0
                    && curDayTaskInfo.refDayTask.DayTaskIndex + 1 == item.Value.refDayTask.DayTaskIndex)
                {
                    curDayTaskInfo = item.Value;
                    BaseMgrSingleton<MgrTimeDelegate>.Instance.OnUnReginTimeDelegate((int)TimeDelegateType.DayTaskDeleteTime);
                    BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate(TimeDelegateType.DayTaskDeleteTime, DeleteDayTaskTime, 1, true);
                    break;
                }
            }
            // A finished fifth task becomes current without stopping the walk, so a later matching
            // entry can still replace it.
            if (item.Value.refDayTask.DayTaskIndex == 5 && item.Value.dayTaskTime == -1)
            {
                curDayTaskInfo = item.Value;
            }
        }

        if (BaseWndSingleton<WndDailyQuest, WndDailyQuestMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndDailyQuest, WndDailyQuestMono>.Instance.SetTasksInfo();
        }

    }

    /// <summary>
    /// 活动日常任务奖励
    /// </summary>
    /// <param name="jsonData"></param>
    public void AddDayTaskReward(JsonValue jsonData)
    {
        JsonValue fs = jsonData.Get(0);
        // Rewards are granted only when IsFinish is 1, but the daily list is requested again in
        // every case.
        if (!fs.IsNull() && fs.Get("IsFinish").GetInt() == 1)
        {
            // Only the current task is marked -1, and only when the reply's index matches it.
            if (curDayTaskInfo.refDayTask.DayTaskIndex == fs.Get("pTaskIndexId").GetInt())
            {
                curDayTaskInfo.dayTaskTime = -1; //-1代表完成,0代表今天可以完成,大于0代表任务还未开始的时间          
            }
            BaseMgrSingleton<MgrItem>.Instance.GetRewardListForMy(fs.Get("RewardList"), true);
            BaseMgrSingleton<MgrItem>.Instance.GetRewardListForShow(fs.Get("RewardList"), false, 0);
        }
        RequestDayTask();
    }

    /// <summary>
    /// 获得30活动任务分奖励信息
    /// </summary>
    /// <param name="jsonData"></param>
    public void GetTaskRewardList(JsonValue jsonData)
    {
        // Each element overwrites refTaskReward, so the last element's tier is kept; an empty
        // array leaves the previous tier.
        for (int i = 0; i < jsonData.GetLength(); i++)
        {
            JsonValue fs = jsonData.Get(i);
            int taskRewardId = fs.Get("TaskRewardId").GetInt();
            refTaskReward = BaseRefDataSingleton<RefTaskRewardList>.Instance.GetTaskRewardById(taskRewardId);
        }
        if (TaskCallaback != null)
        {
            TaskCallaback();
        }
    }

    /// <summary>
    /// 领取30积分活跃度分奖励
    /// </summary>
    /// <param name="jsonData"></param>
    public  void SetTaskRewardList(JsonValue jsonData)
    {
        JsonValue fs = jsonData.Get(0);
       
        int iresult = fs.Get("result").GetInt();
        if (iresult == 1)
        {
            // The activity score is replaced with the server's value before the rewards are
            // applied.
            BaseMgrSingleton<MgrCurrency>.Instance.ActivityScore = fs.Get("taskScore").GetInt();
            int taskRewardId = fs.Get("taskRewardId").GetInt();
            refTaskReward = BaseRefDataSingleton<RefTaskRewardList>.Instance.GetTaskRewardById(taskRewardId);
            BaseMgrSingleton<MgrItem>.Instance.GetRewardListForMy(fs.Get("RewardList"), true);
            BaseMgrSingleton<MgrItem>.Instance.GetRewardListForShow(fs.Get("RewardList"), false, 0);
        }
        else
        {
            CommonFunction.ShowHint(fs.Get("errorMsg").GetString());
        }
        // The window refresh and the callback run after a failure too.
        if (BaseWndSingleton<WndDailyQuest, WndDailyQuestMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndDailyQuest, WndDailyQuestMono>.Instance.RefreshActivityScore();
        }
        if (TaskCallaback != null)
        {
            TaskCallaback();
        }
    }

    /// <summary>
    /// Called every second while registered. It counts the wait down to zero, then unregisters
    /// itself on the next tick after that. A cleared curDayTaskInfo also unregisters it.
    /// </summary>
    private void DeleteDayTaskTime()
    {
        if (curDayTaskInfo != null && curDayTaskInfo.dayTaskTime > 0)
        {
            curDayTaskInfo.dayTaskTime -= 1;
        }
        else
        {
            BaseMgrSingleton<MgrTimeDelegate>.Instance.OnUnReginTimeDelegate((int)TimeDelegateType.DayTaskDeleteTime);
        }

        // The window refresh also runs on the tick that unregisters the timer, as long as a
        // current task exists.
        if (curDayTaskInfo != null && BaseWndSingleton<WndDailyQuest, WndDailyQuestMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndDailyQuest, WndDailyQuestMono>.Instance.RefreshDayTaskTime();
        }
    }
    #endregion

    #region fun
    /// <summary>
    /// 领取里程碑奖励
    /// </summary>
    /// <param name="_TasksId">任务id</param>
    public void GetReward(int _TasksId)
    {
        // GetReward, GetDayTaskReward and GetBoxReward all use the AddItem sub-operation under
        // different operation codes.
        JsonValue data = new JsonValue();
        data.Add("TaskId", _TasksId);
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyTasks, IO.Operations.MySubOperationCode.AddItem, data, true);
    }

    /// <summary>
    /// 领取每日任务奖励
    /// </summary>
    /// <param name="_DayTaskId">任务id</param>
    public void GetDayTaskReward(int _DayTaskId)
    {
        JsonValue data = new JsonValue();
        data.Add("DayTaskId", _DayTaskId);
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyDayTask, IO.Operations.MySubOperationCode.AddItem, data, true);
    }

    /// <summary>
    /// 活动30积分领奖
    /// </summary>
    public void GetBoxReward()
    {
        // The body is empty, so the claimed tier is not named by the client.
        JsonValue data = new JsonValue();
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyTaskReward, IO.Operations.MySubOperationCode.AddItem, data, true);
    }

    /// <summary>
    /// 任务刷新
    /// </summary>
    /// <param name="jsonData"></param>
    public void UpdateTask(JsonValue jsonData)
    {
        // Each finished entry sets the status of the matching task. Entries whose task is not in
        // TasksList still grant their rewards.
        for (int i = 0; i < jsonData.GetLength(); i++)
        {
            JsonValue fs = jsonData.Get(i);
            int iresult = fs.Get("IsFinish").GetInt();
            if (iresult == 1)
            {
                int TaskId = fs.Get("TaskId").GetInt();
                TaskInfo taskInfo = GetTaskInfoByITaskId(TaskId);
                if (taskInfo != null)
                {
                    taskInfo.taskStatus = fs.Get("TaskStatus").GetInt();
                }
                // The reward step is skipped when the list is missing or empty.
                if (fs.Get("RewardList") != null && fs.Get("RewardList").GetLength() > 0)
                {
                    BaseMgrSingleton<MgrItem>.Instance.GetRewardListForMy(fs.Get("RewardList"), true);
                    BaseMgrSingleton<MgrItem>.Instance.GetRewardListForShow(fs.Get("RewardList"), false, 0);
                }
            }
        }
        if (BaseWndSingleton<WndDailyQuest, WndDailyQuestMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndDailyQuest, WndDailyQuestMono>.Instance.SetTasksInfo();
        }
    }

    /// <summary>
    /// 刷新任务
    /// </summary>
    /// <param name="taskId"></param>
    public void ChangeTask(int taskId)
    {
        // 更换任务的剩余次数
        if (BaseMgrSingleton<MgrCommonValue>.Instance.TaskRefreshTimes > 0)
        {

            // Nothing is sent when no changes remain; the count itself changes only in
            // UpdateTaskInfoByTaskId.
            JsonValue data = new JsonValue();
            data.Add("TaskId", taskId);
            BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyTasks, IO.Operations.MySubOperationCode.UpdateItem, data, true);
        }
    }
    /// <summary>
    /// 使用技能计算达成任务
    /// </summary>
    /// <param name="_taskId"></param>
    /// <param name="count"></param>
    public void CalculateTaskUseCount(int _taskId, int count)
    {
        JsonValue data = new JsonValue();
        data.Add("TaskId", _taskId);
        data.Add("Count", count);
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyTasks, IO.Operations.MySubOperationCode.DeleteItem, data, true);
    }

    #endregion fun

    #region other

    /// <summary>
    /// 获取当前任务是列表中的 哪个任务
    /// </summary>
    /// <param name="_taskId"></param>
    /// <returns></returns>
    public TaskInfo GetTaskInfoByITaskId(int _taskId)
    {
        // Linear search that returns the first matching task, or null if none matches.
        for (int i = 0; i < TasksList.Count; i++)
        {
            if (TasksList[i].taskID == _taskId)
            {
                return TasksList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 刷新技能的使用
    /// </summary>
    /// <param name="skillId"></param>
    public void RefreshSkillUseTask(int skillId)
    {
        // The counter rises even for a skill with no tags.
        skillUseCount++;
        RefSkill refSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(skillId);
        if (!string.IsNullOrEmpty(refSkill.tag))
        {
            // Tags are split on '|' and each part is parsed by name, so "Damage|Move" sends two
            // messages, with types 5 and 8.
            string[] skillTags = refSkill.tag.Split('|');
            for (int i = 0, length=skillTags.Length; i < length; i++)
            {
                // A part that is not a SkillTag name makes Enum.Parse throw, which ends the loop.
                IO.Operations.SkillTag temp = (IO.Operations.SkillTag)Convert.ToInt32(Enum.Parse(typeof(IO.Operations.SkillTag), skillTags[i]));
                FightTaskInfo data = new FightTaskInfo();
                data.GameMode = BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType();
                // A team counts only when it has more than one member.
                data.IsTeam = BaseMgrSingleton<MgrTeam>.Instance.teamList.Count > 1 ? 1 : 0;
                data.Type = 0;
                switch (temp)
                {
                    case IO.Operations.SkillTag.Damage:
                        data.Type = 5;
                        break;
                    case IO.Operations.SkillTag.Defense:
                        data.Type = 6;
                        break;
                    case IO.Operations.SkillTag.Buff:
                        data.Type = 7;
                        break;
                    case IO.Operations.SkillTag.Move:
                        data.Type = 8;
                        break;
                    case IO.Operations.SkillTag.Projectile:
                        data.Type = 9;
                        break;
                    case IO.Operations.SkillTag.Channel:
                        data.Type = 10;
                        break;

                }
                // Tags outside the six cases keep type 0 and are not broadcast.
                if (data.Type!=0)
                {
                    GameModeManager.Instance.GameMode.Notify.broadcast<FightTaskInfo>((ushort)ModeMsg.CalculateFightTask, data);
                }
            }
        }
    }

    /// <summary>
    /// 判断是否有可领取的任务
    /// </summary>
    /// <returns></returns>
    public bool IsHadNewReward()
    {
        bool Rewardflag1 = false;
        for (int i = 0; i < TasksList.Count; i++)
        {
            // A task is claimable once its status reaches the first entry of levelList; status 3
            // against a first level of 3 sets the flag.
            if (TasksList[i].taskStatus >= TasksList[i].refTasks.levelList[0])
            {
                Rewardflag1 = true;
                break;
            }
        }

        bool Rewardflag2 = false;
        foreach (KeyValuePair<int, DayTaskInfo> item in dayTaskInfoList)
        {
            // Any daily task with time 0, meaning claimable today, sets the second flag.
            if(item.Value.dayTaskTime == 0)
            {
                Rewardflag2 = true;
                break;
            }
        }
        bool Rewardflag3 = false;
        if (refTaskReward != null)
        {
           // Needs a loaded tier; a score of 30 against a TaskTagetScore of 30 sets the flag.
           Rewardflag3 = (BaseMgrSingleton<MgrCurrency>.Instance.ActivityScore >= refTaskReward.TaskTagetScore);
        }
        return Rewardflag1 || Rewardflag2 || Rewardflag3;
    }

    #endregion other
}

/*
 * Counts, per task id, the fight events that match each task's filters, then reports those counts
 * to MgrTasks. Init wires both steps to messages on the shared notifier and creates the
 * dictionary, so it must run before any event arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FightTaskManager
{
	Dictionary<int, int> _taskDic;

	EventNotifyBase<ushort> _notify;

	public FightTaskManager()
	{
		
	}

	public void Init(EventNotifyBase<ushort> notify)
	{
		_notify = notify;
		_taskDic = new Dictionary<int, int>();
		//增加任务可直接在这里修改监听
		_notify.add<FightTaskInfo>((ushort)ModeMsg.CalculateFightTask, CalculateFightTask);
		_notify.add((ushort)ModeMsg.CalculateTaskResult, CalculateTaskResult);
	}

	public void CalculateTaskResult()
	{
		
		foreach(var value in _taskDic)
		{
			BaseMgrSingleton<MgrTasks>.Instance.CalculateTaskUseCount(value.Key, value.Value);
		}
	}

	/// <summary>
	/// A task matches when its GameMode is -1, or equals both the event's mode and the current
	/// battle type. Its IsTeam must be -1 or equal the event's, and its TaskType must equal the
	/// event Type. Each match adds one to that task's count.
	/// </summary>
	public void CalculateFightTask(FightTaskInfo task)
	{
		int count = BaseMgrSingleton<MgrTasks>.Instance.TasksList.Count;
		for(int i = 0; i < count; i ++)
		{
			TaskInfo _task = BaseMgrSingleton<MgrTasks>.Instance.TasksList[i];
			if(_task.refTasks.GameMode == -1 || (task.GameMode == BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType() && task.GameMode == _task.refTasks.GameMode))
			{
				if(_task.refTasks.IsTeam == -1 || task.IsTeam == _task.refTasks.IsTeam)
				{
					if(_task.refTasks.TaskType == task.Type)
					{
						if(!_taskDic.ContainsKey(_task.taskID))
						{
							_taskDic.Add(_task.taskID, 1);
						}
						else
						{
							_taskDic[_task.taskID] += 1;
						}
					}
				}
			}

		}
	}


}

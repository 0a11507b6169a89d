/*
 * Stores daily task rows, filled from a whole JSON array by Add or row by row through AddKey and
 * then AddValue. It answers two queries: one task by DayTaskId, and all tasks for a day index
 * sorted by DayTaskId.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class RefDayTaskList : BaseRefDataSingleton<RefDayTaskList>
{
    public List<RefDayTask> refList = new List<RefDayTask>();
    private RefDayTask tempRef = null;

    public void InitLogout()
    {
        refList.Clear();
        tempRef = null;
    }

    override protected string AssetPath
    {
        get
        {
            return "refDayTaskList";
        }
    }

    override protected void Add(string dt)
    {
        RefDayTask[] tmpArr = JsonConvert.DeserializeObject<RefDayTask[]>(dt);
        refList.AddRange(tmpArr);
    }

    override protected void AddKey(int _id)
    {
        tempRef = new RefDayTask();
        // The reward list must exist before AddValue appends to it. Rows coming through Add get
        // whatever list the JSON holds instead.
        tempRef.DayTaskRewardList = new List<string>();
        refList.Add(tempRef);
    }

    override protected void AddValue(string _name, JsonValue _value)
    {

        switch (_name)
        {
            case "DayTaskId":
                tempRef.DayTaskId = _value.GetInt();
                break;
            case "DayTaskIndex":
                tempRef.DayTaskIndex = _value.GetInt();
                break;
            case "DayTaskRewardList":
                // Splits on ';' and appends every piece, empty ones included: "101;102;" gives
                // "101", "102" and "". A second DayTaskRewardList value for the same row appends
                // more entries.
                string[] arr = _value.GetString().Split(';');
                foreach (var item in arr)
                {
                    tempRef.DayTaskRewardList.Add(item);
                }
                break;
            case "DayTaskTime":
                tempRef.DayTaskTime = _value.GetInt();
                break;
        }

    }



    public RefDayTask GetDayTaskByTaskId(int _taskId)
    {
        // Returns the first row with that DayTaskId, or null.
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].DayTaskId == _taskId)
            {
                return refList[i];
            }
        }
        return null;
    }

    public List<RefDayTask> GetDayTaskByDayIndex(int _dayIndex)
    {
        // Builds a new list, so refList itself is neither filtered nor reordered.
        List<RefDayTask> tempRefList = new List<RefDayTask>();
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].DayTaskIndex == _dayIndex)
            {
                tempRefList.Add(refList[i]);
            }
        }
        // Ascending by DayTaskId: ids 5, 2 and 9 for one day come back as 2, 5, 9. A day with no
        // tasks yields an empty list, not null.
        tempRefList.Sort(delegate(RefDayTask a, RefDayTask b)
        {
            return a.DayTaskId.CompareTo(b.DayTaskId);
        });

        return tempRefList;
    }

}


public class RefDayTask
{

    public int id;
    public int DayTaskId;
    public int DayTaskIndex;
    public List<string> DayTaskRewardList;
    public int DayTaskTime;

}

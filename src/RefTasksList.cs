/*
 * Holds task definitions as a singleton list, loaded from "RefTasksList". Add appends a JSON
 * array, while AddKey creates a row and its two lists for the AddValue calls that follow.
 * GetRefTasksById finds a row by TaskId.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class RefTasksList : BaseRefDataSingleton<RefTasksList>
{
    private RefTasks tempRef = null;
    public List<RefTasks> refList = new List<RefTasks>() { };

    /// <summary>
    /// Clears the rows and the row in progress, so a later load starts empty.
    /// </summary>
    public void InitLogout()
    {
        refList.Clear();
        tempRef = null;
    }

    protected override string AssetPath
    {
        get
        {
            return "RefTasksList";
        }
    }

    /// <summary>
    /// Rows from this path get their lists only if the JSON provides them.
    /// </summary>
    protected override void Add(string dt)
    {
        RefTasks[] dtList = JsonConvert.DeserializeObject<RefTasks[]>(dt);
        refList.AddRange(dtList);
    }

    /// <summary>
    /// Both lists must exist before AddValue runs, because the TaskReward and TaskLevelContent
    /// cases add to them.
    /// </summary>
    protected override void AddKey(int _id)
    {
        tempRef = new RefTasks();
        tempRef.RewardItemList = new List<string>();
        tempRef.levelList = new List<int>();
        refList.Add(tempRef);
        tempRef.id = _id;

    }

    protected override void AddValue(string _name, JsonValue _value)
    {
        switch (_name)
        {
            // Overwrites the id taken from the key.
            case "Id": tempRef.id = _value.GetInt(); break;

            case "TaskId": tempRef.TaskId = _value.GetInt(); break;

            case "TaskType": tempRef.TaskType = _value.GetInt(); break;
            case "TaskContent": tempRef.TaskContent = _value.GetString(); break;
            case "TaskName": tempRef.TaskName = _value.GetString(); break;
            case "TaskIcon": tempRef.TaskIcon = _value.GetString(); break;
            case "TaskDes": tempRef.TaskDes = _value.GetString(); break;
            case "TaskRefreshTime": tempRef.TaskRefreshTime = _value.GetInt(); break;
            // Splits on ';' and stores each piece unchanged; for example, "a;b" adds two entries.
            // A repeated field accumulates entries.
            case "TaskReward":
                string str = _value.GetString();
                string[] str2 = str.Split(';');
                foreach (var item in str2)
                {
                    tempRef.RewardItemList.Add(item);
                }
                break;
            // Splits on ':' and parses each piece with int.Parse; for example, "1:5:10" gives 1,
            // 5, 10. An empty or non-numeric piece throws FormatException.
            case "TaskLevelContent":
                string str3 = _value.GetString();
                string[] str4 = str3.Split(':');
                for (int i = 0; i < str4.Length; i++)
                {
                    tempRef.levelList.Add(int.Parse(str4[i]));
                }
                break;
            case "GameMode": tempRef.GameMode = _value.GetInt(); break;
            case "IsTeam": tempRef.IsTeam = _value.GetInt(); break;
        }
    }

    /// <summary>
    /// Matches TaskId rather than id and returns the first hit, or null when nothing matches.
    /// </summary>
    public RefTasks GetRefTasksById(int _id)
    {
        for (int i = 0; i < refList.Count; i++)
        {
            if (_id == refList[i].TaskId)
            {
                return refList[i];
            }
        }

        return null;
    }
}

/*
 * Holds task reward rows as a singleton list, loaded from "RefTaskRewardList". Rows come either as
 * a whole JSON array through Add, or one at a time through AddKey followed by AddValue calls that
 * fill the shared tempRef. GetTaskRewardById searches the list in order, and InitLogout empties
 * it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class RefTaskRewardList : BaseRefDataSingleton<RefTaskRewardList>
{
    /// <summary>
    /// Target of AddValue, set by the latest AddKey.
    /// </summary>
    private RefTaskReward tempRef = null;
    public List<RefTaskReward> refList = new List<RefTaskReward>();

    public void InitLogout()
    {
        refList.Clear();
        tempRef = null;
    }

    protected override string AssetPath
    {
        get
        {
            return "RefTaskRewardList";
        }
    }

    /// <summary>
    /// Appends to the existing rows, so a repeated load duplicates them.
    /// </summary>
    protected override void Add(string dt)
    {
        RefTaskReward[] dtList = JsonConvert.DeserializeObject<RefTaskReward[]>(dt);
        refList.AddRange(dtList);
    }

    /// <summary>
    /// Unlike the other tables, the key is not stored here, so id stays 0 for rows built this way.
    /// </summary>
    protected override void AddKey(int _id)
    {
        tempRef = new RefTaskReward();
        refList.Add(tempRef);
    }

    /// <summary>
    /// There is no "Id" case, so id is never set on this path; unknown names are ignored.
    /// </summary>
    protected override void AddValue(string _name, JsonValue _value)
    {
        switch (_name)
        {
            case "TaskRewardId": tempRef.TaskRewardId = _value.GetInt(); break;
            case "TaskRewardName": tempRef.TaskRewardName = _value.GetString(); break;
            case "TaskRewardIcon": tempRef.TaskRewardIcon = _value.GetString(); break;
            case "TaskTagetScore": tempRef.TaskTagetScore = _value.GetInt(); break;
            case "TaskRewardShow": tempRef.TaskRewardShow = _value.GetString(); break;
        }
    }

    /// <summary>
    /// Compares TaskRewardId, not id, and returns the first match, or null when no row matches.
    /// </summary>
    public RefTaskReward GetTaskRewardById(int _id)
    {
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].TaskRewardId == _id)
            {
                return refList[i];
            }
        }

        return null;
    }
}

/*
 * Plain task row. RewardItemList and levelList start as null here; RefTasksList.AddKey creates
 * them before any values are added.
 */
using System.Collections.Generic;

public class RefTasks
{
    public int id;
    public int TaskId;
    public int TaskType;
    public string TaskContent;
    public string TaskName;
    public string TaskIcon;
    public string TaskDes;
    public int TaskRefreshTime;
    public List<string> RewardItemList;
    public List<int> levelList;
    public int GameMode;
    public int IsTeam;
}

/// <summary>
/// Plain row of task reward data, filled by RefTaskRewardList and looked up by TaskRewardId.
/// </summary>
public class RefTaskReward
{
    public int id;
    public int TaskRewardId;
    public string TaskRewardName;
    public string TaskRewardIcon;
    public int TaskTagetScore;
    public string TaskRewardShow;
}

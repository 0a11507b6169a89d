/// <summary>
/// Three members numbered 0 to 2 in declaration order: Daily, Weekly, All.
/// </summary>
public enum WndRankTimeType
{
    Daily,
    Weekly,
    All,
}

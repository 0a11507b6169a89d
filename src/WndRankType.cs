/// <summary>
/// Five members numbered 0 to 4 in declaration order, with Rank first and Like last.
/// </summary>
public enum WndRankType
{
    Rank,
    Point,
    Win,
    Follower,
    Like
}

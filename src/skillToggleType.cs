/// <summary>
/// ALL is 0, and the five element names take 1 to 5 in declaration order.
/// </summary>
public enum skillToggleType
{
    ALL,
    FIRE,
    ICE,
    LIGHTNING,
    LIGHT,
    DARK,
}

/// <summary>
/// Six members numbered 0 to 5 in declaration order, from MAIN to Shop.
/// </summary>
public enum WndType
{
    MAIN,
    HERO,
    SKILL,
    SUMMON,
    FACE,
    Shop
}

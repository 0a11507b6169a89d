/// <summary>
/// Two members: FRIEND is 0 and LATELY is 1, by declaration order.
/// </summary>
public enum teamToggleType
{
    FRIEND,
    LATELY,
}

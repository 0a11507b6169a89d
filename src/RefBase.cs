/// <summary>
/// Abstract contract for reference data: a subclass supplies Init and reports through IsLoaded
/// whether its data is ready.
/// </summary>
public abstract class RefBase
{
    public abstract void Init();

    public abstract bool IsLoaded
    {
        get;
    }
}

/// <summary>
/// Abstract manager base with Init and Clear, plus a generic lazy singleton that creates its
/// instance through Activator on first access.
/// </summary>
public abstract class BaseMgr
{
    public abstract void Init();
    public abstract void Clear();
}

public class BaseMgrSingleton<T>
{
    private static T instance;
    public static T Instance
    {
        get
        {
            // The first read creates the instance with T's parameterless constructor; later reads
            // return the same object.
            if (instance == null)
            {
                instance = System.Activator.CreateInstance<T>();
            }

            return instance;
        }
    }
}

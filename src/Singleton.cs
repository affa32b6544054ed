/// <summary>
/// Lazily creates one T with its parameterless constructor on first access and returns that same
/// object afterwards.
/// </summary>
public class Singleton<T> where T : new()
{
    private static T instance = default(T);
    public Singleton() { }

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}

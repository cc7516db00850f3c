/// <summary>
/// 单例基类，首次访问时创建
/// </summary>
public class SingletonBase<T> where T : class, new()
{
    private static T instance;

    /// <summary>
    /// Creates T with its parameterless constructor on the first read and returns that same object
    /// afterward.
    /// </summary>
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

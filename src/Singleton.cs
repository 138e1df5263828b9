/// <summary>
/// Gives one shared T per type, made with new on the first read of instance and returned on every
/// later read.
/// </summary>
public class Singleton<T> where T : class, new()
{
    static T m_Instance = null;

    public static T instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new T();
            }
            return m_Instance;
        }
    }
}

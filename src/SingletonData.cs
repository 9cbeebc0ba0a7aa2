/// <summary>
/// Singleton made the first time Instance is read; a subclass sets itself up in OnInit, which the
/// constructor calls.
/// </summary>
public class SingletonData<T> where T : new()
{
    private static T _instance = new T();

    public static T Instance
    {
        get
        {
            return _instance;
        }
    }

    protected SingletonData()
    {
        this.OnInit();
    }

    protected virtual void OnInit()
    {
    }
}

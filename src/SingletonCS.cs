/// <summary>
/// Creates one T per closed generic type on the first Instance read, checking inside a lock on a
/// static object so that threads racing on that first read construct it there.
/// </summary>
public class SingletonCS<T>  where T : class, new()
{
    private static readonly object syslock = new object();  
    private static T _instance;
    public static T Instance
    {

        get
        {
            if (_instance == null)
            {
                lock (syslock)
                {
                    if (_instance == null)
                    {
                        _instance = new T();
                    }  
                } 
            }
           return _instance;
          
        }
       
    }
}

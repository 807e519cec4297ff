/// <summary>
/// Lazily loaded effectConfig table, shared by all callers.
/// </summary>
public class effectConfig
{
    private static volatile CSVReader _instance = null;
    private static readonly object lockHelper = new object();

    public static CSVReader Instance()
    {
        if (_instance == null)
        {
            lock (lockHelper)
            {
                if (_instance == null)
                    _instance = ConfigManager.GetCsvData("effectConfig");
            }
        }
        return _instance;
    }
}

/// <summary>
/// Lazily loaded level_lock table, shared by all callers.
/// </summary>
public class level_lock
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
                    _instance = ConfigManager.GetCsvData("level_lock");
            }
        }
        return _instance;
    }
}

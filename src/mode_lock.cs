/// <summary>
/// Lazily loaded mode_lock table, shared by all callers.
/// </summary>
public class mode_lock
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
                    _instance = ConfigManager.GetCsvData("mode_lock");
            }
        }
        return _instance;
    }
}

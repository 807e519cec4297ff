/// <summary>
/// Lazily loaded initial_info table, shared by all callers.
/// </summary>
public class initial_info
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
                    _instance = ConfigManager.GetCsvData("initial_info");
            }
        }
        return _instance;
    }
}

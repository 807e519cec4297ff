/// <summary>
/// Lazily loaded wpn_star table, shared by all callers.
/// </summary>
public class wpn_star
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
                    _instance = ConfigManager.GetCsvData("wpn_star");
            }
        }
        return _instance;
    }
}

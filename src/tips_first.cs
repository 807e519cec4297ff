/// <summary>
/// Lazily loaded tips_first table, shared by all callers.
/// </summary>
public class tips_first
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
                    _instance = ConfigManager.GetCsvData("tips_first");
            }
        }
        return _instance;
    }
}

/// <summary>
/// Lazily loaded announcement table, shared by all callers.
/// </summary>
public class announcement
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
                    _instance = ConfigManager.GetCsvData("announcement");
            }
        }
        return _instance;
    }
}

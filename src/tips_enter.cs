/// <summary>
/// Lazily loaded tips_enter table, shared by all callers.
/// </summary>
public class tips_enter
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
                    _instance = ConfigManager.GetCsvData("tips_enter");
            }
        }
        return _instance;
    }
}

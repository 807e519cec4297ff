/// <summary>
/// Lazily loaded level_title table, shared by all callers.
/// </summary>
public class level_title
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
                    _instance = ConfigManager.GetCsvData("level_title");
            }
        }
        return _instance;
    }
}

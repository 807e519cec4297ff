/// <summary>
/// Lazily loaded level_all table, shared by all callers.
/// </summary>
public class level_all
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
                    _instance = ConfigManager.GetCsvData("level_all");
            }
        }
        return _instance;
    }
}

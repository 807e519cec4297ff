/// <summary>
/// Lazily loaded golden_mode table, shared by all callers.
/// </summary>
public class golden_mode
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
                    _instance = ConfigManager.GetCsvData("golden_mode");
            }
        }
        return _instance;
    }
}

/// <summary>
/// Lazily loaded drop_bless table, shared by all callers.
/// </summary>
public class drop_bless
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
                    _instance = ConfigManager.GetCsvData("drop_bless");
            }
        }
        return _instance;
    }
}

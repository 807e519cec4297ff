/// <summary>
/// Lazily loaded drop table, shared by all callers.
/// </summary>
public class drop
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
                    _instance = ConfigManager.GetCsvData("drop");
            }
        }
        return _instance;
    }
}

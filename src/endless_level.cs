/// <summary>
/// Lazily loaded endless_level table, shared by all callers.
/// </summary>
public class endless_level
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
                    _instance = ConfigManager.GetCsvData("endless_level");
            }
        }
        return _instance;
    }
}

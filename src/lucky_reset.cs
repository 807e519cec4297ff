/// <summary>
/// Lazily loaded lucky_reset table, shared by all callers.
/// </summary>
public class lucky_reset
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
                    _instance = ConfigManager.GetCsvData("lucky_reset");
            }
        }
        return _instance;
    }
}

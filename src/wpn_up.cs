/// <summary>
/// Lazily loaded wpn_up table, shared by all callers.
/// </summary>
public class wpn_up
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
                    _instance = ConfigManager.GetCsvData("wpn_up");
            }
        }
        return _instance;
    }
}

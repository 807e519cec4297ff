/// <summary>
/// Lazily loaded item_use table, shared by all callers.
/// </summary>
public class item_use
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
                    _instance = ConfigManager.GetCsvData("item_use");
            }
        }
        return _instance;
    }
}

/// <summary>
/// Lazily loaded item_shop table, shared by all callers.
/// </summary>
public class item_shop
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
                    _instance = ConfigManager.GetCsvData("item_shop");
            }
        }
        return _instance;
    }
}

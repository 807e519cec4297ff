/// <summary>
/// Lazily loaded uac_prefab table, shared by all callers.
/// </summary>
public class uac_prefab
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
                    _instance = ConfigManager.GetCsvData("uac_prefab");
            }
        }
        return _instance;
    }
}

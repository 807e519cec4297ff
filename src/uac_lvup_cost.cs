/// <summary>
/// Lazily loaded uac_lvup_cost table, shared by all callers.
/// </summary>
public class uac_lvup_cost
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
                    _instance = ConfigManager.GetCsvData("uac_lvup_cost");
            }
        }
        return _instance;
    }
}

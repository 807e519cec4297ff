/// <summary>
/// Lazily loaded pvp_rule table, shared by all callers.
/// </summary>
public class pvp_rule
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
                    _instance = ConfigManager.GetCsvData("pvp_rule");
            }
        }
        return _instance;
    }
}

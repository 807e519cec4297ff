/// <summary>
/// Lazily loaded tips_pvp table, shared by all callers.
/// </summary>
public class tips_pvp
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
                    _instance = ConfigManager.GetCsvData("tips_pvp");
            }
        }
        return _instance;
    }
}

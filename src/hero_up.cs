/// <summary>
/// Lazily loaded hero_up table, shared by all callers.
/// </summary>
public class hero_up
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
                    _instance = ConfigManager.GetCsvData("hero_up");
            }
        }
        return _instance;
    }
}

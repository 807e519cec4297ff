/// <summary>
/// Lazily loaded boss_ui table, shared by all callers.
/// </summary>
public class boss_ui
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
                    _instance = ConfigManager.GetCsvData("boss_ui");
            }
        }
        return _instance;
    }
}

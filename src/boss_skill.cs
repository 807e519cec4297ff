/// <summary>
/// Lazily loaded boss_skill table, shared by all callers.
/// </summary>
public class boss_skill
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
                    _instance = ConfigManager.GetCsvData("boss_skill");
            }
        }
        return _instance;
    }
}

/// <summary>
/// Lazily loaded endless_reward table, shared by all callers.
/// </summary>
public class endless_reward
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
                    _instance = ConfigManager.GetCsvData("endless_reward");
            }
        }
        return _instance;
    }
}

/// <summary>
/// Lazily loaded online_time_reward table, shared by all callers.
/// </summary>
public class online_time_reward
{
    private static volatile CSVReader _instance = null;
    private static readonly object lockHelper = new object();

    public static CSVReader Instance()
    {
        if (_instance == null)
        {
            lock (lockHelper)
            {
                // This second check stops a thread that waited on the lock from loading the table
                // a second time.
                if (_instance == null)
                    _instance = ConfigManager.GetCsvData("online_time_reward");
            }
        }
        // A null result from GetCsvData is returned as is and loaded again on the next call.
        return _instance;
    }
}

/// <summary>
/// Lazily loaded active_collect_local table, shared by all callers.
/// </summary>
public class active_collect_local
{
    /// <summary>
    /// Volatile so a thread reading outside the lock sees the table once another thread has stored
    /// it.
    /// </summary>
    private static volatile CSVReader _instance = null;
    private static readonly object lockHelper = new object();

    public static CSVReader Instance()
    {
        if (_instance == null)
        {
            lock (lockHelper)
            {
                // Checked again under the lock, since another thread may have loaded the table
                // between the first check and the lock.
                if (_instance == null)
                    _instance = ConfigManager.GetCsvData("active_collect_local");
            }
        }
        return _instance;
    }
}

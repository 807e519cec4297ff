/// <summary>
/// Lazily loaded active_mission table, shared by all callers.
/// </summary>
public class active_mission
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
                    _instance = ConfigManager.GetCsvData("active_mission");
            }
        }
        return _instance;
    }
}

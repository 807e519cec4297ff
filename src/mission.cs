/// <summary>
/// Lazily loaded mission table, shared by all callers.
/// </summary>
public class mission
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
                    _instance = ConfigManager.GetCsvData("mission");
            }
        }
        return _instance;
    }
}

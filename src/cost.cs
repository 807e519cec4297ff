/// <summary>
/// Lazily loaded cost table, shared by all callers.
/// </summary>
public class cost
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
                    _instance = ConfigManager.GetCsvData("cost");
            }
        }
        return _instance;
    }
}

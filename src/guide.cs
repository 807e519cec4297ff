/// <summary>
/// Lazily loaded guide table, shared by all callers.
/// </summary>
public class guide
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
                    _instance = ConfigManager.GetCsvData("guide");
            }
        }
        return _instance;
    }
}

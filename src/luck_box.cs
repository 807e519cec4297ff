/// <summary>
/// Lazily loaded luck_box table, shared by all callers.
/// </summary>
public class luck_box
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
                    _instance = ConfigManager.GetCsvData("luck_box");
            }
        }
        return _instance;
    }
}

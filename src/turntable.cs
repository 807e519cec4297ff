/// <summary>
/// Lazily loaded turntable table, shared by all callers.
/// </summary>
public class turntable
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
                    _instance = ConfigManager.GetCsvData("turntable");
            }
        }
        return _instance;
    }
}

/// <summary>
/// Lazily loaded uac_pupils table, shared by all callers.
/// </summary>
public class uac_pupils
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
                    _instance = ConfigManager.GetCsvData("uac_pupils");
            }
        }
        return _instance;
    }
}

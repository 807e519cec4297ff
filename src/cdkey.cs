/// <summary>
/// Lazily loaded cdkey table (the CD keys and what each grants), shared by all callers.
/// </summary>
public class cdkey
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
                    _instance = ConfigManager.GetCsvData("cdkey");
            }
        }
        return _instance;
    }
}

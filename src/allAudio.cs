/// <summary>
/// Lazily loaded allAudio table, shared by all callers.
/// </summary>
public class allAudio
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
                    _instance = ConfigManager.GetCsvData("allAudio");
            }
        }
        return _instance;
    }
}

/// <summary>
/// Lazily loaded defense table, shared by all callers.
/// </summary>
public class defense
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
                    _instance = ConfigManager.GetCsvData("defense");
            }
        }
        return _instance;
    }
}

/// <summary>
/// Lazily loaded ranking_list table, shared by all callers.
/// </summary>
public class ranking_list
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
                    _instance = ConfigManager.GetCsvData("ranking_list");
            }
        }
        return _instance;
    }
}

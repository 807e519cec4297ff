/// <summary>
/// Lazily loaded PVP_points table, shared by all callers.
/// </summary>
public class PVP_points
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
                    _instance = ConfigManager.GetCsvData("PVP_points");
            }
        }
        return _instance;
    }
}

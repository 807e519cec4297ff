/// <summary>
/// Lazily loaded guide_compatible table, shared by all callers.
/// </summary>
public class guide_compatible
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
                    _instance = ConfigManager.GetCsvData("guide_compatible");
            }
        }
        return _instance;
    }
}

/// <summary>
/// Lazily loaded endless_scene table, shared by all callers.
/// </summary>
public class endless_scene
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
                    _instance = ConfigManager.GetCsvData("endless_scene");
            }
        }
        return _instance;
    }
}

/// <summary>
/// Lazily loaded scene_item table, shared by all callers.
/// </summary>
public class scene_item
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
                    _instance = ConfigManager.GetCsvData("scene_item");
            }
        }
        return _instance;
    }
}

/// <summary>
/// Lazily loaded equip_up table, shared by all callers.
/// </summary>
public class equip_up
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
                    _instance = ConfigManager.GetCsvData("equip_up");
            }
        }
        return _instance;
    }
}

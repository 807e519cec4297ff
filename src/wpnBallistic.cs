/// <summary>
/// Lazily loaded wpnBallistic table, shared by all callers.
/// </summary>
public class wpnBallistic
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
                    _instance = ConfigManager.GetCsvData("wpnBallistic");
            }
        }
        return _instance;
    }
}

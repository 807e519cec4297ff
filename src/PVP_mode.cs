/// <summary>
/// The PVP_mode table (one row per PVP type: kills to win, PVP_kill, and time limit, PVP_time),
/// loaded once and shared.
/// </summary>
public class PVP_mode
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
                    _instance = ConfigManager.GetCsvData("PVP_mode");
            }
        }
        return _instance;
    }
}

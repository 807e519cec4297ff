/// <summary>
/// Lazily loads the MultiLanguage table through ConfigManager under a double-checked lock and gives
/// every caller the same cached CSVReader.
/// </summary>
public class MultiLanguage
{


    public MultiLanguage()
    {

    }
    private static volatile CSVReader _instance = null;
    private static readonly object lockHelper = new object();

    public static CSVReader Instance()
    {

        if (_instance == null)
        {
            lock (lockHelper)
            {
                if (_instance == null)
                    _instance = ConfigManager.GetCsvData("MultiLanguage");
            }
        }

        return _instance;
    }
}

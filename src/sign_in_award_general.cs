/// <summary>
/// Lazily loaded sign_in_award_general table, shared by all callers.
/// </summary>
public class sign_in_award_general
{
    /// <summary>
    /// Volatile, so a caller that skips the lock still sees the table once it has been stored.
    /// </summary>
    private static volatile CSVReader _instance = null;
    private static readonly object lockHelper = new object();

    public static CSVReader Instance()
    {
        if (_instance == null)
        {
            lock (lockHelper)
            {
                // Checking again under the lock keeps two first callers from both loading the
                // table.
                if (_instance == null)
                    _instance = ConfigManager.GetCsvData("sign_in_award_general");
            }
        }
        return _instance;
    }
}

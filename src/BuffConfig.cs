/*
 * Gives shared, lazy access to the "BuffConfig" table, fetched from ConfigManager on first use and
 * then cached.
 */
using UnityEngine;

public class BuffConfig 
{
    public BuffConfig()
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
                // Rechecked inside the lock so two threads that both pass the outer test fetch the
                // table only once.
                if (_instance == null)
                    _instance = ConfigManager.GetCsvData("BuffConfig");
            }
        }


        return _instance;
    }


}

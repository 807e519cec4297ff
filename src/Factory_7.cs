/*
 * Returns the "Factory_7" table reader, loading it through ConfigManager on the first request. A
 * null result leaves the field empty, so the next call tries again.
 */
using UnityEngine;

public class Factory_7 
{
    public Factory_7()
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
                    _instance = ConfigManager.GetCsvData("Factory_7");
            }
        }


        return _instance;
    }
}

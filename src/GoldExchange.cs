/*
 * Double-checked lazy singleton for the "GoldExchange" table. The outer null test avoids locking
 * once the table is loaded, and the inner one prevents a second fetch when threads contend.
 */
using UnityEngine;

public class GoldExchange 
{

    public GoldExchange()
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
                    _instance = ConfigManager.GetCsvData("GoldExchange");
            }
        }
       

        return _instance;
    }

}

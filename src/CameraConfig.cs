/*
 * Caches the "CameraConfig" CSVReader obtained from ConfigManager the first time Instance is
 * called. Later calls skip the lock because the field is already set.
 */
using UnityEngine;

public class CameraConfig 
{
    public CameraConfig()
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
                    _instance = ConfigManager.GetCsvData("CameraConfig");
            }
        }
     

        return _instance;
    }
    
}

/*
 * Start only touches GuideManager's singleton. Init holds a package integrity check that does
 * nothing in the editor. Elsewhere it instantiates the common/Crc prefab as a child and compares
 * the CRC of classes.dex in the installed package with the value stored on the prefab's GameCrc
 * component. On a mismatch or any exception it quits the application one second later.
 */
using UnityEngine;
using System;

public class GameStart : MonoBehaviour {
    /// <summary>
    /// Receives a readable comparison text in Init.
    /// </summary>
    private string str="crc is";

	void Start () {
        GuideManager.Instance();      
    }

    private void Init()
    {
        if(Application.isEditor)
            return;

        GameObject obj = Instantiate(Resources.Load<GameObject>("common/Crc")) as GameObject;
        obj.name = "CRC";
        obj.transform.SetParent(this.transform);

        GameCrc gameCrc = obj.GetComponent<GameCrc>();
        try
        {
            uint crc_Value = MgLib.CheckCrcInAPK(Application.dataPath, "classes.dex");
            // The stored value is parsed with NumberStyles.Number. A parse failure lands in the
            // catch block and also leads to quitting.
            uint checkCrc = uint.Parse(gameCrc.m_crcValue, System.Globalization.NumberStyles.Number);

            if (checkCrc == crc_Value)
            {
                Debug.Log(" 0 1 0 1 0 .");
                this.str = "crc is: " + crc_Value.ToString("X2") + " equals: " + checkCrc.ToString("X2");
            }
            else
            {
                this.str = "crc is: " + crc_Value.ToString("X2") + " not equals" + checkCrc.ToString("X2");
                TimerUtil.In(1f, DestroySelf);
                
            }
        } catch (Exception e) {
            Debug.Log(e.ToString());
            TimerUtil.In(1f, DestroySelf);
        }      
    }

    private void DestroySelf()
    {
        Application.Quit();
    }
}

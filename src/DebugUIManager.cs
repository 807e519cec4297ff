/*
 * Maps debug control names to camera tuning values by the digit "1" to "6" found in the name. Both
 * methods look up "CameraRoot" or "Main Camera" by name on every call, so those objects must exist
 * in the scene. The getter returns the unit value for the first matching digit. The setter writes
 * every field whose digit appears in the name.
 */
using UnityEngine;

public class DebugUIManager : MonoBehaviour
{

    // Use this for initialization

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public static string GetEditorDefaultInfo(string name)
    {
        // Digits are tested in order and the first match wins, e.g. "Text_12" returns the speed
        // unit for 1. Digits 2 and 3 read the same FOV unit, and 4 and 5 the same angle unit. A
        // name with none of the digits returns an empty string.
        if (name.Contains("1"))
        {
            float value1 = GameObject.Find("CameraRoot").GetComponent<CameraRootController>().GetSpeedUnit();
            return value1.ToString();
        }
        else if (name.Contains("2"))
        {
            float value1 = GameObject.Find("Main Camera").GetComponent<FPSCameraController>().GetFovUnit();
            return value1.ToString();
        }
        else if (name.Contains("3"))
        {
            float value1 = GameObject.Find("Main Camera").GetComponent<FPSCameraController>().GetFovUnit();
            return value1.ToString();
        }
        else if (name.Contains("4"))
        {
            float value1 = GameObject.Find("CameraRoot").GetComponent<CameraRootController>().GetAngleUnit();
            return value1.ToString();
        }
        else if (name.Contains("5"))
        {
            float value1 = GameObject.Find("CameraRoot").GetComponent<CameraRootController>().GetAngleUnit();
            return value1.ToString();
        }
        else if (name.Contains("6"))
        {
            return GameObject.Find("Main Camera").GetComponent<FPSCameraController>().GetSmoothUnit().ToString();
        }
        return string.Empty;
    }

    /// <summary>
    /// Each test here is independent, so a name holding several digits sets several values. Values
    /// for 2 to 5 are truncated by the int cast, e.g. 45.7 becomes 45.
    /// </summary>
    public static void SetGameInfo(string name, float value)
    {
        if (name.Contains("1"))
        {
            GameObject.Find("CameraRoot").GetComponent<CameraRootController>().CameraMoveSpeed = value;
        }

        if (name.Contains("2"))
        {
            GameObject.Find("Main Camera").GetComponent<FPSCameraController>().maxFov = (int)value;
        }

        if (name.Contains("3"))
        {

            GameObject.Find("Main Camera").GetComponent<FPSCameraController>().minFov = (int)value;
        }

        if (name.Contains("4"))
        {
            GameObject.Find("CameraRoot").GetComponent<CameraRootController>().m_DownAngle = (int)value;
        }
        if (name.Contains("5"))
        {
            GameObject.Find("CameraRoot").GetComponent<CameraRootController>().m_UpAngle = (int)value;
        }
        if (name.Contains("6"))
        {
            GameObject.Find("Main Camera").GetComponent<FPSCameraController>().SetSmooth(value);
        }
    }
}

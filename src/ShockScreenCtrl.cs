using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Whole-screen shakes by id. While any shake is on, the main camera is moved a little around its
/// place every frame; when the last one is removed the camera goes back. Mode 0 is the normal
/// shake, higher modes shake harder.
/// </summary>
public class ShockScreenCtrl : MonoBehaviour
{
    private const float AMPLITUDE = 0.05f;

    private static ShockScreenCtrl m_instance;

    private Dictionary<uint, int> m_shocks = new Dictionary<uint, int>();
    private Transform m_camera;
    private Vector3 m_cameraPos;

    public static ShockScreenCtrl Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject go = new GameObject("ShockScreenCtrl");
                Object.DontDestroyOnLoad(go);
                m_instance = go.AddComponent<ShockScreenCtrl>();
            }
            return m_instance;
        }
    }

    public void AddShock(uint id, int mode)
    {
        if (m_shocks.Count == 0 && Camera.main != null)
        {
            m_camera = Camera.main.transform;
            m_cameraPos = m_camera.localPosition;
        }
        m_shocks[id] = mode;
    }

    public void RemoveShock(uint id)
    {
        m_shocks.Remove(id);
        if (m_shocks.Count == 0 && m_camera != null)
        {
            m_camera.localPosition = m_cameraPos;
            m_camera = null;
        }
    }

    private void Update()
    {
        if (m_shocks.Count == 0 || m_camera == null)
        {
            return;
        }
        int strength = 0;
        foreach (int mode in m_shocks.Values)
        {
            strength = Mathf.Max(strength, mode);
        }
        m_camera.localPosition = m_cameraPos + Random.insideUnitSphere * AMPLITUDE * (strength + 1);
    }
}

using UnityEngine;

/// <summary>
/// The muzzle flash shown in front of the camera while the helicopter gun fires: when enabled it
/// shows for a short flash, then turns itself off again.
/// </summary>
public class HelicopterFlashAnimation : MonoBehaviour
{
    public float m_flashTime = 0.1f;

    private float m_time;

    public void SetScriptEnable(bool _value)
    {
        enabled = _value;
        gameObject.SetActive(_value);
        m_time = m_flashTime;
    }

    void Update()
    {
        m_time -= Time.deltaTime;
        if (m_time <= 0f)
        {
            gameObject.SetActive(false);
            enabled = false;
        }
    }
}

using UnityEngine;

/// <summary>
/// One muzzle flash below a MuzzleFlashOwer: shown by the owner on a shot, it hides itself again
/// after a short flash.
/// </summary>
public class MuzzleFlash : MonoBehaviour
{
    public float m_showTime = 0.05f;

    private float m_time;

    void OnEnable()
    {
        m_time = m_showTime;
    }

    void Update()
    {
        m_time -= Time.deltaTime;
        if (m_time <= 0f)
        {
            gameObject.SetActive(false);
        }
    }
}

using UnityEngine;

/// <summary>
/// The crosshair of the vehicle gun ("Crosshair/VehicleCrosshair"): each shot widens it, and it
/// shrinks back to its own size between shots.
/// </summary>
public class VehicleAim : MonoBehaviour
{
    public float m_fireScale = 1.3f;
    public float m_recoverSpeed = 3f;

    private Vector3 m_baseScale = Vector3.one;

    void Awake()
    {
        m_baseScale = transform.localScale;
    }

    public void FireEffect()
    {
        transform.localScale = m_baseScale * m_fireScale;
    }

    void Update()
    {
        transform.localScale = Vector3.Lerp(transform.localScale, m_baseScale, Mathf.Clamp01(m_recoverSpeed * Time.deltaTime));
    }
}

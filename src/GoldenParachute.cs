using UnityEngine;

/// <summary>
/// A gold-mode parachute target: drifts down at m_speed units per second and goes back to the pool
/// once it reaches m_height (the ground). Initialize must run first.
/// </summary>
public class GoldenParachute : MonoBehaviour
{
    Transform trans;

    float m_speed;
    float m_height;

    void Awake()
    {
        trans = transform;
    }

    public void Initialize(float _speed, float _height)
    {
        m_speed = _speed;
        m_height = _height;
    }

    void Update()
    {
        trans.position = new Vector3(trans.position.x, trans.position.y - m_speed * Time.deltaTime, trans.position.z);
        if (trans.position.y <= m_height)
        {
            ResoucesLoading.Instance.Remove(transform);
        }
    }
}

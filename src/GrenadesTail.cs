using UnityEngine;

/// <summary>
/// The trail of a thrown grenade: on from the throw, off when the grenade goes back to the pool.
/// </summary>
public class GrenadesTail : MonoBehaviour
{
    public void Fire(bool _value)
    {
        gameObject.SetActive(_value);
        if (_value)
        {
            ParticleSystem ps = GetComponent<ParticleSystem>();
            if (ps != null)
            {
                ps.Play();
            }
        }
    }
}

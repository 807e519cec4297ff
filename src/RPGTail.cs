using UnityEngine;

/// <summary>
/// The smoke trail of a rocket: on while the rocket flies, off in the launcher and in the pool.
/// </summary>
public class RPGTail : MonoBehaviour
{
    public void SetActivity(bool _value)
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

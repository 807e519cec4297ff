using UnityEngine;

/// <summary>
/// A plain damageable scene object: it takes hits (DAMAGE) until its health is gone and is then
/// hidden. Health is full again whenever it is shown.
/// </summary>
public class BaseDamage : MonoBehaviour
{
    public float m_MaxHealth = 1.0f;

    protected float m_CurrentHealth = 1.0f;

    void Awake()
    {
        ColliderCache.Instance.Add(gameObject, gameObject);
    }

    void OnEnable()
    {
        vp_TargetEvent<DamageInfo>.Register(gameObject, EventName.DAMAGE, Damage);
        m_CurrentHealth = m_MaxHealth;
    }

    void OnDisable()
    {
        vp_TargetEvent<DamageInfo>.Unregister(gameObject, EventName.DAMAGE, Damage);
    }

    public virtual void Damage(DamageInfo damage)
    {
        if (m_CurrentHealth <= 0f || damage.DamageF <= 0f)
        {
            return;
        }
        m_CurrentHealth = Mathf.Max(m_CurrentHealth - damage.DamageF, 0f);
        if (m_CurrentHealth <= 0f)
        {
            Die();
        }
    }

    protected virtual void Die()
    {
        gameObject.SetActive(false);
    }
}

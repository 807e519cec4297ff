using UnityEngine;

/// <summary>
/// Added to an enemy hit by a bullet of a weapon with a buff (RealBullet): each DEBUFF_CREATE
/// (the buff's damage, the buff id) deals that damage once a second for m_tickCount seconds; a
/// new buff of the same id starts the count again.
/// </summary>
public class DebufDamage : MonoBehaviour
{
    public int m_tickCount = 3;
    public float m_tickTime = 1f;

    private DamageInfo m_damage;
    private int m_ticksLeft;
    private float m_time;

    void Awake()
    {
        vp_TargetEvent<DamageInfo, object>.Register(gameObject, EventName.DEBUFF_CREATE, DebuffCreate);
    }

    void OnDestroy()
    {
        vp_TargetEvent<DamageInfo, object>.Unregister(gameObject, EventName.DEBUFF_CREATE, DebuffCreate);
    }

    private void DebuffCreate(DamageInfo _damage, object _buffId)
    {
        m_damage = _damage;
        m_ticksLeft = m_tickCount;
        m_time = m_tickTime;
    }

    void Update()
    {
        if (m_ticksLeft <= 0 || m_damage == null)
        {
            return;
        }
        m_time -= Time.deltaTime;
        if (m_time > 0f)
        {
            return;
        }
        m_time += m_tickTime;
        m_ticksLeft--;
        EnemyModel model = GetComponent<EnemyModel>();
        if (model != null && model.Enemy_CurrentHp <= 0f)
        {
            m_ticksLeft = 0;
            return;
        }
        vp_TargetEvent<DamageInfo>.Send(gameObject, EventName.DAMAGE, m_damage, vp_TargetEventOptions.DontRequireReceiver);
    }
}

using UnityEngine;

/// <summary>
/// A bomb of the big skill (PlaySkills, pool "AvatarBomb"). CREATE_AVATARBOMB gives it the damage
/// type, the item (901) and the ground point below it: it falls there, blows up through the
/// ExplosionDamage beside it (EXPLOSION_CREATE) and goes back to the pool.
/// </summary>
public class AvatarBomb : MonoBehaviour
{
    private const float c_fallSpeed = 20f;

    private DamageInfo.DamageType m_damageType;
    private ItemUseData m_itemData;
    private Vector3 m_target;
    private bool m_isFalling;

    void Awake()
    {
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData, Vector3>.Register(gameObject, EventName.CREATE_AVATARBOMB, Create);
    }

    void OnDestroy()
    {
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData, Vector3>.Unregister(gameObject, EventName.CREATE_AVATARBOMB, Create);
    }

    private void Create(DamageInfo.DamageType _damageType, ItemUseData _itemData, Vector3 _target)
    {
        m_damageType = _damageType;
        m_itemData = _itemData;
        m_target = _target;
        m_isFalling = true;
    }

    void Update()
    {
        if (!m_isFalling)
        {
            return;
        }
        transform.position = Vector3.MoveTowards(transform.position, m_target, c_fallSpeed * Time.deltaTime);
        if (Vector3.Distance(transform.position, m_target) < 0.01f)
        {
            m_isFalling = false;
            vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(gameObject, EventName.EXPLOSION_CREATE, m_damageType, m_itemData, vp_TargetEventOptions.DontRequireReceiver);
            ResoucesLoading.Instance.Remove(transform);
        }
    }
}

using UnityEngine;

/// <summary>
/// A supply crate in the battle scene (pool "sceneSupplies"): the first hit that does damage
/// breaks it and gives the player m_itemCount of item m_itemId; then it goes back to the pool.
/// </summary>
public class sceneSuppliesDrop : MonoBehaviour
{
    public int m_itemId = 403;
    public int m_itemCount = 1;

    private bool m_isBroken = false;

    void Awake()
    {
        ColliderCache.Instance.Add(gameObject, gameObject);
    }

    void OnEnable()
    {
        m_isBroken = false;
        vp_TargetEvent<DamageInfo>.Register(gameObject, EventName.DAMAGE, Damage);
    }

    void OnDisable()
    {
        vp_TargetEvent<DamageInfo>.Unregister(gameObject, EventName.DAMAGE, Damage);
    }

    private void Damage(DamageInfo damage)
    {
        if (m_isBroken || damage.DamageF <= 0f)
        {
            return;
        }
        m_isBroken = true;
        GameDefine.ObjectInfo info = new GameDefine.ObjectInfo();
        info.objectType = GameDefine.EN_ObjectType.ObjectItem;
        info.objectId = m_itemId;
        info.objectNum = m_itemCount;
        AddObjectManager.Instance.AddObjectByObjectInfo(info, 0);
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        ResoucesLoading.Instance.Remove(transform);
    }
}

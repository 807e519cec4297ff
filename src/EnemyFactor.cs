using UnityEngine;

/// <summary>
/// Added to every enemy: when the enemy's data is set (SET_ENEMY_OTHER_DATA) its health and attack
/// are multiplied by the factors (1 leaves them as the tables give them).
/// </summary>
public class EnemyFactor : MonoBehaviour
{
    public float m_hpFactor = 1f;
    public float m_atkFactor = 1f;

    void Awake()
    {
        vp_TargetEvent<EnemyModel>.Register(gameObject, EventName.SET_ENEMY_OTHER_DATA, SetOtherData);
    }

    void OnDestroy()
    {
        vp_TargetEvent<EnemyModel>.Unregister(gameObject, EventName.SET_ENEMY_OTHER_DATA, SetOtherData);
    }

    private void SetOtherData(EnemyModel _model)
    {
        if (m_hpFactor != 1f)
        {
            _model.enemy_HP *= m_hpFactor;
            _model.Enemy_CurrentHp = _model.enemy_HP;
        }
        if (m_atkFactor != 1f)
        {
            _model.enemy_atk *= m_atkFactor;
        }
    }
}

using UnityEngine;

/// <summary>
/// On a collider part of the player: hits it takes (DAMAGE) go to the player object, whose
/// DamageHandler counts them.
/// </summary>
public class PlayerDamage : MonoBehaviour
{
    void Awake()
    {
        // The player is the damage root of all its parts, so a blast reaching several parts hits
        // the player once (BattleUtil.AttackMulti counts roots).
        PlayerData player = GetComponentInParent<PlayerData>();
        ColliderCache.Instance.Add(gameObject, player != null ? player.gameObject : gameObject);
    }

    void OnEnable()
    {
        vp_TargetEvent<DamageInfo>.Register(gameObject, EventName.DAMAGE, Damage);
    }

    void OnDisable()
    {
        vp_TargetEvent<DamageInfo>.Unregister(gameObject, EventName.DAMAGE, Damage);
    }

    private void Damage(DamageInfo damage)
    {
        PlayerData playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        if (playerData != null && playerData.gameObject != gameObject)
        {
            vp_TargetEvent<DamageInfo>.Send(playerData.gameObject, EventName.DAMAGE, damage, vp_TargetEventOptions.DontRequireReceiver);
        }
    }
}

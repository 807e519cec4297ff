using UnityEngine;

/// <summary>
/// On explosive objects (grenades, rockets, fire bombs, barrels): the blast they announce with
/// EXPLOSION_CREATE (damage type and item) or PVP_EXPLOSION_CREATE (with the attacker) hits every
/// damageable root within the item's range (Item_range) once, through BattleUtil.AttackMulti.
/// Explosions of the player hurt the enemies' side, the others the player's side (in PVP both).
/// Without an attacker the item itself is the source of the damage.
/// </summary>
public class ExplosionDamage : MonoBehaviour
{
    void Awake()
    {
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Register(gameObject, EventName.EXPLOSION_CREATE, Explode);
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData, object>.Register(gameObject, EventName.PVP_EXPLOSION_CREATE, Explode);
    }

    void OnDestroy()
    {
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Unregister(gameObject, EventName.EXPLOSION_CREATE, Explode);
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData, object>.Unregister(gameObject, EventName.PVP_EXPLOSION_CREATE, Explode);
    }

    private void Explode(DamageInfo.DamageType type, ItemUseData item)
    {
        Explode(type, item, null);
    }

    private void Explode(DamageInfo.DamageType type, ItemUseData item, object attackSource)
    {
        if (item == null)
        {
            return;
        }
        int layerMask;
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP || GameModeManager.Instance.IsAdPvpMode())
        {
            layerMask = Layers.Mask.BulletBlockers;
        }
        else
        {
            layerMask = DamageInfo.IsHurtFromPlayer(type) || type == DamageInfo.DamageType.OilExplosion ? Layers.Mask.PlayerBlockers : Layers.Mask.EnemyBlockers;
        }
        DamageInfo damage = new DamageInfo(attackSource ?? item, type, transform, 0f);
        BattleUtil.AttackMulti(damage, item.Item_range, layerMask, null);
    }
}

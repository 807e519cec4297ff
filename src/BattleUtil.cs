using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hit tests and attack values of the battle. The Attack* methods find what a shot, a melee blow
/// or a blast reaches on the given layers, store the hit in the DamageInfo and send DAMAGE to the
/// damage root of each object hit (a player's bullet on an enemy also shows the crosshair's hit
/// marker: PLAYER_GUN_ENEMY). GetAttackStu works out the attack of a damage from its source:
/// the player's weapon (with critical hits and a head-shot weight), an enemy's attack, a cannon's
/// weapon or an item's damage range; a damage that already carries a value keeps it.
/// </summary>
public class BattleUtil
{
    /// <summary>Attack of one hit: final damage = max(attack - defence, 1) * attackWeight * critDamage.</summary>
    public class AttackStu
    {
        public int Iscrit = 0;
        public float attack = 0f;
        public float attackWeight = 1f;
        public float critDamage = 1f;
    }

    private const float CRIT_DAMAGE = 2f;
    private const float HEAD_WEIGHT = 1.5f;
    private const float LIMB_WEIGHT = 0.8f;

    private static BattleUtil m_instance;

    public static BattleUtil Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new BattleUtil();
            }
            return m_instance;
        }
    }

    public void GetAttackStu(DamageInfo damage, AttackStu attackStu)
    {
        attackStu.Iscrit = 0;
        attackStu.attack = damage.DamageF;
        attackStu.attackWeight = 1f;
        attackStu.critDamage = 1f;
        if (damage.DamageF > 0f || damage.AttackSource == null)
        {
            return;
        }
        object source = damage.AttackSource;
        bool isBullet = damage.Type == DamageInfo.DamageType.PlayerBullet || damage.Type == DamageInfo.DamageType.EnemyBullet || damage.Type == DamageInfo.DamageType.PartnerBullet;
        if (source is PlayerData)
        {
            PlayerData player = (PlayerData)source;
            if (isBullet)
            {
                attackStu.attack = player.WeaponData != null ? player.WeaponData.Weapon_fire_power : 0f;
                float crit = (player.WeaponData != null ? player.WeaponData.Weapon_crit : 0f) + (player.HeroData1 != null ? (float)player.HeroData1.hero_total_crit : 0f);
                if (Random.value < crit)
                {
                    attackStu.Iscrit = 1;
                    attackStu.critDamage = CRIT_DAMAGE;
                }
                attackStu.attackWeight = HitWeight(damage);
            }
            else
            {
                // A rocket's blast is the RPG's (item 402), any other the grenade's (item 401).
                bool rocket = damage.AttackItem != null && damage.AttackItem.GetComponent<RPGProjectile>() != null;
                ItemUseData item = damage.Type == DamageInfo.DamageType.PlayerExplosion ? (rocket ? player.ItemData2 : player.ItemData1) : null;
                attackStu.attack = ItemAttack(item);
            }
        }
        else if (source is EnemyModel)
        {
            EnemyModel enemy = (EnemyModel)source;
            if (isBullet || damage.Type == DamageInfo.DamageType.EnemyHand || damage.Type == DamageInfo.DamageType.EnemyAxe)
            {
                attackStu.attack = enemy.enemy_atk;
            }
            else
            {
                attackStu.attack = ItemAttack(enemy.ItemData) * Mathf.Max((float)enemy.Item_power, 1f);
            }
        }
        else if (source is Cannon)
        {
            Cannon cannon = (Cannon)source;
            attackStu.attack = cannon.WeaponData != null ? (float)cannon.WeaponData.Weapon_fire_power : 0f;
        }
        else if (source is ItemUseData)
        {
            attackStu.attack = ItemAttack((ItemUseData)source);
        }
    }

    private static float ItemAttack(ItemUseData item)
    {
        if (item == null)
        {
            return 0f;
        }
        float factor = (float)item.AddFactor > 0f ? (float)item.AddFactor : 1f;
        return Random.Range((float)item.Item_damage_lower, (float)item.Item_damage_upper) * factor;
    }

    /// <summary>
    /// Head shots weigh more and limb shots less than body shots.
    /// </summary>
    private static float HitWeight(DamageInfo damage)
    {
        if (damage.Hit == null || damage.Hit.hit == null)
        {
            return 1f;
        }
        if (damage.Hit.hit.GetComponent<HitPoint>() != null)
        {
            return HEAD_WEIGHT;
        }
        if (damage.Hit.hit.GetComponent<BodyPoint>() != null)
        {
            return 1f;
        }
        return LIMB_WEIGHT;
    }

    /// <summary>
    /// A straight shot from the attack item along its forward direction.
    /// </summary>
    public static void AttackOnePoint(DamageInfo damage, float range, int layerMask)
    {
        Transform from = damage.AttackItem;
        RaycastHit hitInfo;
        if (from != null && Physics.Raycast(from.position, from.forward, out hitInfo, range, layerMask))
        {
            HitOne(damage, hitInfo);
        }
    }

    /// <summary>
    /// A thick shot (a sphere of the given radius) from the attack item along its forward
    /// direction, as a melee blow.
    /// </summary>
    public static void AttackOneScope(DamageInfo damage, float range, int layerMask, float radius)
    {
        Transform from = damage.AttackItem;
        RaycastHit hitInfo;
        if (from != null && Physics.SphereCast(from.position, radius, from.forward, out hitInfo, range, layerMask))
        {
            HitOne(damage, hitInfo);
        }
    }

    /// <summary>
    /// A blast: everything on the layers within the radius of the attack item is hit once per
    /// damage root, each with its own copy of the damage; roots in ignore are left out.
    /// </summary>
    public static void AttackMulti(DamageInfo damage, float radius, int layerMask, List<GameObject> ignore)
    {
        Transform from = damage.AttackItem;
        if (from == null)
        {
            return;
        }
        Collider[] colliders = Physics.OverlapSphere(from.position, radius, layerMask);
        List<GameObject> done = new List<GameObject>();
        for (int i = 0; i < colliders.Length; i++)
        {
            Collider c = colliders[i];
            if (c == null)
            {
                continue;
            }
            GameObject root = ColliderCache.Instance.GetRootDamages(c.gameObject);
            if (root == null || done.Contains(root) || (ignore != null && ignore.Contains(root)))
            {
                continue;
            }
            done.Add(root);
            DamageInfo one = new DamageInfo(damage.AttackSource, damage.Type, damage.AttackItem, damage.DamageF);
            one.m_bulletType = damage.m_bulletType;
            Hit hit = new Hit();
            hit.hit = c;
            hit.hit_pos = c.transform.position;
            hit.hit_normal = (c.transform.position - from.position).normalized;
            one.Hit = hit;
            vp_TargetEvent<DamageInfo>.Send(root, EventName.DAMAGE, one, vp_TargetEventOptions.DontRequireReceiver);
        }
    }

    private static void HitOne(DamageInfo damage, RaycastHit hitInfo)
    {
        Hit hit = new Hit();
        hit.hit = hitInfo.collider;
        hit.hit_pos = hitInfo.point;
        hit.hit_normal = hitInfo.normal;
        damage.Hit = hit;
        GameObject root = ColliderCache.Instance.GetRootDamages(hitInfo.collider.gameObject);
        if (root != null)
        {
            vp_TargetEvent<DamageInfo>.Send(root, EventName.DAMAGE, damage, vp_TargetEventOptions.DontRequireReceiver);
        }
        if (damage.Type == DamageInfo.DamageType.PlayerBullet && hitInfo.collider.gameObject.layer == Layers.Enemy)
        {
            vp_GlobalEvent.Send(EventName.PLAYER_GUN_ENEMY);
        }
    }
}

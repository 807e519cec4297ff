/*
 * Carries one hit from its sender to DamageHandler. It records the attacker, damage type,
 * delivering item, Hit record and amount. DamageF stays writable because DamageHandler replaces it
 * with its own computed value. Static helpers sort attackers by runtime type and damage types by
 * origin.
 */
using System;
using UnityEngine;

public class DamageInfo
{
    public BulletType m_bulletType;

    private DamageInfo.DamageType m_type;

    private object m_attackSource;

    private Hit m_hit;

    private float m_damageF;

    private Transform m_attackItem;

    public object AttackSource
    {
        get
        {
            return this.m_attackSource;
        }
        set
        {
            this.m_attackSource = value;
        }
    }

    public Transform AttackItem
    {
        get
        {
            return this.m_attackItem;
        }
        set
        {
            this.m_attackItem = value;
        }
    }

    public float DamageF
    {
        get
        {
            return this.m_damageF;
        }
        set
        {
            this.m_damageF = value;
        }
    }

    public Hit Hit
    {
        get
        {
            return this.m_hit;
        }
        set
        {
            this.m_hit = value;
        }
    }

    public DamageInfo.DamageType Type
    {
        get
        {
            return this.m_type;
        }
        set
        {
            this.m_type = value;
        }
    }

    /// <summary>
    /// Hit is not set here. DamageHandler reads Hit.hit for its layer, so senders must assign Hit
    /// before sending DAMAGE.
    /// </summary>
    public DamageInfo(object attackSource, DamageInfo.DamageType type, Transform attackItem, float damageF)
    {
        this.m_attackSource = attackSource;
        this.m_type = type;
        this.m_attackItem = attackItem;
        this.m_damageF = damageF;
    }

    /// <summary>
    /// Compares exact runtime types, so an EnemyModel subclass returns false. A partner's
    /// EnemyModel returns true as well.
    /// </summary>
    public static bool IsEnemy(object attackSource)
    {
        return(attackSource.GetType() == typeof(EnemyModel)&& attackSource.GetType() != typeof(PartnerTag));
    }

    /// <summary>
    /// Only PlayerBullet and PlayerExplosion count. DamageHandler uses this to restrict damage to
    /// people in game mode 3.
    /// </summary>
    public static bool IsHurtFromPlayer(DamageInfo.DamageType type)
    {
        return (type == DamageInfo.DamageType.PlayerBullet ? true : type == DamageInfo.DamageType.PlayerExplosion);
    }

    public static bool IsHurtFromEnemy(DamageInfo.DamageType type)
    {
        return (type == DamageInfo.DamageType.EnemyBullet ? true : type == DamageInfo.DamageType.EnemyExplosion);
    }

    /// <summary>
    /// A partner is an EnemyModel whose GameObject also carries a PartnerTag. Through the is test,
    /// subclasses qualify too.
    /// </summary>
    public static bool IsPartner(object attackSource)
    {
        return attackSource is EnemyModel && ((EnemyModel)attackSource).GetComponent<PartnerTag>() != null;
    }

    public static bool IsPlayer(object attackSource)
    {
        // Exact-type match: a subclass of PlayerData returns false.
        return attackSource.GetType() == typeof(PlayerData);
    }

    public static bool IsPlayerItem(object attackSource)
    {
        return attackSource.GetType() == typeof(Cannon);
    }

    public enum BulletType
    {
        E_Commom,
        E_Dragon,
        E_Max
    }

    /// <summary>
    /// GetDamage and GetDef give defense and a random bonus only to bullet types. DamageHandler
    /// applies extra player-side rules to ZombieStorm and SubWayLight.
    /// </summary>
    public enum DamageType
    {
        Unknown,
        EnemyBullet,
        PlayerBullet,
        EnemyExplosion,
        PlayerExplosion,
        OilExplosion,
        MineExplosion,
        EnemyAxe,
        PartnerBullet,
        EnemyFireGround,
        AllExplosion,
        ZombieExplosion,
        EnemyHand,
        ZombieStorm,
        SkillBuffDamage,
        EnemySmog,
        EnemyFlash,
        BuffDamage,
        SubWayLight,
        KillHostage
    }
}

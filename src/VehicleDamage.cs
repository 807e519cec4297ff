/*
 * Holds the player's health and turns incoming damage into health loss. Health is set from the
 * player data plus 2000 at start and whenever a resurgence event arrives. Each non-player-bullet
 * hit on a living player is turned into a final damage value from attack stats minus defence, then
 * health is reduced and broadcast. The component also registers itself in ColliderCache when
 * enabled, and it removes its event handlers when destroyed.
 */
using UnityEngine;

public class VehicleDamage : MonoBehaviour
{



	/// <summary>
	/// The maximum amount of health the player can have.
	/// </summary>
	float m_MaxHealth;
	
	/// <summary>
	/// The health of the player when the scene starts.
	/// </summary>
	float m_CurrentHealth;   // The amount of health the player has between 0 and the maxHealth.

    PlayerData m_playerData;

	void Awake ()
	{

        vp_TargetEvent<DamageInfo>.Register(this.gameObject, EventName.DAMAGE, Damage);

        vp_GlobalEvent.Register(EventName.RESURGENCE, RestBlood);


	}


    void OnEnable()
    {
        ColliderCache.Instance.Add(gameObject, gameObject);
    }


    void OnDestroy()
    {
        vp_TargetEvent<DamageInfo>.Unregister(this.gameObject, EventName.DAMAGE, Damage);

        vp_GlobalEvent.Unregister(EventName.RESURGENCE, RestBlood);
    }


    void Start()
    {
        RestBlood();

    }


    public virtual void Damage(DamageInfo damage)
    {
        // Player bullets are ignored, so the player's own shots never cause damage.
        if (damage.Type == DamageInfo.DamageType.PlayerBullet)
        {
            return;
        }

        // Once health reaches zero, further hits are ignored until RestBlood refills it.
        if (m_CurrentHealth <= 0)
        {
            return;
        }


        BattleUtil.AttackStu attackStu = new BattleUtil.AttackStu();

        GetDamage(damage, attackStu);

        if (damage.DamageF > 0)
        {
            // The result is truncated to an integer and never goes below zero. For example, 100
            // minus 12.7 gives 87.
            m_CurrentHealth = (int)Mathf.Max(m_CurrentHealth - damage.DamageF, 0);
        }



        // The health value is broadcast after every processed hit, even when the damage is zero.
        vp_GlobalEvent<float>.Send(EventName.UPDATEPROGRESS, m_CurrentHealth);
    }
    #region  计算伤害数值


    private void GetDamage(DamageInfo damage, BattleUtil.AttackStu attackStu)
    {


        float playerdeff = GetPlayerDef();


        BattleUtil.Instance.GetAttackStu(damage, attackStu);

        // Attack minus defence has a floor of 1, is scaled by weight and crit, and then gets a
        // random 0 to 4 added. For example, attack 50 against defence 20 with weight 1 and crit
        // 1.5 gives 45 to 49.
        float bodyAttack = Mathf.Max(attackStu.attack - playerdeff, 1) * attackStu.attackWeight * attackStu.critDamage + UnityEngine.Random.Range(0, 5);

        damage.DamageF = bodyAttack;
    }
    #endregion
    /// <summary>
    /// Reset the player's health.
    /// </summary>
    void RestBlood()
    {

        // The player data is fetched here and cached. GetPlayerDef needs it, so a hit arriving
        // before the first RestBlood call has no data to use.
        m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
       
        // The hero's current HP is truncated to an integer and then 2000 is added. For example,
        // 500 becomes a maximum of 2500.
        m_MaxHealth = (int)m_playerData.HeroData1.hero_cur_HP+2000;

        m_CurrentHealth = m_MaxHealth;   // The max health is the starting health.



        vp_GlobalEvent<float>.Send(EventName.SET_MAX_HP, m_CurrentHealth);



    }

    private float GetPlayerDef()
    {
        // The three body-part defences are added together and scaled by total defence. For
        // example, (10 + 5 + 5) × 1.5 = 30.
        float totaldef = ((float)m_playerData.HeroData1.hero_cur_def_body + (float)m_playerData.HeroData1.hero_cur_def_head + (float)m_playerData.HeroData1.hero_cur_def_limbs) * ((float)m_playerData.HeroData1.hero_total_def);


        return totaldef;
    }
}

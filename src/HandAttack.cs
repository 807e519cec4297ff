/*
 * On a HAND_ATTACK event, stores the attacker, range and direction, then runs one scoped attack
 * against the Players layer mask. When an enemy attacker hits, it broadcasts SHOW_ZOMBIE_ATTACK
 * with the stored direction.
 */
using UnityEngine;

public class HandAttack : MonoBehaviour 
{
	protected Transform m_Transform;			
	
	protected object m_attackSource;
	
	private float m_distance= 0;
	private int m_dir = 0;
	void Awake()
	{
		vp_TargetEvent<object, float, int>.Register(gameObject, EventName.HAND_ATTACK, SetDmp);
		m_Transform = transform;
	}
	
	/// <summary>
	/// Handler for HAND_ATTACK; the attack runs at once, inside the event call.
	/// </summary>
	void SetDmp ( object attackSource,float distance, int dir)
	{
		m_dir = dir;
		m_attackSource = attackSource;		
		m_distance = distance;
		
		DoHit();
	}
	
	void DoHit()
	{
		var waitAttackDamageType = DamageInfo.IsEnemy(m_attackSource)
			                           ? DamageInfo.DamageType.EnemyHand
			                           : DamageInfo.DamageType.EnemyHand;
		
		var waitAttackRange = m_distance;
			
		//compute mask
		var layerMask = DamageInfo.IsEnemy(m_attackSource) ? Layers.Mask.Players : Layers.Mask.Players;		
		
		//create damage out of source params
		var damage = new DamageInfo(m_attackSource, waitAttackDamageType, transform, 0);

		//act
		BattleUtil.AttackOneScope(damage, waitAttackRange, layerMask,0.01f);
		
		// A non-null Hit after AttackOneScope is treated as a landed blow; the cast below relies
		// on IsEnemy meaning the source is an EnemyModel.
		if (DamageInfo.IsEnemy(m_attackSource) && damage.Hit != null)
		{
			vp_GlobalEvent<EnemyModel,int>.Send(EventName.SHOW_ZOMBIE_ATTACK, (EnemyModel)m_attackSource,m_dir);
		}
	}
	
	void OnDestroy()
	{
		vp_TargetEvent<object, float, int>.Unregister(gameObject, EventName.HAND_ATTACK, SetDmp);
	}
}

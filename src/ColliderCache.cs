/*
 * A shared table that maps collider objects to their root objects. Roots that carry one of the
 * listed damage components are also copied into a second table. Clear trims both tables but keeps
 * entries whose roots are enemies, or, in the damage table, roots that carry SimpleDamage.
 */
using System.Collections.Generic;

public class ColliderCache
{
	private System.Collections.Hashtable m_colliders = new System.Collections.Hashtable();
	private System.Collections.Hashtable m_damages = new System.Collections.Hashtable();

	protected static ColliderCache m_Instance = new ColliderCache();
	public ColliderCache(){}

	public static ColliderCache Instance
	{
		get
		{
			return m_Instance;
		}
	}
		
	public UnityEngine.GameObject GetRoot(UnityEngine.GameObject c)
	{
		// A Hashtable returns null for a missing key, so an unregistered object counts as its own
		// root.
		UnityEngine.GameObject root = (UnityEngine.GameObject)m_colliders[c];
		if(root==null)
		{
			root = c;
		}
		return root;
	}

	public UnityEngine.GameObject GetRootDamages(UnityEngine.GameObject c)
	{
		// Returns null for any object that was never added with a damage-bearing root.
		UnityEngine.GameObject root = (UnityEngine.GameObject)m_damages[c];
		return root;
	}
	
	public void Add(UnityEngine.GameObject c, UnityEngine.GameObject r)
	{
		// A key that is already present is ignored, so its first mapping stays. `r` is
		// dereferenced below and must be non-null.
		if (m_colliders.ContainsKey(c) == false)
		{
			m_colliders.Add(c, r);
			if( r.GetComponent<DamageHandler>() || r.GetComponent<SimpleDamage>() 
				|| r.GetComponent<BlindageDamage>() || r.GetComponent<BaseDamage>()
				|| r.GetComponent<SceneDestructible>() || r.GetComponent<BallonDamage>() 
				|| r.GetComponent<sceneSuppliesDrop>() || r.GetComponent<VehicleDamage>() 
				|| r.GetComponent<PlayerDamage>()
				)
			{
				m_damages.Add(c, r);
			}
		}
	}
	
	public void Clear()
	{
		// Keys are gathered first and removed afterwards, because removing from a Hashtable while
		// enumerating it throws.
		List<object> objlist = new List<object>();
		foreach(var key in m_colliders)
		{
			var keySet = key as System.Collections.DictionaryEntry?;
			var value = keySet.Value.Value as UnityEngine.GameObject;
			// Unity objects that have been destroyed test false here, so their entries are skipped
			// and left in the table.
			if(value)
			{
				if(!value.GetComponent<EnemyModel>())
				{
					objlist.Add(keySet.Value.Key);
				}
			}
		}

		for (int i=0;i<objlist.Count;i++)
		{
			m_colliders.Remove(objlist[i]);
		}

		objlist.Clear();

		foreach(var key in m_damages)
		{
			var keySet = key as System.Collections.DictionaryEntry?;
			var value = keySet.Value.Value as UnityEngine.GameObject;
			if(value)
			{
				if(!value.GetComponent<EnemyModel>() && !value.GetComponent<SimpleDamage>())
				{
					objlist.Add(keySet.Value.Key);
				}
			}
		}

		for (int i=0;i<objlist.Count;i++)
		{
			m_damages.Remove(objlist[i]);
		}
		
		objlist.Clear();
	}
}

/*
 * Keeps a Cannon's target list in step with this trigger volume. Awake fetches the Cannon from
 * m_CannonObj, and Start sets m_CannonTargetType to the opposite of the cannon's layer, so
 * m_CannonObj must carry a Cannon. OnTriggerExit removes any m_AllTargets entry whose object is
 * the root of the collider that left.
 */
using UnityEngine;

public class CannonScan : MonoBehaviour 
{
	public GameObject m_CannonObj;
	
	private Cannon m_cannon;

	public int m_CannonTargetType=0;

	#region MonoMethord

	private void Awake()
	{
		if(m_CannonObj)
		{
			m_cannon=m_CannonObj.GetComponent<Cannon>();
		}
	}
	
	
	
	private void OnDestroy()
	{
	}
	
	private void Start()
	{
		if(m_cannon.CannonType==Layers.Enemy)
		{
			m_CannonTargetType=Layers.Police;
		}
		else if(m_cannon.CannonType==Layers.Police)
		{
			m_CannonTargetType=Layers.Enemy;
		}
	}
	
	public void OnTriggerEnter(Collider other)
	{
	}
	
	
	public void OnTriggerExit(Collider other)
	{
		if(m_cannon.m_AllTargets.Count>0)
		{
			for(int i =0; i<m_cannon.m_AllTargets.Count;i++)
			{
				// Instance IDs are compared against the collider's root object, so a collider on
				// any child of a target still matches that target's entry.
				if (m_cannon.m_AllTargets[i]!=null && ColliderCache.Instance.GetRoot(other.gameObject).GetInstanceID()
				    == m_cannon.m_AllTargets[i].gameObject.GetInstanceID())
				{
					m_cannon.m_AllTargets.RemoveAt(i);
				}
			}
		}

	}
	
	public void OnTriggerStay(Collider other)
	{
	}
	
	#endregion
	
}

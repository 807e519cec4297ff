/*
 * Answers the global FIREOBJ query with this object's transform. It registers in Awake and
 * unregisters in OnDestroy. A query made before Start gets null, because m_transform is cached
 * there.
 */
using UnityEngine;

public class MuzzleBulletOwer : MonoBehaviour {
	
	#region MonoMethord
	
	private Transform m_transform;
	
	
	private void Awake()
	{
        vp_GlobalEventReturn<Transform>.Register(EventName.FIREOBJ, GetBulletOwer);
	}
	
	private void Start()
	{
		m_transform=transform;
	}
	
	private void OnDestroy()
	{
        vp_GlobalEventReturn<Transform>.Unregister(EventName.FIREOBJ, GetBulletOwer);
    }
	
	
	private Transform GetBulletOwer()
	{
		return m_transform;
	}
	#endregion	
}

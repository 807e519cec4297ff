/*
 * Records which physics callback this object received most recently in m_ColliderType, with one
 * enum value for each trigger phase and each collision phase. The Collider or Collision argument
 * is not used.
 */
using UnityEngine;


/// <summary>
/// 碰撞器模拟器，方便模仿真正事件
/// </summary>
public class ColliderEvent : MonoBehaviour 
{

	#region MonoMethord
	
	public enum ColliderEventType
	{
		T_None=0,
		T_TrigEnter,
		T_TrigStay,
		T_TrigExit,
		T_CollEnter,
		T_CollStay,
		T_CollExit,
	}

	/// <summary>
	/// Starts at T_None and is overwritten by every callback, so it holds only the latest event and
	/// no history.
	/// </summary>
	public ColliderEventType m_ColliderType = ColliderEventType.T_None;
	public GameObject m_EventHandleObj;

	void Awake () 
	{
	
	}

	public void OnTriggerEnter(Collider other)
	{
		m_ColliderType=ColliderEventType.T_TrigEnter;
	}

	public void OnTriggerExit(Collider other)
	{
		m_ColliderType=ColliderEventType.T_TrigExit;
	}

	public void OnTriggerStay(Collider other)
	{
		m_ColliderType=ColliderEventType.T_TrigStay;
	}

	public void OnCollisionEnter(Collision collisionInfo)
	{
		m_ColliderType=ColliderEventType.T_CollEnter;
	}

	public void OnCollisionExit(Collision collisionInfo)
	{
		m_ColliderType=ColliderEventType.T_CollExit;
	}

	public void OnCollisionStay(Collision collisionInfo)
	{
		m_ColliderType=ColliderEventType.T_CollStay;
	}
	#endregion

}

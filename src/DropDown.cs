/*
 * Keeps the object frozen as a kinematic rigidbody until its ENEMYDEAD event fires, then hands it
 * to physics with a fixed starting velocity. At spawn, an effect loaded from Resources is attached
 * as a child at zero local offset.
 */
using UnityEngine;

public class DropDown : MonoBehaviour 
{
	private Rigidbody		m_rigidbody;
	public Vector3			m_velocity		= new Vector3(-2, -10, -2);
	private Vector3			m_pos_old;
	private Quaternion		m_rotation_old;
	private GameObject		m_huoxing;

	void Awake()
	{
		m_rigidbody						= GetComponent<Rigidbody>();
		// Kinematic until death, so physics cannot move the object beforehand.
		m_rigidbody.isKinematic			= true;
		vp_TargetEvent<int>.Register(gameObject, EventName.ENEMYDEAD, Dead);
		m_pos_old						= transform.position;
		m_rotation_old					= transform.rotation;
		m_huoxing						= Instantiate(Resources.Load("effect/ef_huoxing_yindao")) as GameObject;
		m_huoxing.transform.SetParent(transform);
		m_huoxing.transform.localPosition = Vector3.zero;
		m_huoxing.transform.localRotation = Quaternion.identity;
	}

	void Dead(int iscrit)
	{
		// Turning kinematic off hands the body to the physics engine; m_velocity is only its
		// starting velocity.
		m_rigidbody.isKinematic			= false;
		m_rigidbody.velocity			= m_velocity;
	}

	void Revert()
	{
		transform.position				= m_pos_old;
		transform.rotation				= m_rotation_old;
	}

	void OnDestroy()
	{
		// Pairs with the registration in Awake.
		vp_TargetEvent<int>.Unregister(gameObject, EventName.ENEMYDEAD, Dead);
	}
}

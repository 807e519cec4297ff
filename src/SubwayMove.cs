/*
 * Slides the object along z toward (0, 0, 68) at 13 units per second and snaps it back to the
 * origin on arrival, repeating every frame.
 */
using UnityEngine;

public class SubwayMove : MonoBehaviour 
{
	private Transform m_trans;
	private Vector3 m_target;
	private float m_speed = 13;
	private float m_width = 34f;
	
	void Awake()
	{
		m_trans = transform;
		m_target = new Vector3(0,0,m_width*2);
	}
	
	void Update () 
	{
		m_trans.position = Vector3.MoveTowards(transform.position, m_target, m_speed * Time.deltaTime);
		if(m_trans.position.z >= m_target.z)
		{
			m_trans.position = Vector3.zero;
		}
	}
}

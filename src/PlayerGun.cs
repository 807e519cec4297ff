/*
 * Answers the global "PlayerGun" query with its own GameObject when m_tag is 1, and with null
 * otherwise.
 */
using UnityEngine;

public class PlayerGun : MonoBehaviour 
{

	
	/// <summary>
	/// Only the value 1 makes this instance report itself.
	/// </summary>
	public float m_tag = 0;

	void Awake()
	{
		
		vp_GlobalEventReturn<GameObject>.Register("PlayerGun", GetPlayerGun);
	}

	void OnDestroy()
	{
		vp_GlobalEventReturn<GameObject>.Unregister("PlayerGun", GetPlayerGun);
	}

	GameObject GetPlayerGun()
	{
		if (m_tag == 1)
		{
			return this.gameObject;
		}

		return null;
	}
}

/*
 * Caches the child MuzzleFlash components; for each shot it activates itself, or deactivates for
 * count -1, and activates every cached flash.
 */
using UnityEngine;

public class MuzzleFlashOwer : MonoBehaviour 
{
	private MuzzleFlash[] m_flash;
	
	/// <summary>
	/// Must run before Shoot, or Shoot has no flashes to activate.
	/// </summary>
	public void SetMuzzleFlash()
	{
		m_flash = this.gameObject.GetComponentsInChildren<MuzzleFlash>(true);
	}
	
	public void Shoot (int attackCount)
	{
		// A count of -1 hides the owner, yet the loop below still activates the child flashes.
		if (attackCount == -1) {
			
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
		}
		
		
		if (m_flash != null)
		{
			for (int i=0; i<m_flash.Length; i++) 
			{
				m_flash[i].gameObject.SetActive(true);
			}
		}
		
	}
}

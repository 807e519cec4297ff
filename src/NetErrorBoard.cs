/*
 * Closes a network error popup by removing its parent through PopUiManager, then plays a button
 * sound.
 */
using UnityEngine;



public class NetErrorBoard : MonoBehaviour {

	public void RemoveSelf()
    {
		PopUiManager.GetInstance().RemovePopUI(transform.parent.gameObject);
        AudioMusicManager.PlayEffectByID("UI_button");
	}
	
}

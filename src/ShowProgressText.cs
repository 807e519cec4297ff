/*
 * Shows a 0–1 value as a whole percent, for example 0.756 as "75".
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowProgressText : MonoBehaviour {

	void Start () {
	
	}
	
	public void SetProgressText (float value) 
	{
		GetComponent<Text>().text = ((int)(value*100)).ToString();
	}
}

/*
 * Receives UI pointer clicks on its object but takes no action on them.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ChangeFunc : MonoBehaviour,IPointerClickHandler
{
	void Start () {
	
	}
	
	void Update () {
	
	}
	public void OnPointerClick(PointerEventData eventData)
	{
	}
}

/*
 * Click component for a weapon slot that stores m_index and does nothing on Start or on click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MianWeaponSwitch : MonoBehaviour, IPointerClickHandler {

	public int m_index;
	void Start () {
	
	}

	public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
	{

	}
}

/*
 * Forwards begin, drag and end-drag events to the UIWeaponController on the object returned by the
 * GetUIWeapon global event, and resets that controller's rotation whenever this object is enabled
 * again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DrogWeaponController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
	private UIWeaponController m_UIWeaponController;
	
	void Awake () {
				
	}
	
	void OnDestroy()
	{
	}

	void Start()
	{
		GameObject tUIWeapon = vp_GlobalEventReturn<GameObject>.Send("GetUIWeapon");
		if(tUIWeapon != null)
		{
			m_UIWeaponController = tUIWeapon.GetComponent<UIWeaponController>();
		}
	}
	
	public void OnBeginDrag(PointerEventData eventData)
	{
		m_UIWeaponController.OnBeginDrag(eventData);	
	}
	
	public void OnDrag(PointerEventData eventData)
	{
		m_UIWeaponController.OnDrag(eventData);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		m_UIWeaponController.OnEndDrag(eventData);
	}

	void OnEnable()
	{
		// On the first enable OnEnable runs before Start, so the field is still unset and the
		// rotation reset only happens on later enables.
		if(m_UIWeaponController != null)
		{
			m_UIWeaponController.transform.eulerAngles = new Vector3(270,96,0);
		}
	}
	
	
}

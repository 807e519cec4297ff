/*
 * Forwards drag and drop pointer events received on this object to the UIPlayerController on the
 * object returned by the GetUIPlayer global event, so dragging here drives that controller.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DrogController : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler {
	private UIPlayerController m_UIPlayerController;
	
	void Awake () {
				
	}
	
	void OnDestroy()
	{
	}

	void OnEnable()
	{
		// The controller is looked up again on every enable; if nothing answers the event, the
		// field keeps whatever it held before.
		GameObject tUIPlayer = vp_GlobalEventReturn<GameObject>.Send("GetUIPlayer");
		if(tUIPlayer != null)
		{
			m_UIPlayerController = tUIPlayer.GetComponent<UIPlayerController>();
		}
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		Debug.Log("OnBeginDrag");
		m_UIPlayerController.OnBeginDrag(eventData);	
	}

	public void OnDrag(PointerEventData eventData)
	{
		m_UIPlayerController.OnDrag(eventData);
	}

	public void OnPointerClick(PointerEventData eventData)
	{

	}

	public void OnEndDrag(PointerEventData eventData)
	{
		Debug.Log("OnEndDrag");
		m_UIPlayerController.OnEndDrag(eventData);
	}

	public void OnDrop(PointerEventData eventData)
	{
		m_UIPlayerController.OnDrop(eventData);	
	}
}

/*
 * Forwards drag-start and drag events on this object to a UIDroneController, which it fetches
 * through the GET_UI_DRONE global event each time it is enabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DrogDroneController : MonoBehaviour,IBeginDragHandler, IDragHandler {


    private UIDroneController m_UIDroneController;
	void OnEnable()
    {
        GetController();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_UIDroneController.OnBeginDrag(eventData);
    }
    public void OnDrag(PointerEventData eventData)
    {
        m_UIDroneController.OnDrag(eventData);
    }

    public void GetController()
    {
        // If the event returns null, the field keeps its previous value.
        GameObject obj = vp_GlobalEventReturn<GameObject>.Send(EventName.GET_UI_DRONE);
        if (obj != null)
        {
            m_UIDroneController = obj.GetComponent<UIDroneController>();
        }
    }
}

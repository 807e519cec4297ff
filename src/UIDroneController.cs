/*
 * Turns the drone model around its Y axis as the user drags horizontally. It also offers its
 * GameObject to other code through the GET_UI_DRONE global return event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIDroneController : MonoBehaviour {

    private Vector2 m_lastpoint;   
    private Vector3 m_rotation;
    private GameObject m_gameobject;
	
	void Awake(){
        m_rotation = Vector3.zero;
        m_gameobject = this.gameObject;
        vp_GlobalEventReturn<GameObject>.Register(EventName.GET_UI_DRONE, new vp_GlobalCallbackReturn<GameObject>(GetUIDrone));
	}

    void OnDestroy()
    {
        vp_GlobalEventReturn<GameObject>.Unregister(EventName.GET_UI_DRONE, new vp_GlobalCallbackReturn<GameObject>(GetUIDrone));
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_lastpoint = eventData.position;
    }
    
    public void OnDrag(PointerEventData eventData)
    {
        // The turn is one degree per pixel and reversed, so dragging 10 pixels right gives -10
        // degrees around Y; X and Z stay zero.
        m_rotation.y = m_lastpoint.x - eventData.position.x;
        transform.Rotate(m_rotation);

        m_lastpoint.x = eventData.position.x;
    }
    
    GameObject GetUIDrone()
    {
        return m_gameobject;
    }

}

/*
 * Turns a swipe on the level map into a page move. Pressing records the map's local position and
 * resets the direction buttons. Releasing compares the horizontal shift with a 40-unit threshold
 * and either moves right, moves left or snaps back, always passing the press position.
 */
using UnityEngine;
using UnityEngine.EventSystems;



public class LevelScollManager : MonoBehaviour,IBeginDragHandler,IPointerDownHandler,IPointerUpHandler,IEndDragHandler{
    private  Transform m_allMap;

    private DirectionButtonEvent m_directButton;

    private Vector3 m_pressPos;

    void Awake()
    {
        m_allMap = GameObject.Find("allMap").transform;
        m_directButton = GameObject.Find("directionButton").GetComponent<DirectionButtonEvent>();
    }
    void Start()
    {
    }
    
    public void OnPointerDown(PointerEventData eventData)
    {
        m_pressPos = m_allMap.localPosition;
        m_directButton.setButtonStatusFalse();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Example: press at x=0 and release at x=-55 gives -55 < -40, so rightMove runs; a shift
        // of 25 falls inside the dead zone and resumeOriginalPos runs.
        float moveDistance = (m_allMap.localPosition).x-m_pressPos.x;

        if (moveDistance < -40)
        {
            m_directButton.rightMove(m_pressPos);
        }
        else if (moveDistance >40)
        {
            m_directButton.leftMove(m_pressPos);
        }
        else {
            m_directButton.resumeOriginalPos(m_pressPos);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {

    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }
}

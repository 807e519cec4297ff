using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The 3D hero shown in the menus. Answers "GetUIPlayer" with its object, and a horizontal drag on
/// the menu's drag area (DrogController) turns the hero about its up axis.
/// </summary>
public class UIPlayerController : MonoBehaviour
{
    public float m_rotateSpeed = 0.5f;

    private bool m_isDragging = false;

    void Awake()
    {
        vp_GlobalEventReturn<GameObject>.Register("GetUIPlayer", GetUIPlayer);
    }

    void OnDestroy()
    {
        vp_GlobalEventReturn<GameObject>.Unregister("GetUIPlayer", GetUIPlayer);
    }

    private GameObject GetUIPlayer()
    {
        return gameObject;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_isDragging = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (m_isDragging)
        {
            transform.Rotate(0f, -eventData.delta.x * m_rotateSpeed, 0f);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        m_isDragging = false;
    }

    public void OnDrop(PointerEventData eventData)
    {
        m_isDragging = false;
    }
}

using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The 3D weapon shown in the weapon menus. Answers "GetUIWeapon" with its object, and a
/// horizontal drag on the menu's drag area (DrogWeaponController) turns the weapon.
/// </summary>
public class UIWeaponController : MonoBehaviour
{
    public float m_rotateSpeed = 0.5f;

    private bool m_isDragging = false;

    void Awake()
    {
        vp_GlobalEventReturn<GameObject>.Register("GetUIWeapon", GetUIWeapon);
    }

    void OnDestroy()
    {
        vp_GlobalEventReturn<GameObject>.Unregister("GetUIWeapon", GetUIWeapon);
    }

    private GameObject GetUIWeapon()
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
            transform.Rotate(0f, -eventData.delta.x * m_rotateSpeed, 0f, Space.World);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        m_isDragging = false;
    }
}

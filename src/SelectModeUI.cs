using UnityEngine;
using DG.Tweening;

/// <summary>
/// The mode choice panel of the main menu ("SelectMode"). Slides in from the left when the menu
/// opens and out to the left when it is left (AnimationPosition).
/// </summary>
public class SelectModeUI : MonoBehaviour
{
    public float duration = 0.3f;

    private RectTransform m_rect;
    private Vector3 m_homePos;

    void Awake()
    {
        m_rect = transform as RectTransform;
        if (m_rect != null)
        {
            m_homePos = m_rect.anchoredPosition3D;
        }
    }

    public void PlayEnterAnimation()
    {
        if (m_rect == null)
        {
            return;
        }
        m_rect.anchoredPosition3D = new Vector3(m_homePos.x - m_rect.sizeDelta.x, m_homePos.y, m_homePos.z);
        m_rect.DOAnchorPos3D(m_homePos, duration);
    }

    public void PlayExitAnimation()
    {
        if (m_rect == null)
        {
            return;
        }
        m_rect.DOAnchorPos3D(new Vector3(m_homePos.x - m_rect.sizeDelta.x, m_homePos.y, m_homePos.z), duration);
    }
}

using UnityEngine;

/// <summary>
/// The barrel of the gun the player mans in vehicle levels (answered by GET_BARREL); plays its
/// recoil animation on each shot.
/// </summary>
public class HammerBarrel : MonoBehaviour
{
    private Animator m_animator;

    void Awake()
    {
        m_animator = GetComponent<Animator>();
        vp_GlobalEventReturn<Transform>.Register(EventName.GET_BARREL, GetBarrel);
    }

    void OnDestroy()
    {
        vp_GlobalEventReturn<Transform>.Unregister(EventName.GET_BARREL, GetBarrel);
    }

    private Transform GetBarrel()
    {
        return transform;
    }

    public void PlayerAni()
    {
        if (m_animator != null)
        {
            m_animator.Play("fire", 0, 0f);
        }
    }
}

using UnityEngine;

/// <summary>
/// On "Main Camera": the last-bullet kill-cam. When the player's fatal bullet hits the last enemy
/// of the level from afar, DamageHandler hides the real bullet and sends BULLETTARGET (its hit
/// message), ENEMYTARGET (the enemy) and LASTBULLET; the shot is then followed in slow motion for
/// the flight of the bullet, after which the enemy gets LASTBULLETEND with the message and the
/// hit is reported (and the enemy dies) as usual.
/// </summary>
public class LastBulletCamera : MonoBehaviour
{
    // Real seconds the followed bullet flies, and the time scale meanwhile.
    public float m_flightTime = 1f;
    public float m_slowScale = 0.2f;

    private object m_message;
    private GameObject m_target;
    private float m_left = -1f;

    void Awake()
    {
        vp_GlobalEvent<object>.Register(EventName.BULLETTARGET, SetMessage);
        vp_GlobalEvent<GameObject>.Register(EventName.ENEMYTARGET, SetTarget);
        vp_GlobalEvent.Register(EventName.LASTBULLET, Begin);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<object>.Unregister(EventName.BULLETTARGET, SetMessage);
        vp_GlobalEvent<GameObject>.Unregister(EventName.ENEMYTARGET, SetTarget);
        vp_GlobalEvent.Unregister(EventName.LASTBULLET, Begin);
    }

    void SetMessage(object message)
    {
        m_message = message;
    }

    void SetTarget(GameObject target)
    {
        m_target = target;
    }

    void Begin()
    {
        m_left = m_flightTime;
        Time.timeScale = m_slowScale;
    }

    void Update()
    {
        if (m_left <= 0f)
        {
            return;
        }
        m_left -= Time.unscaledDeltaTime;
        if (m_left > 0f)
        {
            return;
        }
        Time.timeScale = 1f;
        m_left = -1f;
        GameObject target = m_target;
        object message = m_message;
        m_target = null;
        m_message = null;
        if (target != null)
        {
            vp_TargetEvent<object>.Send(target, EventName.LASTBULLETEND, message, vp_TargetEventOptions.DontRequireReceiver);
        }
    }
}

using UnityEngine;

/// <summary>
/// On "Main Camera": the last-bullet kill-cam. When the player's fatal bullet hits the last enemy
/// of the level from afar, DamageHandler hides the real bullet and sends BULLETTARGET (its hit
/// message), ENEMYTARGET (the enemy) and LASTBULLET; the shot is then followed in slow motion for
/// the flight of the bullet, after which the enemy gets LASTBULLETEND with the message and the
/// hit is reported (and the enemy dies) as usual. Meanwhile the camera rides behind the shown
/// bullet from the gun to the hit, and then goes back to its place.
/// </summary>
public class LastBulletCamera : MonoBehaviour
{
    // Real seconds the followed bullet flies, and the time scale meanwhile.
    public float m_flightTime = 1f;
    public float m_slowScale = 0.2f;

    private object m_message;
    private GameObject m_target;
    private float m_left = -1f;
    private Transform m_bullet;
    private Vector3 m_from;
    private Vector3 m_to;
    private Vector3 m_localPos;
    private Quaternion m_localRot;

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
        DamageHandler.MessageStu hit = (DamageHandler.MessageStu)m_message;
        m_bullet = hit.damage.AttackItem;
        m_bullet.renderer.enabled = true;
        m_from = transform.position;
        m_to = hit.hitPos;
        m_localPos = transform.localPosition;
        m_localRot = transform.localRotation;
        m_left = m_flightTime;
        Time.timeScale = m_slowScale;
    }

    // After the view's own LateUpdate: the camera follows 1.5 behind the bullet, looking ahead.
    void LateUpdate()
    {
        if (m_left <= 0f)
        {
            return;
        }
        Vector3 at = Vector3.Lerp(m_from, m_to, 1f - m_left / m_flightTime);
        m_bullet.position = at;
        transform.position = at - (m_to - m_from).normalized * 1.5f;
        transform.LookAt(m_to);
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
        m_bullet.renderer.enabled = false;
        transform.localPosition = m_localPos;
        transform.localRotation = m_localRot;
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

using UnityEngine;

/// <summary>
/// Sits on "Main Camera". Moves the view between the third-person (crouched behind cover) and the
/// first-person (standing, aiming) field of view, kicks on each shot and shakes while a heavy hit
/// lasts (BeginDetlaShack/EndDetlaShack).
/// </summary>
public class FPSCameraController : MonoBehaviour
{
    public float maxFov = 60f;                //第三人称视野
    public float minFov = 40f;                //第一人称视野
    public bool IsFirst = false;
    public bool m_ChangeCamera = false;       //镜头切换中
    public bool m_IsDeltaShack = false;       //持续震屏

    private Camera m_camera;
    private float m_smooth = 8f;
    private float m_targetFov;
    private float m_kick;
    private Vector3 m_startLocalPos;

    void Awake()
    {
        m_camera = GetComponent<Camera>();
        m_startLocalPos = transform.localPosition;
        m_targetFov = maxFov;
    }

    void Start()
    {
        if (m_camera != null)
        {
            m_camera.fieldOfView = maxFov;
        }
    }

    public void CameraMoveFirst()
    {
        CameraMoveFirst(0);
    }

    /// <summary>
    /// _type 0 is the plain aim; any other type is a sniper zoom to half the first-person view.
    /// </summary>
    public void CameraMoveFirst(int _type)
    {
        IsFirst = true;
        m_targetFov = _type == 0 ? minFov : minFov * 0.5f;
        m_ChangeCamera = true;
    }

    public void CameraMoveThird()
    {
        IsFirst = false;
        m_targetFov = maxFov;
        m_ChangeCamera = true;
    }

    public void ShootFire()
    {
        m_kick = 1f;
    }

    /// <summary>
    /// A new weapon takes its view at once, with no recoil left over.
    /// </summary>
    public void ChangeWeapon()
    {
        m_kick = 0f;
        m_ChangeCamera = false;
        if (m_camera != null)
        {
            m_camera.fieldOfView = m_targetFov;
        }
    }

    public void BeginDetlaShack()
    {
        m_IsDeltaShack = true;
    }

    public void EndDetlaShack()
    {
        m_IsDeltaShack = false;
        transform.localPosition = m_startLocalPos;
    }

    //视野调整单位
    public float GetFovUnit()
    {
        return 5;
    }

    //平滑调整单位
    public float GetSmoothUnit()
    {
        return 1;
    }

    public void SetSmooth(float value)
    {
        m_smooth = value;
    }

    void LateUpdate()
    {
        if (m_camera != null && m_ChangeCamera)
        {
            m_camera.fieldOfView = Mathf.Lerp(m_camera.fieldOfView, m_targetFov, Mathf.Clamp01(m_smooth * Time.deltaTime));
            if (Mathf.Abs(m_camera.fieldOfView - m_targetFov) < 0.1f)
            {
                m_camera.fieldOfView = m_targetFov;
                m_ChangeCamera = false;
            }
        }

        Vector3 pos = m_startLocalPos;
        if (m_kick > 0f)
        {
            pos.z -= m_kick * 0.05f;
            m_kick = Mathf.Max(0f, m_kick - Time.deltaTime * 10f);
        }
        if (m_IsDeltaShack)
        {
            pos += new Vector3(Random.Range(-0.05f, 0.05f), Random.Range(-0.05f, 0.05f), 0f);
        }
        transform.localPosition = pos;
    }
}

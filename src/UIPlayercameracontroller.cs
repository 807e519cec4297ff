/*
 * Animates this camera's field of view between 40 and 50 over half a second when the global
 * "UICameraMoveFov" event arrives. true narrows it to 40 and false widens it to 50. It listens
 * from Awake until OnDestroy, while the camera itself is found in Start.
 */
using System.Collections;
using UnityEngine;

public class UIPlayercameracontroller : MonoBehaviour
{
    private Camera m_camera;
    private float m_maxfov = 50.0f;
    private float m_minfov = 40.0f;


    private void Awake()
    {
        vp_GlobalEvent<bool>.Register("UICameraMoveFov", MoveFov);
    }

    private void OnDestroy()
    {
        vp_GlobalEvent<bool>.Unregister("UICameraMoveFov", MoveFov);
    }
    private void Start()
    {
        m_camera = GetComponent<Camera>();
    }

    public void MoveFov(bool _value)
    {
        // speed is the whole range, 10, spread over _time. From 50 with true, each frame subtracts
        // 10 * deltaTime / 0.5, so a full sweep takes 0.5 s.
        float speed = m_maxfov - m_minfov;
        float targetFov = m_maxfov;

        if (_value)
        {
            speed *= -1.0f;
            targetFov = m_minfov;
        }
        StartCoroutine(MoveFovStep(targetFov, speed, 0.5f,m_maxfov,m_minfov));

    }

    private IEnumerator MoveFovStep(float _targetFov, float speed, float _time,float maxfov,float minfov)
    {
        float tim = _time;
        float curFov = m_camera.fieldOfView;

        // The loop always runs for _time seconds whatever the starting value. Starting from 45, it
        // reaches the target halfway and the clamp holds it there for the rest.
        while (tim > 0)
        {
            tim -= Time.deltaTime;
            curFov += speed*Time.deltaTime/_time;
            curFov = Mathf.Clamp(curFov, minfov, maxfov);

            m_camera.fieldOfView = curFov;
            yield return null;
        }
    }
}

/*
 * Keeps a UI icon over a moving world position. An AIR_BORNE event stores that position, and each
 * physics step projects it through the active camera into canvas units and writes the result to
 * the icon's RectTransform. A DESTROY_AIR_BORNE event passes the icon's transform to
 * ResoucesLoading.Instance.Remove. Init must run before the first FixedUpdate, because the
 * projection reads the canvas and, in vehicle mode, the vehicle camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class AirborneAttack : MonoBehaviour
{
    CanvasScaler m_canvas;
    Vector3 m_pos = Vector3.zero;
    Camera m_vehicleCamera;    

    public void Init()
    {
        m_canvas = BattleUIManager.Instance.GetCanvas();
        if (GameModeManager.Instance.IsVehicleMode())
        {
            m_vehicleCamera = GameObject.Find("VehicleCamera").GetComponent<Camera>();
        }
        vp_TargetEvent<Vector3>.Register(transform, EventName.AIR_BORNE, GetPos);
        vp_TargetEvent.Register(transform, EventName.DESTROY_AIR_BORNE, DestoryIcon);
    }

    private void OnDestroy()
    {
        vp_TargetEvent<Vector3>.Unregister(transform, EventName.AIR_BORNE, GetPos);
        vp_TargetEvent.Unregister(transform, EventName.DESTROY_AIR_BORNE, DestoryIcon);
    }

    private void FixedUpdate()
    {
        transform.GetComponent<RectTransform>().anchoredPosition = WorldToScenePoint(m_pos);
    }

    private void GetPos(Vector3 _pos)
    {
        m_pos = _pos;
    }


    //坐标转化
    Vector2 WorldToScenePoint(Vector3 _pos)
    {
        CanvasScaler _match = m_canvas;
        // Blends the width and height scale factors by matchWidthOrHeight. With a 1920x1080
        // screen, a 1280x720 reference and a match of 0.5, this gives 0.75 + 0.75 = 1.5, so the
        // screen point (960, 540) becomes (640, 360).
        float wLogWidth = UnityEngine.Screen.width / _match.referenceResolution.x * (1 - _match.matchWidthOrHeight)
            + UnityEngine.Screen.height / _match.referenceResolution.y * _match.matchWidthOrHeight;
        Vector2 result = Vector2.zero;

        Camera _vehicleCamera = GameModeManager.Instance.IsVehicleMode() ? m_vehicleCamera : Camera.main;

        Vector2 position = RectTransformUtility.WorldToScreenPoint(_vehicleCamera, _pos);
        result = new Vector2(position.x / wLogWidth, position.y / wLogWidth);

        return result;
    }

    private void DestoryIcon()
    {
        ResoucesLoading.Instance.Remove(transform);
    }
}

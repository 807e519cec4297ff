using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A floating text in the scene ("battleui/ShowTips3D"), e.g. the gold a broken prop gave: shown by
/// the target message MSG_SHOWTIPS3D with a TipsInfo, it rises for a moment and is then removed.
/// </summary>
public class ShowTips3D : MonoBehaviour
{
    public class TipsInfo
    {
        public string textinfo;
    }

    public float m_showTime = 1.5f;
    public float m_riseSpeed = 0.5f;

    private float m_time;

    void Awake()
    {
        vp_TargetEvent<GameDefine.MessageType, object>.Register(gameObject, "TargetMessageType", EventMessageHandle);
    }

    void OnDestroy()
    {
        vp_TargetEvent<GameDefine.MessageType, object>.Unregister(gameObject, "TargetMessageType", EventMessageHandle);
    }

    private void EventMessageHandle(GameDefine.MessageType _msgType, object _arg)
    {
        if (_msgType != GameDefine.MessageType.MSG_SHOWTIPS3D)
        {
            return;
        }
        TipsInfo tips = _arg as TipsInfo;
        Text text = GetComponentInChildren<Text>();
        if (text != null && tips != null)
        {
            text.text = tips.textinfo;
        }
        m_time = m_showTime;
    }

    void Update()
    {
        transform.position += Vector3.up * m_riseSpeed * Time.deltaTime;
        m_time -= Time.deltaTime;
        if (m_time <= 0f)
        {
            Destroy(gameObject);
        }
    }
}

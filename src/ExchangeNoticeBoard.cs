/*
 * A notice panel whose close and confirm buttons both destroy the parent object. Listeners are
 * added on enable and removed on disable, so they never stack.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExchangeNoticeBoard : MonoBehaviour {

    private Button m_closeButton;
    private Button m_confirmButton;

    private void Awake()
    {
        m_closeButton = transform.Find("PanelBg/PicPanel/Image/CloseButton").GetComponent<Button>();
        m_confirmButton = transform.Find("PanelBg/PicPanel/Image/ConfirmButton").GetComponent<Button>();
    }

    void OnEnable () 
    {
        m_closeButton.onClick.AddListener(Close);
        m_confirmButton.onClick.AddListener(Close);
    }

    private void OnDisable()
    {
        m_closeButton.onClick.RemoveAllListeners();
        m_confirmButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Destroys the parent rather than this object, so the whole notice tree goes with it.
    /// </summary>
    private void Close()
    {
        Destroy(transform.parent.gameObject);
    }
}

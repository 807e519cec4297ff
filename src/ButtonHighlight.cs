/*
 * Toggles a button's highlight child and text color from a per-transform bool event. It subscribes
 * while the object is enabled and unsubscribes when disabled, so only enabled buttons react.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonHighlight : MonoBehaviour {
    private Text m_text;
    private GameObject m_highLight;
	// Use this for initialization
	void Awake () {
        // Children named "Text" and "HighLight" must exist under this transform, or Awake throws.
        m_text = transform.Find("Text").GetComponent<Text>();
        m_highLight = transform.Find("HighLight").gameObject;
	}
	
    private void OnEnable()
    {
        vp_TargetEvent<bool>.Register(transform, EventName.SHOW_BUTTON_HIGHLIGHT, ShowHighlight);
    }

    private void OnDisable()
    {
        vp_TargetEvent<bool>.Unregister(transform, EventName.SHOW_BUTTON_HIGHLIGHT, ShowHighlight);
    }

    /// <summary>
    /// True shows the highlight with the lighter text color; false hides it and uses the other
    /// color.
    /// </summary>
    public void ShowHighlight(bool _show)
    {
        if (_show)
        {
            m_highLight.SetActive(true);
            m_text.color = new Color32(224, 236, 250, 255);
        }
        else
        {
            m_highLight.SetActive(false);
            m_text.color = new Color32(123, 123, 234, 255);
        }
    }
}

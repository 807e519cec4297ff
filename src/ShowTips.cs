using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle tip ("battleui/Tips"): an icon and a line of text shown for a few seconds.
/// </summary>
public class ShowTips : MonoBehaviour
{
    public float m_showTime = 2f;

    private Image m_icon;
    private Text m_text;
    private float m_time;

    void Awake()
    {
        m_icon = transform.Find("icon").GetComponent<Image>();
        m_text = transform.Find("text").GetComponent<Text>();
    }

    public void showTips(string _pic, string _text)
    {
        gameObject.SetActive(true);
        m_icon.sprite = IconManager.Instance.GetSpriteByImgName(_pic);
        m_text.text = _text;
        m_time = m_showTime;
    }

    void Update()
    {
        m_time -= Time.deltaTime;
        if (m_time <= 0f)
        {
            gameObject.SetActive(false);
        }
    }
}

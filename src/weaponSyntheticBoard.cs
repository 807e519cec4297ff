using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The result board after a weapon is crafted from fragments (type 1, WeaponCanvasUI) or raised a
/// star (type 2, WeaponProperties): the weapon's name, icon and stars until closed.
/// </summary>
public class weaponSyntheticBoard : MonoBehaviour
{
    private Text m_titleText;
    private Text m_nameText;
    private Image m_iconImage;
    private Transform m_stars;

    void Awake()
    {
        m_titleText = transform.Find("Board/TitleText").GetComponent<Text>();
        m_nameText = transform.Find("Board/NameText").GetComponent<Text>();
        m_iconImage = transform.Find("Board/IconImage").GetComponent<Image>();
        m_stars = transform.Find("Board/Stars");
        transform.Find("Board/CloseButton").GetComponent<Button>().onClick.AddListener(Close);
    }

    public void initStart(WeaponInif _weaponInif, int _type)
    {
        m_titleText.text = _type == 1 ? "合成成功" : "升星成功";
        m_nameText.text = _weaponInif.m_Name;
        m_iconImage.sprite = IconManager.Instance.GetSpriteOfWeaponByWeaponID(_weaponInif.m_ID);
        // A star advance shows the new star.
        int stars = _type == 1 ? _weaponInif.m_StarNum : _weaponInif.m_StarNum + 1;
        for (int i = 0; i < m_stars.childCount; i++)
        {
            m_stars.GetChild(i).gameObject.SetActive(i < stars);
        }
    }

    private void Close()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        Destroy(gameObject);
    }
}

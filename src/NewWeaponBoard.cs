using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The "new weapon" board ("common/NewWeaponBoard", PushManager.PushWeaponTip): shows each new
/// weapon in turn with its name and icon; the button moves to the next and closes after the last.
/// </summary>
public class NewWeaponBoard : MonoBehaviour
{
    private Text m_titleText;
    private Text m_nameText;
    private Image m_iconImage;
    private List<int> m_weaponIDs = new List<int>();
    private int m_index;

    void Awake()
    {
        m_titleText = transform.Find("Board/TitleText").GetComponent<Text>();
        m_nameText = transform.Find("Board/NameText").GetComponent<Text>();
        m_iconImage = transform.Find("Board/IconImage").GetComponent<Image>();
        transform.Find("Board/OkButton").GetComponent<Button>().onClick.AddListener(Next);
    }

    public void SetWeaponID(List<int> _weaponIDs, EN_WEAPONTIPTYPE _type)
    {
        m_weaponIDs = _weaponIDs;
        m_index = 0;
        m_titleText.text = _type == EN_WEAPONTIPTYPE.e_BuySuccess ? "购买成功" : "获得新武器";
        ShowWeapon();
    }

    private void ShowWeapon()
    {
        int weaponID = m_weaponIDs[m_index];
        m_nameText.text = wpnConfig.Instance().getById(weaponID.ToString(), "wpn_name");
        m_iconImage.sprite = IconManager.Instance.GetSpriteOfWeaponByWeaponID(weaponID);
    }

    private void Next()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_index++;
        if (m_index < m_weaponIDs.Count)
        {
            ShowWeapon();
        }
        else
        {
            Destroy(gameObject);
        }
    }
}

/*
 * Shows the division-change panel. When a DIVISION_UPDATE event arrives, it compares the new
 * division with the one SaveManager holds and picks success or fail background and title sprites.
 * It then draws the division's logo, type and level sprites and saves the new value. Listeners
 * exist only while the object is enabled, and the close button destroys the parent object, which
 * removes the whole panel.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;

public class DivisionUpdate : MonoBehaviour {

	private Image m_BgImage;
	private Image m_titleImage;
	private Image m_divisionLogoImage;
	private Image m_divisionTypeImage;
	private Image m_divisionLvImage;

	private Button m_closeButton;
	private AudioSource m_audio;

	private void Awake()
	{
		// These are fixed child paths under PanelBg/Board; if a child is renamed, Find returns
		// null and GetComponent throws here.
		m_BgImage = transform.Find("PanelBg/Board/BG").GetComponent<Image>();
		m_titleImage = transform.Find("PanelBg/Board/Title").GetComponent<Image>();
       	m_divisionLogoImage = transform.Find("PanelBg/Board/DivisionLogo").GetComponent<Image>();
       	m_divisionTypeImage = transform.Find("PanelBg/Board/DivisionType").GetComponent<Image>();
       	m_divisionLvImage = transform.Find("PanelBg/Board/DivisionLv").GetComponent<Image>();
       	m_closeButton = transform.Find("PanelBg/Board/CloseButton").GetComponent<Button>();
		m_audio = GetComponent<AudioSource>();
	}

	private void Refresh(int _division)
	{
		int old_divison = SaveManager.Instance.GetPlayerDivision();
        // A saved division of 0, or an equal one, skips both branches, so background and title
        // keep their current sprites. For example, with 3 saved, a new value of 4 gives the
        // success pair and 2 gives the fail pair.
        if(_division > old_divison && old_divison != 0)
        {
		    m_BgImage.sprite = IconManager.Instance.GetSpriteByImgName("BaseUI/UpgradeSuccessBG");
		    m_titleImage.sprite = IconManager.Instance.GetSpriteByImgName("BaseUI/UpgradeSuccessText");
        }
		else if (_division < old_divison&& old_divison != 0)
		{
			m_BgImage.sprite = IconManager.Instance.GetSpriteByImgName("BaseUI/UpgradeFailBG");
			m_titleImage.sprite = IconManager.Instance.GetSpriteByImgName("BaseUI/UpgradeFailText");
		}
        RefreshDivision(_division);
        // This runs after the comparison; saving first would make old and new always equal.
        SaveManager.Instance.SavePlayerDivision(_division);
	}

    private void RefreshDivision(int _division)
    {
        m_divisionLogoImage.sprite = PVP_PublicMethod.GetDivisionLogo(_division);
        m_divisionTypeImage.sprite = PVP_PublicMethod.GetDivisionType(_division);
        m_divisionLvImage.sprite = PVP_PublicMethod.GetDivisionTLv(_division);
    }

    #region 系统方法
    private void OnEnable()
	{
		m_closeButton.onClick.AddListener(Close);
		vp_GlobalEvent<int>.Register(EventName.DIVISION_UPDATE, Refresh);
		AudioMusicManager.PlayEffectByID("UI_levelup_wpn", m_audio);
	}
	
	private void OnDisable()
	{
		m_closeButton.onClick.RemoveAllListeners();
		vp_GlobalEvent<int>.Unregister(EventName.DIVISION_UPDATE, Refresh);
	}
	#endregion

	#region 按钮响应
	private void Close()
	{
		Destroy(transform.parent.gameObject);
	}
	#endregion
}

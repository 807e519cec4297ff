using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The reload button of the battle HUD ("addBulletButton"). It keeps the rounds left in the
/// clip of the weapon in hand, asks the role to reload (RELOADCLIP) when pressed or when the clip
/// runs dry, and fills the clip when the reload the role started (UIADDBULLET) is over, that is
/// when the role's upper body goes back to rest (UPACTIONEVENT Event_UpIdle). SelectBullet
/// switches between common and special rounds.
/// </summary>
public class AddBulletButtonPress : MonoBehaviour, IPointerDownHandler
{
    public bool m_isAddBullet = false;          //正在换弹

    private ObscuredInt m_currentBullet = 0;
    private bool m_isCommonBullet = true;
    private bool m_isShowButton = true;
    private const float c_progressTime = 1f;
    private const int c_roleID = 11;
    private float m_reloadCount;
    private bool m_isSynced = false;
    private ChangeWeapon m_changeWeapon;
    private Button m_button;
    private Image m_image;

    void Awake()
    {
        vp_GlobalEvent<int>.Register(EventName.UIADDBULLET, UIAddBullet);
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Register(EventName.UPACTIONEVENT, UpActionEvent);
        m_button = GetComponent<Button>();
        m_image = GetComponent<Image>();
    }

    void Start()
    {
        m_changeWeapon = BattleUIManager.Instance.JoyRoot.GetComponentInChildren<ChangeWeapon>();
        SyncBullet();
    }

    void OnDestroy()
    {
        vp_GlobalEvent<int>.Unregister(EventName.UIADDBULLET, UIAddBullet);
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Unregister(EventName.UPACTIONEVENT, UpActionEvent);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!m_isShowButton)
        {
            return;
        }
        DataReportManager.instance.RecordFightButton("换弹");
        if (m_changeWeapon != null && (int)m_currentBullet >= m_changeWeapon.m_TextMaxNum)
        {
            return;
        }
        addBullet();
    }

    /// <summary>
    /// Asks the role to reload: type 0 for common rounds, 1 for special rounds.
    /// </summary>
    public void addBullet()
    {
        if (m_isAddBullet)
        {
            return;
        }
        vp_GlobalEvent<int>.Send(EventName.RELOADCLIP, m_isCommonBullet ? 0 : 1);
    }

    /// <summary>
    /// Takes the clip of the weapon in hand once the weapon panel has it.
    /// </summary>
    private void SyncBullet()
    {
        if (m_changeWeapon != null && m_changeWeapon.m_TextMaxNum > 0)
        {
            m_currentBullet = m_changeWeapon.m_TextCurnum;
            m_isSynced = true;
            setBulletStatus(true);
        }
    }

    /// <summary>
    /// The role has started its reload.
    /// </summary>
    private void UIAddBullet(int _type)
    {
        m_isAddBullet = true;
        m_reloadCount = 0f;
    }

    /// <summary>
    /// The reload is over when the player's upper body goes back to rest: the clip is full.
    /// </summary>
    private void UpActionEvent(GameDefine.ActionEvent _eventID, int _roleID)
    {
        if (!m_isAddBullet || _roleID != c_roleID || _eventID != GameDefine.ActionEvent.Event_UpIdle)
        {
            return;
        }
        m_isAddBullet = false;
        if (m_changeWeapon != null)
        {
            m_currentBullet = m_changeWeapon.m_TextMaxNum;
            m_changeWeapon.SetBulletNum((int)m_currentBullet, 0);
        }
        setBulletStatus(true);
    }

    void Update()
    {
        if (!m_isSynced)
        {
            SyncBullet();
        }
        if (!m_isAddBullet)
        {
            return;
        }
        m_reloadCount += Time.deltaTime;
        if (m_changeWeapon != null)
        {
            m_changeWeapon.SetImageProgress(Mathf.Clamp01(m_reloadCount / c_progressTime));
        }
    }

    public bool getAddBulletStatus()
    {
        return m_isAddBullet;
    }

    public ObscuredInt getCurrentBullet()
    {
        return m_currentBullet;
    }

    public void setCurrentBullet(ObscuredInt _value)
    {
        m_currentBullet = _value;
    }

    /// <summary>
    /// The button looks usable while the clip is not full and no reload runs.
    /// </summary>
    public void setBulletStatus(bool _value)
    {
        if (!m_isShowButton || m_image == null)
        {
            return;
        }
        bool full = m_changeWeapon != null && (int)m_currentBullet >= m_changeWeapon.m_TextMaxNum;
        m_image.color = (_value && !full && !m_isAddBullet) ? new Color(1, 1, 1, 1f) : new Color(1, 1, 1, 0.3f);
    }

    /// <summary>
    /// A weapon switch ends a reload and takes the rounds left in the new weapon.
    /// </summary>
    public void changeWeaponBullet(int _weaponType)
    {
        m_isAddBullet = false;
        if (m_changeWeapon != null)
        {
            m_currentBullet = m_changeWeapon.m_TextCurnum;
        }
        setBulletStatus(true);
    }

    /// <summary>
    /// true: common rounds; false: special rounds. The choice is loaded with the next reload.
    /// </summary>
    public void SelectBullet(bool _isCommon)
    {
        m_isCommonBullet = _isCommon;
        vp_GlobalEvent<bool>.Send(EventName.RELOADSPECIALCLIP, !_isCommon);
        m_currentBullet = 0;
        addBullet();
    }

    public void SetButtonStatus(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;
        if (m_button != null)
        {
            m_button.interactable = buttonStatus;
        }
        if (m_image != null)
        {
            m_image.color = buttonStatus ? new Color(1, 1, 1, 1f) : new Color(1, 1, 1, 0);
        }
    }
}

/*
 * Drives a crouch button that dims while the player is crouched and can be hidden completely.
 * Awake registers for the global RESURGENCE and UICROUCH events and finds the crosshair images and
 * the weapon switcher under the battle UI's JoyRoot. OnDestroy unregisters both events. A click on
 * a shown, active button reports the press and sends CROUCH true only when not already crouched.
 * The crouched state and the crosshair swap are applied when UICROUCH arrives. m_isCrouch and
 * m_isShowButton together decide the image colour, so setCrouchStatus and SetButtonStatus both
 * recompute it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class CrouchButtonPress : MonoBehaviour, IPointerClickHandler{

    /// <summary>
    /// 是否蹲下
    /// </summary>
    private bool m_isCrouch;

    /// <summary>
    /// 显示的颜色
    /// </summary>
    private Color m_showColor;

    /// <summary>
    /// 是否显示该按钮
    /// </summary>
    private bool m_isShowButton = true;

    /// <summary>
    /// 蹲下的准心容器
    /// </summary>
    private Transform m_crouchCrossHair;

    /// <summary>
    /// 开火的准心容器
    /// </summary>
    private Transform m_fireCrossHair;

    /// <summary>
    /// 开火的狙击枪瞄准的准心容器
    /// </summary>
    private Transform m_snipeCrossHair;

    /// <summary>
    /// 增加子弹效果
    /// </summary>
    private Transform m_addBulletEffect;

    /// <summary>
    /// Asked in changeCrossCircle which weapon type is held, to decide which crosshair to hide.
    /// </summary>
    private ChangeWeapon m_weaponManager;

	void Awake () {
        // RESURGENCE resets the button to the crouched look. UICROUCH applies the crouched state
        // and swaps crosshairs.
        vp_GlobalEvent.Register(EventName.RESURGENCE, new vp_GlobalCallback(EventResurgence));
        vp_GlobalEvent.Register(EventName.UICROUCH, new vp_GlobalCallback(UICrouch));

        // All paths below are relative to JoyRoot. A missing child leaves a null Transform, which
        // throws when later used, or at once for wp_change.
        Transform m_root = BattleUIManager.Instance.JoyRoot;
        m_addBulletEffect = m_root.Find("addBulletEffect/addBulletEffectImage");
        m_crouchCrossHair = m_root.Find("Crosshair/CrouchCrosshair/crossHairImage");
        m_fireCrossHair = m_root.Find("Crosshair/FireCrosshair/CrosshairImage");
        m_snipeCrossHair = m_root.Find("Crosshair/snipeCrossHair/snipeCrossHairImage");
        m_weaponManager = m_root.Find("wp_change").GetComponent<ChangeWeapon>();
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.RESURGENCE, new vp_GlobalCallback(EventResurgence));
        vp_GlobalEvent.Unregister(EventName.UICROUCH, new vp_GlobalCallback(UICrouch));
    }

	// Use this for initialization
	void Start () {
        // Starts crouched, so the alpha is 0.3 and clicks send no CROUCH event until
        // setCrouchStatus(false) is called.
        m_isCrouch = true;
        setCrouchStatus (m_isCrouch);
        // Visibility comes from ButtonUnblock's "crouchButton" flag. setCrouchStatus already ran,
        // so m_showColor is set before SetButtonStatus reads it.
        if(ButtonUnblock.Instance().GetIsShow("crouchButton"))
        {
            SetButtonStatus(true);
        }else
        {
            SetButtonStatus(false);
        }
    }

	/// <summary>
    /// 按钮点击处理事件
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks are ignored while the object is inactive in the hierarchy or hidden through
        // SetButtonStatus(false).
        if(!this.gameObject.activeInHierarchy)
        {
            return ;
        }
        if (!m_isShowButton)
            return;
        DataReportManager.instance.RecordFightButton("蹲下");
        playerCrouch();
    }

    /// <summary>
    /// 设置蹲下状态
    /// </summary>
    public void setCrouchStatus(bool isCrouch)
    {
        m_isCrouch = isCrouch;
        // Crouched gives white at 30% alpha, standing gives opaque white. A hidden button gets
        // alpha 0 in either state, but m_showColor is kept for when it is shown again.
        if (m_isCrouch)
        {
            m_showColor = new Color(1f, 1f, 1f, 0.3f);
        }
        else
        {
            m_showColor = new Color(1f, 1f, 1f, 1f);
        }
        if (m_isShowButton)
        {
            GetComponent<Image>().color = m_showColor;
        }
        else
        {
            GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        }
    }

    private void EventResurgence()
    {
        setCrouchStatus(true);
    }

    /// <summary>
    /// 得到蹲下状态
    /// </summary>
    /// <returns></returns>
    public bool getCrouchStatus()
    {
        return m_isCrouch;
    }

    /// <summary>
    /// 设置玩家蹲下
    /// </summary>
    public void playerCrouch()
    {
        // GUIDE_START 42 is sent on every call, even when already crouched.
        vp_GlobalEvent<int>.Send("GUIDE_START", 42);
        // Only requests the crouch. m_isCrouch is changed by UICrouch or setCrouchStatus, not
        // here.
        if (!m_isCrouch)
        {
            vp_GlobalEvent<bool>.Send(EventName.CROUCH, true);
        }
    }

    private void UICrouch()
    {
        vp_GlobalEvent<string,string>.Send("GuideSystemEventName", "ClickButton", "crouchButton");
        setCrouchStatus(true);
        changeCrossCircle();
    }

    /// <summary>
    /// 切换准心圆圈
    /// </summary>
    public void changeCrossCircle()
    {
        // The crouch crosshair is shown only while the add-bullet effect image is inactive.
        if (!m_addBulletEffect.gameObject.activeSelf)
        {
            m_crouchCrossHair.gameObject.SetActive(true);
        }
        else
        {
            m_crouchCrossHair.gameObject.SetActive(false);
        }

        ChangeWeapon.EN_WeaponTakeType type = m_weaponManager.GetCurWeaponType();
        // Carbine and autocannon hide the fire crosshair. Sniper hides the scope crosshair and
        // sends OPENSNIPEGLASS false. Any other type leaves them unchanged.
        switch (type)
        {
            case ChangeWeapon.EN_WeaponTakeType.e_Carbine:
                m_fireCrossHair.gameObject.SetActive(false);

                break;
            case ChangeWeapon.EN_WeaponTakeType.e_Snipe:
                m_snipeCrossHair.gameObject.SetActive(false);
                vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, false);
                break;
            case ChangeWeapon.EN_WeaponTakeType.e_Autocannons:
                m_fireCrossHair.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// 设置此按钮的显示状态
    /// </summary>
    /// <param name="buttonStatus"></param>
    public void SetButtonStatus(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;
        Color targetColor;
        if (m_isShowButton)
        {
            targetColor = m_showColor;
        }
        else
        {
            targetColor = new Color(1f, 1f, 1f, 0f);
        }
        // Hiding also disables interaction. At alpha 0 the button is invisible but stays in the
        // hierarchy.
        GetComponent<Button>().interactable = buttonStatus;
        GetComponent<Image>().color = targetColor; 
    }
}

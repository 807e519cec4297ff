/*
 * Makes a left or right arrow button step the shown weapon through WeaponDataManager and dim
 * itself at the end of the range. Its direction comes from the GameObject name, ButtonWpLeft or
 * ButtonWpRight. A click sends WEAPONLEFTRIGHT so every arrow rechecks its color, and
 * WEAPONUIREFRESH so WeaponCanvasUI redraws.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class WeaponChange : MonoBehaviour
{
    protected AudioSource m_Audio;
    private Image m_arrowImage;
    private Button m_changButton;
    Color m_activeColor;
    Color m_disableColor;
    void Awake()
    {
        m_Audio = GetComponent<AudioSource>();
        m_arrowImage = GetComponent<Image>();
        m_changButton = GetComponent<Button>();
        m_activeColor = new Color(255, 255, 255, 1);
        // The disabled color keeps the same RGB with a lower alpha; a dimmed arrow only fades, and
        // the button is not made non-interactable.
        m_disableColor = new Color(255, 255, 255, 0.2745098f);
        
    }

    void OnEnable()
    {
        CheckLeftOrRight();
        m_changButton.onClick.AddListener(OnPointerClick);
        vp_GlobalEvent.Register(EventName.WEAPONLEFTRIGHT, CheckLeftOrRight);
    }

    void OnDisable()
    {
        vp_GlobalEvent.Unregister(EventName.WEAPONLEFTRIGHT, CheckLeftOrRight);
        m_changButton.onClick.RemoveAllListeners();
    }
    /// <summary>
    /// 检查左右按钮是否灰掉
    /// </summary>
    void CheckLeftOrRight()
    {
        // The color is reset first, so an arrow dimmed at one end lights up again once the index
        // moves: left dims at index 0, right at WEAPONNUM - 1.
        int currentWeapen = WeaponDataManager.instance.m_currentUiWeapon;

        m_arrowImage.color = m_activeColor;
        if (currentWeapen == 0 && gameObject.name.Equals("ButtonWpLeft"))
        {
            m_arrowImage.color = m_disableColor;
            return;
        }
        if (currentWeapen == WeaponDataManager.WEAPONNUM - 1 && gameObject.name.Equals("ButtonWpRight"))
        {
            m_arrowImage.color = m_disableColor;
            return;
        }
    }




    public void OnPointerClick()
    {
        if (gameObject.name.Equals("ButtonWpLeft"))
        {
            WeaponDataManager.instance.weponChange(-1);      //向左切换枪械
        }
        else if (gameObject.name.Equals("ButtonWpRight"))
        {
            WeaponDataManager.instance.weponChange(1);     //向右切换枪械
        }

        vp_GlobalEvent.Send(EventName.WEAPONLEFTRIGHT);  // Left and right button setting left and right colour
        vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);  // 界面刷新

        AudioMusicManager.PlayEffectByID("UI_button", m_Audio, 0f, false, false);
    }
}

/*
 * Holds the crouch, fire and grenade crosshair images, found by path under this object. It tints
 * all of them with one colour, toggles a crosshair effect through SET_ZHUNXIN, and deactivates the
 * whole crosshair when GAMESUCESS arrives. Awake fills every reference, and Start then uses them.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrosshairColorChange : MonoBehaviour
{

    private Image m_crouchSprite;

    private Image m_fireCenterSprite;
    private Image m_fireLeftSprite;
    private Image m_fireRightSprite;
    private Image m_fireUpSprite;
    private Image m_fireDownSprite;

    private Image m_grenadeCrossHair;
    private GameObject m_zhunxin;

    // Use this for initialization
    void Start()
    {
        // Runs after Awake has found the sprite, so the centre piece starts hidden.
        m_fireCenterSprite.gameObject.SetActive(false);
    }

    public void crossHair(Color color)
    {
        // Tints all pieces, including the hidden centre, so they match if it is shown later.
        m_crouchSprite.color = color;

        m_fireLeftSprite.color = color;
        m_fireRightSprite.color = color;
        m_fireUpSprite.color = color;
        m_fireDownSprite.color = color;
        m_fireCenterSprite.color = color;
        m_grenadeCrossHair.color = color;
    }

    void Awake()
    {
        m_crouchSprite = transform.Find("CrouchCrosshair/crossHairImage").GetComponent<Image>();
        m_grenadeCrossHair = transform.Find("CrouchCrosshair/grenadesProgress").GetComponent<Image>();

        m_zhunxin = transform.Find("CrouchCrosshair/grenadesProgress/ef_zhunxin_texiao").gameObject;

        Transform fireCrosshair = transform.Find("FireCrosshair/CrosshairImage");
        m_fireCenterSprite = fireCrosshair.Find("crossFireCenter").GetComponent<Image>();
        m_fireLeftSprite = fireCrosshair.Find("crossFireLeft").GetComponent<Image>();
        m_fireRightSprite = fireCrosshair.Find("crossFireRight").GetComponent<Image>();
        m_fireUpSprite = fireCrosshair.Find("crossFireUp").GetComponent<Image>();
        m_fireDownSprite = fireCrosshair.Find("crossFireDown").GetComponent<Image>();

        vp_GlobalEvent.Register(EventName.GAMESUCESS, EventGameSucess);
        vp_GlobalEvent<bool>.Register(EventName.SET_ZHUNXIN, setZhunXin);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.GAMESUCESS, EventGameSucess);
        vp_GlobalEvent<bool>.Unregister(EventName.SET_ZHUNXIN, setZhunXin);
    }

    public void setZhunXin(bool isShow)
    {
        // Shows or hides the effect object found under grenadesProgress.
        m_zhunxin.SetActive(isShow);
    }

    void EventGameSucess()
    {
        // On game success the whole crosshair object is deactivated.
        this.gameObject.SetActive(false);
    }
}

/*
 * Drives the right-move button of the battle joystick through global events. RUNSIDE enables or
 * disables it by cover position, and RIGHTBUTTON sets it directly. UIRIGHTMOVE, a guided move,
 * locks both direction buttons and turns the crouch button on. Handlers are registered in Awake
 * and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The button that moves the player to the cover on the right; the twin of LeftDirectionButtonPress.
/// m_isShow controls whether it works, and m_isShowButton whether it is visible at all.
/// </summary>
public class RightDirectionButtonPress : MonoBehaviour, IPointerDownHandler
{
    public bool m_isShow;
    private CrouchButtonPress crouch;
    private Color m_showColor;
    private LeftDirectionButtonPress m_leftButton;
    //是否开启下蹲和切换掩体按钮的显示
    private bool m_isShowButton = true;

    void Awake()
    {
        vp_GlobalEvent<int>.Register(EventName.RUNSIDE, UpdateButtonStatus);
        vp_GlobalEvent.Register(EventName.UIRIGHTMOVE, UIRightMove);
        vp_GlobalEvent<bool>.Register(EventName.RIGHTBUTTON, setButtonStatus);
        // Awake needs BattleUIManager.Instance with a JoyRoot that holds both sibling buttons.
        m_leftButton = BattleUIManager.Instance.JoyRoot.transform.Find("leftDirection").GetComponent<LeftDirectionButtonPress>();
        crouch = BattleUIManager.Instance.JoyRoot.transform.Find("crouchButton").GetComponent<CrouchButtonPress>();
    }

    void Start()
    {
        // Start applies the m_isShow value set on the component.
        setButtonStatus(m_isShow);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<int>.Unregister(EventName.RUNSIDE, UpdateButtonStatus);
        vp_GlobalEvent.Unregister(EventName.UIRIGHTMOVE, UIRightMove);
        vp_GlobalEvent<bool>.Unregister(EventName.RIGHTBUTTON, setButtonStatus);
    }

    public bool isEnabled()
    {
        return this.GetComponent<Button>().enabled;
    }

    public void setButtonStatus(bool isShow)
    {
        m_isShow = isShow;
        // Only the Button component is disabled. Pointer-down still arrives, which is why
        // OnPointerDown checks m_isShow again.
        GetComponent<Button>().enabled = m_isShow;
        if (m_isShow)
        {
            // An enabled button is fully opaque, and a disabled one is dimmed to 0.3 alpha.
            m_showColor = new Color(1, 1, 1, 1f);
        }
        else
        {
            m_showColor = new Color(1, 1, 1, 0.3f);
        }

        // When the button is not shown, it is fully transparent whatever m_isShow says.
        if (m_isShowButton)
        {
            GetComponent<Image>().color = m_showColor;
        }
        else
        {
            GetComponent<Image>().color = new Color(1, 1, 1, 0);
        }
    }

    /// <summary>
    /// RUNSIDE 2 means the player is at the last cover, where this button is disabled.
    /// </summary>
    private void UpdateButtonStatus(int type)
    {
        if (type == 2)
        {
            setButtonStatus(false);
        }
        else
        {
            setButtonStatus(true);
            // Enabling the button also turns off the running guide.
            GuideSystem.Instance().DisableGuide();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Presses on an object that is inactive in the hierarchy are ignored.
        if (!this.gameObject.activeInHierarchy)
            return;
        if (m_isShowButton)
        {
            // The press is reported even while the button is disabled.
            DataReportManager.instance.RecordFightButton("切换掩体");
        }
        if (m_isShow && m_isShowButton)
        {
            vp_GlobalEvent.Send(EventName.RIGHTMOVE);
        }
    }

    private void UIRightMove()
    {
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 25);
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "rightDirection");
        // Both direction buttons lock, and crouch turns on with its crosshair switched.
        m_leftButton.setButtonStatus(false);
        setButtonStatus(false);
        crouch.setCrouchStatus(true);
        crouch.changeCrossCircle();
    }
}

/*
 * Drives the left cover-switch button with two flags. m_isShow (enabled) comes from the LEFTBUTTON
 * and RUNSIDE events. m_isShowButton (visible), set through SetButtonStatus, can hide the button
 * entirely. A press sends LEFTMOVE only when both flags allow it. UILEFTMOVE then disables both
 * direction buttons and moves the crouch button into its crouched state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LeftDirectionButtonPress: MonoBehaviour, IPointerDownHandler {
	public bool m_isShow;
	private CrouchButtonPress crouch;
	private Color m_showColor;
	private RightDirectionButtonPress m_rightButton;
    //是否开启下蹲和切换掩体按钮的显示，由于状态切换图打开
    private bool m_isShowButton = true;

	void Awake () {
        vp_GlobalEvent<int>.Register (EventName.RUNSIDE, UpdateButtonStatus);
		vp_GlobalEvent.Register(EventName.UILEFTMOVE,UILeftMove);
		vp_GlobalEvent<bool>.Register (EventName.LEFTBUTTON, setButtonStatus);
		// The sibling buttons are looked up under BattleUIManager's JoyRoot, so that root must
		// already exist when this Awake runs.
		m_rightButton=BattleUIManager.Instance.JoyRoot.transform.Find("rightDirection").GetComponent<RightDirectionButtonPress>();
		crouch=BattleUIManager.Instance.JoyRoot.transform.Find("crouchButton").GetComponent<CrouchButtonPress>();

	}
	void Start()
	{
		setButtonStatus (m_isShow);
	}

	private void DelayStart()
	{
		if(CoversManager.Instance.GetPosListCount()<=1)
		{
		}
	}
	
    void OnDestroy()
    {
        vp_GlobalEvent<int>.Unregister (EventName.RUNSIDE, UpdateButtonStatus);
        vp_GlobalEvent.Unregister(EventName.UILEFTMOVE, UILeftMove);
		vp_GlobalEvent<bool>.Unregister (EventName.LEFTBUTTON, setButtonStatus);
    }

	public bool isEnabled()
	{
		return this.GetComponent<Button>().enabled;
	}

	/// <summary>
	/// A disabled button is drawn at 0.3 alpha. While hidden it is fully transparent, but
	/// m_showColor is still remembered so SetButtonStatus(true) can restore the right look.
	/// </summary>
	public void setButtonStatus(bool isShow)
	{
		m_isShow = isShow;
		GetComponent<Button> ().enabled = m_isShow;
		if (m_isShow) {
			m_showColor = new Color(1, 1, 1, 1f);

		} else {

			m_showColor = new Color(1,1,1,0.3f);
		}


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
    /// Type 1 (first cover) disables the left button; any other type enables it and turns off the
    /// guide.
    /// </summary>
    private void UpdateButtonStatus(int type)
    {
        if (type == 1)
        {
            setButtonStatus(false);
        }
        else
        {
            setButtonStatus (true);
            GuideSystem.Instance().DisableGuide();
        }
    }

	void Update()
	{
	}
	
	public void OnPointerDown(PointerEventData eventData)
	{
        if (!this.gameObject.activeInHierarchy)
            return;
        if (m_isShowButton)
        {
            // The press is recorded whenever the button is visible, even when it is disabled.
            DataReportManager.instance.RecordFightButton("切换掩体");
        }
        if (m_isShow && m_isShowButton)
        {
			vp_GlobalEvent.Send(EventName.LEFTMOVE);
        }
	}

	private void UILeftMove()
	{
		vp_GlobalEvent<int>.Send("GUIDE_FINISH",25);
		vp_GlobalEvent<string,string>.Send("GuideSystemEventName", "ClickButton", "leftDirection");
		m_rightButton.setButtonStatus (false);
		setButtonStatus (false);
		crouch.setCrouchStatus (true);
		crouch.changeCrossCircle ();
	}

	public void pressLeftButton()
	{
	}

    /// <summary>
    /// Distinct from setButtonStatus: this controls visibility and interactability and reuses the
    /// last enabled or disabled color.
    /// </summary>
    public void SetButtonStatus(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;

        Color disable;
        if (m_isShowButton)
        {
            disable = m_showColor;
        }
        else
        {
            disable = new Color(1, 1, 1, 0);
        }

        GetComponent<Button>().interactable = buttonStatus;
        GetComponent<Image>().color = disable;
    }
}

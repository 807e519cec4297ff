/*
 * Converts finger and pointer movement into small normalized deltas that rotate a
 * CameraRootController, and switches the crosshair's aim assist by horizontal direction. Awake and
 * Start wire it up: they register global event handlers, turn on the crosshair children, request
 * the camera and the CrossHairSight through global events, and set the joystick image's
 * visibility. OnDrag and OnDrop forward drag events to the camera and set the drag flag. Update
 * runs UpdateJoyStickChange only while a drag is active, the joystick is shown and touch was
 * enabled with SetTouchEnable. The same object also attaches or removes the sniper crosshair
 * handler on global messages, and reports cover-side information when the player arrives at a
 * cover.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler, IDropHandler {

	private bool m_UseMobileInput;
	CameraRootController m_camera;
	private Vector2 m_direction = Vector2.zero;

	private bool m_IsTouch = false;
	private bool m_isShowButton = true;
	private bool m_firstPoint;
	private int m_touchCount;
	/// <summary>
	/// Holds the last recorded position for up to five touch indices. Each move is measured from
	/// this point and then overwrites it, so a delta covers one frame rather than the whole
	/// gesture.
	/// </summary>
	private Vector2[] m_basePoint;
	private Vector2[] _touchStartPoint ;
	private CrossHairSight m_CrossHairSight;

	/// <summary>
	/// This is a fixed reference size, not the real screen size, used to normalize pixel deltas;
	/// for example, a 128 px horizontal move becomes 0.1.
	/// </summary>
	private float sceenWidth = 1280;
	private float sceenHeight = 720;

	//user for android view
	private bool m_bDraging;
	/// <summary>
	/// Defaults to false, so no camera movement happens until SetTouchEnable(true) is called.
	/// </summary>
	private bool m_bTouch;

	private Image m_joystickImage;

	private void Awake()
	{
		GlobalLevelData.Instance.m_curScene = "mini_"; 
		RegisterAllMessage();

		vp_GlobalEvent.Register(EventName.CAMERAMOVE,new vp_GlobalCallback(EventCameraMove));
		vp_GlobalEvent.Register(EventName.PLAYARRIVE,new vp_GlobalCallback(PlayerArrive));

		EnableCrosshair();

		m_joystickImage = this.transform.Find("joystickImage").GetComponent<Image>();
	}

	private void RegisterAllMessage()
	{
		vp_GlobalEvent<GameDefine.MessageType,object>.Register("GlobalMessageType",EventMessageHandle);
	}

	private void UnRegisterAllMessage()
	{
		vp_GlobalEvent<GameDefine.MessageType,object>.Unregister("GlobalMessageType",EventMessageHandle);
	}

	private void EnableCrosshair()
	{
		this.transform.Find("Crosshair/FireCrosshair").gameObject.SetActive(true);
		this.transform.Find("Crosshair/CrouchCrosshair").gameObject.SetActive(true);
		this.transform.Find("Crosshair/snipeCrossHair").gameObject.SetActive(true);
	}

	private void OnDestroy()
	{
		UnRegisterAllMessage();
        vp_GlobalEvent.Unregister(EventName.CAMERAMOVE,EventCameraMove);
		vp_GlobalEvent.Unregister(EventName.PLAYARRIVE,new vp_GlobalCallback(PlayerArrive));
	}

	/// <summary>
	/// MSG_CHECKENEMYISINSNAPER attaches a SnipeCrossHandle to the sniper crosshair, and
	/// MSG_CHECKDONE destroys that component again.
	/// </summary>
	private void EventMessageHandle(GameDefine.MessageType _msgType,object _arg)
	{
		switch(_msgType)
		{
		case GameDefine.MessageType.MSG_CHECKENEMYISINSNAPER:
            {
                base.transform.FindChild("Crosshair/snipeCrossHair").gameObject.AddComponent<SnipeCrossHandle>();
                break;
            }

		case GameDefine.MessageType.MSG_CHECKDONE:
            {
                Destroy(base.transform.FindChild("Crosshair/snipeCrossHair").gameObject.GetComponent<SnipeCrossHandle>());
                break;
            }
		}
	}

	private void EventCameraMove()
	{
	}

	/// <summary>
	/// Reports which side buttons apply at the current cover. With one or fewer cover positions,
	/// both direction buttons are disabled. Otherwise RUNSIDE sends 1 at the first index, 2 at the
	/// last and 3 in between; for example, 4 positions with curIndex 3 sends 2.
	/// LeftDirectionButtonPress disables itself on 1.
	/// </summary>
	private void PlayerArrive()
	{
		BattleUIManager.Instance.HideEventMask(true,BattleUIManager.HideMaskType.E_commom);

		if(CoversManager.Instance.GetPosListCount()<=1)
		{
			vp_GlobalEvent<bool>.Send(EventName.LEFTBUTTON,false);
			vp_GlobalEvent<bool>.Send(EventName.RIGHTBUTTON,false);
		}
		else
		{
			int side=CoversManager.Instance.curIndex;
			if(side==0)
			{
				vp_GlobalEvent<int>.Send(EventName.RUNSIDE,1);
			}
			else if(side==CoversManager.Instance.GetPosListCount()-1)
			{
				vp_GlobalEvent<int>.Send(EventName.RUNSIDE,2);
			}
			else
			{
				vp_GlobalEvent<int>.Send(EventName.RUNSIDE,3);
			}
		}
	}
	
    void Start ()
    {
		this.m_UseMobileInput = false;
		m_basePoint = new Vector2[5];
		_touchStartPoint = new Vector2[5];

		m_touchCount = 0;
		m_camera = vp_GlobalEventReturn<CameraRootController>.Send(EventName.GETCAMARE);
		if (ButtonUnblock.Instance().GetIsShow("joystickImage"))
        {
			SetButtonStatus(true);	
		}
		else
        {
			SetButtonStatus(false);
		}

		Transform point = vp_GlobalEventReturn<Transform>.Send(EventName.GETUISLIP);
		// A Unity object tests false when it is null or destroyed, so a missing UI slip leaves
		// m_CrossHairSight unset.
		if(point)
		{
			m_CrossHairSight = point.GetComponent<CrossHairSight>();
		}
	}

	public void SetTouchEnable(bool _value)
	{
		m_bTouch = _value;
	}

	public void OnDrop(PointerEventData eventData)
	{
		// Resets the touch tracking so that the next touch seeds fresh base points instead of
		// producing a jump.
		m_bDraging = false;
		m_firstPoint = false;
		m_touchCount = 0;
		if(m_camera)
		{
			m_camera.OnDrop(eventData);
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		m_bDraging = true;
		if(m_camera)
		{
			m_camera.OnDrag(eventData);
		}
	}

	void Update()
	{
		if(m_bDraging && m_isShowButton && m_bTouch)
		{
			UpdateJoyStickChange();
		}
		// A Fire1 press stores the pointer position as both the base point and the start point for
		// the mouse path.
		if(Input.GetButtonDown("Fire1"))//add this function for TouchDown while press left touch
		{
			m_basePoint[0] =Input.mousePosition;
			m_IsTouch = true;
			_touchStartPoint[0] = m_basePoint[0];
		}
		if(Input.GetButtonUp("Fire1"))
		{
			m_IsTouch = false;
			_touchStartPoint[0] = Vector3.zero ;
		}
	}

	//Joystick 的实现方式
	private void UpdateJoyStickChange()
	{
		m_UseMobileInput =true;

		if(Input.GetMouseButton(0) && m_UseMobileInput == false)
		{
			m_direction.x = Input.GetAxis("Mouse X") * 4 / sceenWidth;
			m_direction.y = Input.GetAxis("Mouse Y") * 4 / sceenHeight;

			if(m_IsTouch)
			{
				Vector2 currPos = Input.mousePosition;
				Vector2 realDir = FactorDis(m_basePoint[0],currPos,_touchStartPoint[0],sceenWidth,sceenHeight);

				if(Mathf.Abs(realDir.x) > 0.001f || Mathf.Abs(realDir.y)> 0.001f)
				{
					m_camera.UpDateCameraRoot(realDir);
					m_basePoint[0] = currPos;

					if(m_CrossHairSight)
					{
						if (m_direction.x > 0) 
						{
							m_CrossHairSight.aimAssist (false);
						}
						else if (m_direction.x < 0)
						{
							m_CrossHairSight.aimAssist (true);
						}
					}
				}
			}
		}else{
			m_direction = Vector2.zero;
		}

		if( Input.touchCount > 0 )
		{
			// A change in finger count, including the first frame of a touch, re-seeds the base
			// points from the current positions and applies no movement that frame. Adding or
			// lifting a finger therefore never causes a large delta.
			if(m_touchCount != Input.touchCount)
				m_firstPoint = true;

			if(m_firstPoint)
			{
				for(int i = 0;i < 5;i++)
				{
					m_basePoint[i] = Vector2.zero;
				}
				for(int i=0;i<Input.touchCount;i++)
				{
					if(i < 5)
					{
						m_basePoint[i] = Input.GetTouch(i).position;
					}
				}
				
				m_touchCount = Input.touchCount;
				m_firstPoint = false;
			}
			else
			{
				// Each moved touch overwrites m_direction, and an ended touch zeroes it, so the
				// last touch handled in this loop decides the frame's direction.
				for( int i=0;i<Input.touchCount;i++)
				{
					if(i >= 5)
					{
						break;
					}
					if( Input.GetTouch(i).phase == TouchPhase.Moved)
					{
						//lower right is the skll button
						Vector2 currPos = Input.GetTouch (i).position;
						// Moves in the lower-right corner (x above 75% of the screen width, y below
						// 20% of the screen height) belong to the skill button. Hitting one ends the
						// scan of the remaining touches for this frame.
						if(currPos.x > Screen.width * 0.75f && currPos.y < Screen.height * 0.2f)
							break;

						// Moving 64 px right and 36 px up gives (64/1280, 36/720) = (0.05, 0.05).
						m_direction = FactorDis(m_basePoint[i],Input.GetTouch(i).position,_touchStartPoint[i],sceenWidth,sceenHeight);
						m_basePoint[i] = Input.GetTouch(i).position;
					}
					else if ( Input.GetTouch(i).phase == TouchPhase.Ended )
					{
						m_direction = Vector2.zero;
					}
				}

                // The 0.0005 threshold is under one pixel horizontally (0.64 px at the 1280
                // reference) and filters jitter. Moving right turns aim assist off and moving left
                // turns it on.
                if (Mathf.Abs(m_direction.x) > 0.0005f || Mathf.Abs(m_direction.y) > 0.0005f)
                {
                    m_camera.UpDateCameraRoot(m_direction);

                    if (m_direction.x > 0)
                    {
                        m_CrossHairSight.aimAssist(false);
                    }
                    else if (m_direction.x < 0)
                    {
                        m_CrossHairSight.aimAssist(true);
                    }
                }
			}
		}
		else 
		{
			// With no touches, all tracking is cleared so that the next touch starts re-seeding.
			m_firstPoint = false;
			m_touchCount = 0;
			for( int i=0;i<_touchStartPoint.Length;i++)
			{
				_touchStartPoint[i] = Vector2.zero;
			}
		}
	}

	/// <summary>
	/// Returns the last computed per-frame delta, which is zero after a touch ends or when no drag
	/// is active.
	/// </summary>
	public Vector2 getDirectionInfo()
	{
		return m_direction;
	}

    /// <summary>
    /// Only the alpha changes (1 or 0), so the image stays in the hierarchy. The flag also gates
    /// the camera updates in Update.
    /// </summary>
    public void SetButtonStatus(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;
        Color disable;
        if (m_isShowButton)
        {
            disable = new Color(1, 1, 1, 1f);
        }
        else
        {
            disable = new Color(1, 1, 1, 0f);
        }
        this.transform.FindChild("joystickImage").GetComponent<Image>().color = disable;
    }
		
	/// <summary>
	/// Changes the same gate as SetButtonStatus but leaves the image's color as it is.
	/// </summary>
	public void setJoystickCanMove(bool buttonStatus)
	{
		m_isShowButton = buttonStatus;
	}
		
	public void OnPointerDown(PointerEventData eventData)
    {
	
	}

	public void OnPointerUp(PointerEventData eventData)
    {
	
	}

	/// <summary>
	/// Normalizes both axes by the width, then multiplies each by (r/factor)^2 + 1 so that larger
	/// moves are amplified. For r = 0.1 and factor = 0.1 the multiplier is 2, giving 0.2.
	/// </summary>
	private Vector2 LinearUp(Vector2 from , Vector2 to , float sWidth,float factor)
	{
		float relativeX = ( to.x - from.x ) / sWidth;
		float relativeY = ( to.y - from.y ) / sWidth;
		
		float x = relativeX / factor * ( relativeX / factor ) + 1;
		float y = relativeY / factor * ( relativeY / factor ) + 1;
		
		Debug.Log("x factor" + x);
		return new Vector2(relativeX*x,relativeY*y);
	}

	/// <summary>
	/// Divides x by the width and y by the height; factorMax of 1 leaves x unscaled.
	/// </summary>
	private Vector2 FactorDis(Vector2 from, Vector2 to, Vector2 touchStartPoint, float sWidth,float sHeight)
	{
		float factorMax = 1;
		
		float relativeX = ( to.x - from.x ) / sWidth * factorMax;
		float relativeY = ( to.y - from.y ) / sHeight;
		return new Vector2(relativeX,relativeY);

	}
}

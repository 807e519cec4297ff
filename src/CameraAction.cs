/*
 * Plays one scripted camera shot from a config row. Awake aligns the child camera with the main
 * camera, and InitCamera loads the row by id, picks the target and leaves the camera disabled.
 * PlayAction then enables it and schedules the move, rotation and field-of-view changes, each
 * after its own delay. m_AcmeraAcionOver is the completion flag that callers poll; it is raised
 * after disenableTime, or at once. A child Image can be faded through its alpha.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;



public class CameraAction : MonoBehaviour {

	
	//相机自身的属性
	private int m_ID;
	private int m_Enable;
	private int m_targetObj;
	
	//移动配置数据
	private float m_moveSpeed;
	private int m_moveType;
	private float m_moveDelay;
	
	//旋转配置数据
	private float m_TargetFOV;
	private float m_ChangeTime;
	private int m_ChangeType;
	private float m_ChangeDelay;
	//相机转向的目标
	private float m_rotateSpeed;
	private int m_rotateType;
	private float m_rotateDelay;
	
	//淡出淡入配置数据
	private float m_FadeIn;
	private float m_FadeOut;

	private float m_disenableTime;
	
	//获取动作完成
	public bool m_AcmeraAcionOver;
	
	/// <summary>
	/// Object the camera moves and turns toward; while it is null, the delayed move and rotation do
	/// nothing.
	/// </summary>
	private GameObject m_TarGameObject;
	
	private Camera m_camera;
	
	private Quaternion m_targetRotation;
	
	private Color m_color;
	private Image m_backImage;
	private float m_curFadeAlpha;
	private int m_FadeDir = 1;  

	// Use this for initialization
	void Awake () {
		m_camera = GetComponentInChildren<Camera>();
		m_camera.transform.eulerAngles=Camera.main.transform.eulerAngles;
		m_camera.transform.position = Camera.main.transform.position;
		m_camera.fieldOfView = Camera.main.fieldOfView;
		m_backImage = GetComponentInChildren<Image>();
		// Saved colour; FadeCamera rereads GUI.color each frame for the image's RGB.
		m_color = GUI.color;
    }
	private void LoadCameraConfig(int _ID)
	{
		m_Enable 	= CameraConfig.Instance().getIntById(_ID.ToString(),"Enable");
		m_targetObj	= CameraConfig.Instance().getIntById(_ID.ToString(),"targetObj");

		m_moveSpeed	= CameraConfig.Instance().getFloatById(_ID.ToString(),"moveSpeed");
		m_moveType	= CameraConfig.Instance().getIntById(_ID.ToString(),"moveType");
		m_moveDelay	= CameraConfig.Instance().getFloatById(_ID.ToString(),"moveDelay");

		m_TargetFOV	= CameraConfig.Instance().getFloatById(_ID.ToString(),"TargetFOV");
		m_ChangeTime= CameraConfig.Instance().getFloatById(_ID.ToString(),"ChangeTime");
		m_ChangeType= CameraConfig.Instance().getIntById(_ID.ToString(),"ChangeType");
		m_ChangeDelay=CameraConfig.Instance().getFloatById(_ID.ToString(),"ChangeDelay");
		
		m_rotateType= CameraConfig.Instance().getIntById(_ID.ToString(),"rotateType");
		m_rotateSpeed= CameraConfig.Instance().getFloatById(_ID.ToString(),"rotateSpeed");
		m_rotateDelay= CameraConfig.Instance().getFloatById(_ID.ToString(),"rotateDelay");
		
		
		m_FadeIn 	= CameraConfig.Instance().getFloatById(_ID.ToString(),"FadeIn");
		m_FadeOut 	= CameraConfig.Instance().getFloatById(_ID.ToString(),"FadeOut");

		m_disenableTime 	= CameraConfig.Instance().getFloatById(_ID.ToString(),"disenableTime");

		// Enable -1 stops after the fields are read and leaves the previous target; 0 targets the
		// main camera; 1 looks up the object named "Cam_" plus targetObj and logs a warning when
		// it is missing.
		switch(m_Enable)
		{
			case -1:
				return;
			case 0:
				m_camera.transform.eulerAngles = Camera.main.transform.eulerAngles;
				m_TarGameObject      =  Camera.main.transform.gameObject;
				break;
			case 1:
				m_TarGameObject=GameObject.Find("Cam_"+m_targetObj);


				if(m_TarGameObject==null)
				{
					Debugger.LogWarning("get Cam_ failed !");
				}
			break;
		}
	}
	public void InitCamera(int _ID)
	{
		LoadCameraConfig(_ID);
		switch(m_Enable)
		{
				case -1:
					Debugger.LogWarning("DisAble !");
					return;
				case 0:
				m_camera.transform.eulerAngles = Camera.main.transform.eulerAngles;
				break;
				case 1:
					
				break;
		}
		
		// The field of view is set to the target at once, except for a type 1 transition, which
		// starts from the current value.
		if(m_ChangeType != 1)
			m_camera.fieldOfView=m_TargetFOV;
		// Stays off until PlayAction enables it.
		m_camera.enabled=false;
		// The background image stays enabled when either fade value is zero or positive.
		if(m_FadeIn<0f && m_FadeOut<0f)
		{
			m_backImage.enabled = false;
		}
	}
	
	void Disablecamera()
	{
		m_camera.enabled = false;
		m_AcmeraAcionOver = true;
	}
	public void PlayAction()
	{
		switch(m_Enable)
		{
				case -1:
					Debugger.LogWarning("DisAble !");
					return;
				case 0:
				break;
				case 1:
				break;
		}

		// With a positive time the camera stays on for that many seconds before Disablecamera
		// turns it off; otherwise it stays on and the shot reports done at once.
		if(m_disenableTime > 0)
		{
			m_AcmeraAcionOver = false;
			TimerUtil.In(m_disenableTime, Disablecamera);
		}
		else
		{
			m_AcmeraAcionOver = true;
		}
		m_camera.enabled = true;
		
		// The three delays run independently, so the move, rotation and field-of-view changes can
		// start in any order.
		TimerUtil.In(m_moveDelay, DelayMoveAction);
		
		TimerUtil.In(m_rotateDelay, DelayRotateAction);
		
		TimerUtil.In(m_ChangeDelay, DelayFovAction);
		
	}
	//相机移向目标
	void DelayMoveAction()
	{
		if(m_TarGameObject==null)
			return;
		MoveToTarget(m_TarGameObject.transform.position,m_moveType,m_moveSpeed);
	}
	
	void DelayRotateAction()
	{
		if(m_TarGameObject==null)
			return;
		RotateToTarget(m_TarGameObject.transform,m_rotateType,m_rotateSpeed);
	}
	void DelayFovAction()
	{
		FovToTarget(m_TargetFOV,m_ChangeType,m_ChangeTime);
	}
	
	
	public void MoveToTarget(Vector3 _target,int _type,float _time = 0)
	{
		switch( _type ) 
		{
			case 0: 
				break; 
			case 1:	
				StartCoroutine(MoveCamera(_target,_time));
				break;
			case 2:
				m_camera.transform.position=_target;
				break;
		}
	}
	
	IEnumerator MoveCamera(Vector3 _targetPosition,float _time)
	{
		// Each frame covers deltaTime*_time of the remaining gap, so the approach slows near the
		// end and _time works as a speed; the loop ends within 0.05 units.
		while(Vector3.Distance(_targetPosition,m_camera.transform.position)>0.05f)
		{
			m_camera.transform.position=Vector3.Lerp(m_camera.transform.position,_targetPosition,Time.deltaTime*_time);
			yield return null;
		}
	}

	public void RotateToTarget(Transform _target,int _type,float _time = 0)
	{
		switch( _type )
		{
            case 0:
                break;
            case 1:
                StopCoroutine("RorateCamera");
                StartCoroutine(RorateCamera(_target, _time));
                break;
            case 2:
                m_camera.transform.eulerAngles = _target.eulerAngles;
                break;
        }
	}
	
	IEnumerator RorateCamera(Transform _target,float _time)
	{
		// Ends once the Euler angles are within a combined distance of 1 of the target's; the
		// target is read again each frame, so a moving target is followed.
		while(Vector3.Distance(m_camera.transform.eulerAngles,_target.eulerAngles)>1)
		{
			m_camera.transform.rotation=Quaternion.Lerp(m_camera.transform.rotation,_target.rotation,Time.deltaTime*_time);
			yield return null;
		}
	}
	
	public void CameraFadeIn()
	{
		// Target alpha 1; starting from alpha 0, the 0.1 steps reach it in 10 frames.
		m_FadeDir = 1;  
        StartCoroutine(FadeCamera(1));  
	}
	
	
	
	public void CameraFadeOut()
	{
		m_FadeDir = -1;  
        // Target alpha 0.
        StartCoroutine(FadeCamera(0)); 
	}
	
	IEnumerator FadeCamera(float _target)
	{
		// Alpha moves 0.1 per frame toward the target and stops once it reaches it.
		while (m_curFadeAlpha != _target) 
		{
				m_color = GUI.color;  
				m_curFadeAlpha = Mathf.MoveTowards(m_curFadeAlpha, _target, 0.1f);  
				m_color.a = m_curFadeAlpha;
				m_backImage.color= m_color;
				yield return null;
		}
	}
	
	//渐变视野
	void FovToTarget(float _TargetFOV,int _ChangeType,float _ChangeTime = 0)
	{
		
		float up; float down;float dir=1;
		
		if(_TargetFOV>m_camera.fieldOfView)
		{
			up=_TargetFOV;
			down=m_camera.fieldOfView;
		}
		else
		{
			up=m_camera.fieldOfView;
			down=_TargetFOV;
			dir*=-1;
		}
		
		// dir becomes a signed rate in degrees per second: going from 60 to a target of 40 over 2
		// seconds gives -10.
		dir*=((up-down)/_ChangeTime);
		switch( _ChangeType )
		{
			case 0: 
				break; 
			case 1:	
				// Passes a delay of 0, so CameraMoveFov starts changing at once.
				StartCoroutine(CameraMoveFov(_TargetFOV,dir,_ChangeTime,down,up,0));
				break;
			case 2:
				m_camera.fieldOfView =_TargetFOV;
				break;
		}
	}
	
	IEnumerator CameraMoveFov(float _targetFov,float _speed,float _time,float _down ,float _up ,float _delay)
	{
		// The running value is kept locally, so other changes to fieldOfView during the transition
		// are overwritten.
		float curFov=m_camera.fieldOfView;
		// The wait applies only when the view is narrowing.
		if(curFov>_targetFov)
		{
			while(_delay>0)
			{
				_delay-=Time.deltaTime;
				yield return null;
			}
		}
		
		float remain=_time;
		while(remain>0)
		{
			remain-=Time.deltaTime;
			// _speed is a rate per second; the Clamp and the final assignment keep the field of
			// view in range.
			curFov+=(_speed*Time.deltaTime);
			curFov =Mathf.Clamp(curFov,_down,_up);
			m_camera.fieldOfView =curFov;
			yield return null;
		}
		
		m_camera.fieldOfView =_targetFov;
	}
	
	
}

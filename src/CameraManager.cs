/*
 * Lazily created shared holder for the scripted shot camera, its CameraAction and camera animation
 * prefabs. CreateCamera must run before initCameraAction or playCameraAction, since both use
 * m_cameraAction. GetActionIsOver is then polled for completion.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraManager  {

	private static CameraManager m_instance;
	
	public GameObject m_cameraObj;
	public Camera m_curCamera;
	
	public Camera m_recoverCamera;
	public CameraAction m_cameraAction;
	
	public OrbitCamera m_OrbitCamera;
	private GameObject m_CameraAnimationRoot;
	public List<Transform> m_CameraTrans = new List<Transform>();   //记录中间节点

	public static CameraManager GetInstance()
	{
		if(m_instance ==null)
		{
			m_instance = new CameraManager();
		}
		return m_instance;
		
	}
	
	/// <summary>
	/// Without a camera argument, the ConfigCamera prefab is instantiated only while m_cameraObj is
	/// null and is reused after that; with one, a CameraAction is added to that camera. Both paths
	/// end by initialising the action with _ID.
	/// </summary>
	public void CreateCamera(int _ID,Camera _camera = null)
	{
		if(_camera==null)
		{
			if(m_cameraObj==null)
			{
				GameObject tmp=Resources.Load("actor/common/ConfigCamera") as GameObject;
				m_cameraObj=GameObject.Instantiate(tmp) as GameObject;
				m_curCamera=m_cameraObj.GetComponentInChildren<Camera>();
			}
			
			m_cameraAction = m_cameraObj.GetComponentInChildren<CameraAction>();
		}
		else
		{
			m_curCamera = _camera;
			_camera.gameObject.AddComponent<CameraAction>();
			m_cameraAction =_camera.gameObject.GetComponent<CameraAction>();
	    }
		
		if(m_cameraAction == null)
		{
			Debugger.LogWarning("m_cameraAction is null !!");
		}
		
		initCameraAction(_ID);
	}
	
	public void initCameraAction(int _ID)
	{
		m_cameraAction.InitCamera(_ID);
	}
	
	public void playCameraAction()
	{
		m_cameraAction.PlayAction();
	}
	
	//获取动作是否完成
	public bool GetActionIsOver()
	{
		bool ret = false;
		if(m_CameraAnimationRoot==null)
			ret=true;
		// A present CameraAction decides the result whatever the animation root is; with neither a
		// root nor an action, the result is true.
		if(m_cameraAction!=null)
			ret=m_cameraAction.m_AcmeraAcionOver;
		return ret;
	}
	
	public void ChangeCamera()
	{
		// The recover camera takes the current camera's old state before the current camera flips,
		// so the two end in opposite states; SetRecoverCamera must be called first.
		m_recoverCamera.enabled = m_curCamera.enabled;
		m_curCamera.enabled = !m_curCamera.enabled;
	}
	
	//保存摄像机切换前的摄像机以便摄像机切换后调用原有的功能
	public void SetRecoverCamera(Camera _camera)
	{
		m_recoverCamera = _camera;
	}
	
	public void PlayCamAnimation(string name,Transform _Trapos,string prefabName = null)
	{
		// The previous root is destroyed even when _Trapos is null, and in that case nothing
		// replaces it.
		if(m_CameraAnimationRoot!=null)
			GameObject.Destroy(m_CameraAnimationRoot);
		
		if(_Trapos !=null){
			GameObject tmp=null;
			if(!string.IsNullOrEmpty(prefabName))
				tmp=Resources.Load("Camera/"+prefabName) as GameObject;
			else
				tmp=Resources.Load("Camera/CameraAnimationRoot") as GameObject;
			m_CameraAnimationRoot=GameObject.Instantiate(tmp) as GameObject;
			m_CameraAnimationRoot.transform.position=_Trapos.position;
			m_CameraAnimationRoot.transform.eulerAngles=_Trapos.eulerAngles;
			m_OrbitCamera= m_CameraAnimationRoot.GetComponent<OrbitCamera>();
			m_OrbitCamera.PlayAni(name);
		}

	}
	
	public void StopCamAnimation()
	{
		m_OrbitCamera.StopAni();
	}
	
	public GameObject PlayCamAnimation(string id)
	{
		GameObject obj=null;
		if(id!=null){
			// id is a Resources path; the instance is returned but not stored as the animation
			// root.
			GameObject tmp=Resources.Load(id) as GameObject;
			obj=GameObject.Instantiate(tmp) as GameObject;
		}
		return obj;
	}
		
}

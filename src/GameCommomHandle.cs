/*
 * Runs simple timed tweens of a Transform's local position or local rotation through TimerUtil,
 * tests whether a 2D point lies inside a triangle, and puts a shared gray material on a UI Image.
 * One lazily created instance holds the target, remaining time, step and callbacks for every
 * tween. A position tween and a rotation tween therefore share these fields, and starting either
 * overwrites what the other's update reads. Each tick moves part of the remaining way, subtracts
 * the step from the remaining time and fires the callbacks once near the target. When the time
 * reaches zero it asks TimerUtil to cancel the update by name.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameCommomHandle {
	public delegate void Callback();
	public delegate void ArgCallback(object args);
	private Transform m_TargetTransform;
	private Vector3 m_targetVector3;
	/// <summary>
	/// Remaining time, which is also the Lerp fraction on every tick, so a value of 1 or more moves
	/// straight onto the target.
	/// </summary>
	private float m_TimeCount; 
	private float m_PreTime;
	private Callback m_CallBack=null;
	private ArgCallback m_ArgCallBack=null;
	private object m_Arguments;
	private Quaternion m_TargetRotation;
	private Quaternion m_PreRotation;  
	private static Material m_GrayMaterial;
    //面朝向方向左右判断(左负右正)
    private Vector2 _TA;
    private Vector2 _TB;
    private Vector2 _TC;
    private static GameCommomHandle m_GameHandle;
	private GameCommomHandle(){
	}
	/// <summary>
	/// The first call creates the only instance; later calls return that object and with it the
	/// same tween state.
	/// </summary>
	public  static GameCommomHandle GetInstance(){
		if(m_GameHandle == null){
			m_GameHandle = new GameCommomHandle();
		}
		return m_GameHandle;
	}
	//位置偏移效果
	public void LerpPosition(Transform _transform,Vector3 _target,float time,float _pretime,Callback func)
	{
		m_ArgCallBack = null;
		m_CallBack = func;
		m_TargetTransform = _transform;
		m_targetVector3 = _target;	 
		m_TimeCount = time;
		m_PreTime = _pretime;
		// This overload passes m_PreTime unscaled, while the ArgCallback position overload and the
		// rotation tween multiply it by Time.timeScale.
		TimerUtil.InSchedule(0.0f,PositionUpdate,m_PreTime);		 
	}	
	public void LerpPosition(Transform _transform,Vector3 _target,float time,float _pretime,ArgCallback func,object arguments)
	{
		m_CallBack = null;
		m_ArgCallBack = func;
		m_Arguments = arguments;
		m_TargetTransform = _transform;
		m_targetVector3 = _target;	 
		m_TimeCount = time;
		m_PreTime = _pretime;
		TimerUtil.InSchedule(0.0f,PositionUpdate,m_PreTime*Time.timeScale);
	}	
	public void LerpPosition(Transform _transform,Vector3 _target,float time,float _pretime)
	{ 
		// The null binds to the Callback overload, because the ArgCallback overload takes six
		// arguments.
		LerpPosition(_transform,_target,time,_pretime,null);
	}
	public void CancelLerpPosition(){
		// Only the PositionUpdate name is passed, so a running rotation tween keeps going.
		TimerUtil.CancelAll("PositionUpdate");
	}
	/// <summary>
	/// Example with time 1 and step 0.25: the first tick passes fraction 1, so the transform lands
	/// on the target and the callbacks fire. The remaining time then goes 0.75, 0.5, 0.25 and 0,
	/// and the update is cancelled on the fourth tick.
	/// </summary>
	private void PositionUpdate(){
		if(m_TargetTransform == null){
			TimerUtil.CancelAll("PositionUpdate");
			return;
		}
		m_TargetTransform.localPosition = Vector3.Lerp(m_TargetTransform.localPosition,m_targetVector3,m_TimeCount);  
		// Once within 0.5 units of the target, the callbacks run once.
		if(Vector3.Distance(m_TargetTransform.localPosition,m_targetVector3)<0.5f){
			// Callbacks are copied and cleared before they run, so later ticks inside the 0.5
			// radius don't call them again. A callback that starts a new tween also keeps the
			// callbacks it sets.
			ArgCallback argCallBack = m_ArgCallBack;
			Callback callBack = m_CallBack;
			m_ArgCallBack = null;
			m_CallBack = null;
			// The argument callback runs only when m_Arguments is not null; RotationUpdate calls
			// it even with null arguments.
			if(m_Arguments!=null&&argCallBack!=null){
				argCallBack(m_Arguments);
			}
			if(callBack != null){
				callBack();
			}
		} 
		m_TimeCount-=m_PreTime;
		if(m_TimeCount<=0.0f){  
			TimerUtil.CancelAll("PositionUpdate");
		}
	}
    /// <summary>
    /// T is inside when the three cross products of the vertex-to-T vectors share one sign, which
    /// holds for either winding. A zero product, as for T on an edge, gives false. Example: T
    /// (0,0), A (1,0), B (0,1), C (-1,-1) gives 1, 1 and 1, so the result is true.
    /// </summary>
    public bool CheckPointInTriangle(Vector2 _T, Vector2 _A, Vector2 _B, Vector2 _C)
    {
        _TA = _T - _A;
        _TB = _T - _B;
        _TC = _T - _C;
        if ((CrossVector2(_TA, _TB) > 0 && CrossVector2(_TB, _TC) > 0 && CrossVector2(_TC, _TA) > 0) || (CrossVector2(_TA, _TB) < 0 && CrossVector2(_TB, _TC) < 0 && CrossVector2(_TC, _TA) < 0))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The z part of the 3D cross product: positive when _v1 turns counterclockwise from _v0,
    /// negative when clockwise, zero when the vectors are parallel.
    /// </summary>
    private float CrossVector2(Vector2 _v0, Vector2 _v1)
    {
        return _v0.x * _v1.y - _v0.y * _v1.x;
    }

    public static void GrayImage(Image _image)
    {
        if (_image)
        {
            if (m_GrayMaterial == null)
                m_GrayMaterial = Resources.Load("GrayMaterial") as Material;
            _image.material = m_GrayMaterial;
        }
    }

    public void CTLerpRotation(Transform _transform, Quaternion _target, float time, float _pretime) {
        CTLerpRotation(_transform, _target, time, _pretime, null);
    }

    public void CTLerpRotation(Transform _transform, Quaternion _target, float time, float _pretime, ArgCallback func) {
        // func is passed on here with null arguments.
        CTLerpRotation(_transform, _target, time, _pretime, func, null);
    }

    public void CTLerpRotation(Transform _transform, Quaternion _target, float time, float _pretime, ArgCallback func, object arguments)
    {
        m_CallBack = null;
        m_ArgCallBack = func;
        m_Arguments = arguments;
        m_TargetTransform = _transform;
        m_TargetRotation = _target;
        m_TimeCount = time;
        m_PreTime = _pretime;
        TimerUtil.InSchedule(0.0f, RotationUpdate, m_PreTime * Time.timeScale);
    } 

    private void RotationUpdate() { 
        // Uses the same shrinking-fraction scheme as PositionUpdate, but the callbacks fire once
        // the angle to the target is under one degree.
        m_TargetTransform.localRotation = Quaternion.Lerp(m_TargetTransform.localRotation, m_TargetRotation, m_TimeCount);  
        if (Quaternion.Angle(m_TargetTransform.localRotation, m_TargetRotation) < 1.0f)
        {
            ArgCallback argCallBack = m_ArgCallBack;
            Callback callBack = m_CallBack;
            m_ArgCallBack = null;
            m_CallBack = null;
            if (argCallBack != null)
            {
                argCallBack(m_Arguments);
            }
            if (callBack != null)
            {
                callBack();
            }
        } 
        m_TimeCount -= m_PreTime;
        if (m_TimeCount <= 0.0f)
        {  
            TimerUtil.CancelAll("RotationUpdate");
        }
    }
}

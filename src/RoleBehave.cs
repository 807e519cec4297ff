/*
 * Drives a role's Animator from action methods by writing integers to two parameters: State for
 * most actions and UpState for swap and reload. Awake caches the transform, finds PlayerData if
 * none is assigned and calls RegisterAll; OnDestroy calls UnregisterAll, and both are left for
 * subclasses. Start fetches the Animator, so the action methods depend on it having run. Each
 * frame Update calls the virtual Controll, which here maps test keys to actions. Animation events
 * end grenade and RPG throws by sending a crouch action event with m_RoleID.
 */
using UnityEngine;
using System.Collections;

public class RoleBehave : MonoBehaviour {

	public PlayerData RoleData;

	public Transform m_transform;

	//目标位置
	public Vector3 m_targetPosition;

	//左移 or 右移
	protected float runDir;

	/// <summary>
	/// Integer Animator parameter written by most actions; behave_Upstate is used by swap and
	/// reload.
	/// </summary>
	protected string Behave_state = "State";

	protected string behave_Upstate = "UpState";

	protected Animator m_animator;

    public bool m_IsChangeCover = false;

	public int m_RoleID = 0; //播放音乐要用到
       
    //是否死亡
	public bool m_IsDead = false; 

    //是否射击
	public bool m_IsShoot = false;
	//是否到达指定位置了
    public bool m_IsArrived = false;

    public AnimationClip newClip;

    //角色接受所有消息
	public virtual void RegisterAll()
	{
	}

    //角色解除所有消息
    public virtual void UnregisterAll()
    {
	}
		
	void Awake () {

		m_transform = transform;

        // An assigned RoleData is kept; otherwise the PlayerData on this object is used.
        if (RoleData == null)
        {
            RoleData = m_transform.GetComponent<PlayerData>();
        }

        RegisterAll();
	}

    void OnDestroy()
    {
        UnregisterAll();
    }

    void Start()
    {
        m_animator = GetComponent<Animator>();
        // Layer 1 is given full weight here, and RoleReload sets it again.
        m_animator.SetLayerWeight(1, 1f);
    }

    // Update is called once per frame
    void Update()
    {
        Controll();
    }

	public int GetRoleState()
	{
		return m_animator.GetInteger(Behave_state);
	}

	public float GetTargetDis() {
		return Vector3.Distance(m_targetPosition , m_transform.position);
	}

	public bool GetIsShoot(){
		return m_IsShoot;
	}

	public bool GetIsArrived() {
		return m_IsArrived;
	}


	public bool GetIsDead() {
		return m_IsDead;
	}


	//==========================动画同步=========================//
    /// <summary>
    /// 手雷投放完成后回到站立状态
    /// </summary>
	private void AniGrenadeFireEnd() {
        // Sends Event_Crouch with m_RoleID so listeners can tell which role finished.
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
	}

	private void AniEventAimBegin()
	{
	}

	private void AniEventFireBegin()
	{
	}

	

	private void AniGrenadeAimEnd()
	{
	}

	/// <summary>
	/// 蹲下动画播放完毕
	/// </summary>
	private void AniEventCrouchBegin()
	{
	}

    /// <summary>
    /// 换弹动作
    /// </summary>
	private void AniEventReloadBegin()
	{
	}

    /// <summary>
    /// RPG播放完成后回到站立状态
    /// </summary>
	private void AniEventRPGFireEnd()
	{
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
	}
    /// <summary>
    /// 播放角色走路
    /// </summary>
	public void RoleWalk()
	{
	    m_animator.CrossFade("move_cover", 0.1f);
	}

    /// <summary>
    /// 播放角色跑
    /// </summary>
	public void RoleRun()
	{
        // A runDir below 0 picks the left animation; 0 or above picks the right one.
        if (runDir < 0)
		{
			ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_RunLeft);
		}
		else 
		{
		    ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_RunRight);
		}
	}

    /// <summary>
    /// 角色死亡
    /// </summary>
	public void RoleDie()
	{
		ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_Dead);
	}

    /// <summary>
    /// 角色滑行
    /// </summary>
	public void RoleSlide()
	{
		if (runDir < 0)
		{
			ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_SlideLeft);
		}
		else 
		{
			ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_SlideRight);
		}

	}

    /// <summary>
    /// 角色蹲下
    /// </summary>
    /// <param name="_Crouch"></param>
	public void RoleCrouch(bool _Crouch = true)
	{
	    if (_Crouch)
	    {
	        if (runDir < 0)
	        {
				ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_CrouchLeft);
	        }
	        else 
	        {
				ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_CrouchRight);
	        }
	    }
	    else
	    {
			ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_Idle);
	    }
	}

	//切换武器
	public void RoleSwapWeapon()
	{
		// Passing true makes UpState return to 0 shortly afterwards.
		ChangeStateRecover(behave_Upstate, GameDefine.RoleActionType.E_SwapWeapon, true);
	}

    /// <summary>
    /// 角色射击
    /// </summary>
    /// <param name="_fire"></param>
	public void RoleFire(bool _fire) 
	{
		if (_fire) 
		{
			ChangeStateRecover (Behave_state, GameDefine.RoleActionType.E_Fire);

		} else {
		   ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_Idle);
		}
	}

    /// <summary>
    /// 角色死亡
    /// </summary>
	public void RoleDead()
	{
		ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_Dead);
	}

    /// <summary>
    /// 角色站立
    /// </summary>
	public void RoleIdle()
	{
		ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_Idle);
    }

    public void RoleGrenadesAim()
    {
        ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_GrenadesAim);
    }

    public void RoleGrenadesFire()
    {
        ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_GrenadesFire);
    }

    /// <summary>
    /// 角色换弹
    /// </summary>
	public void RoleReload()
	{
		m_animator.SetLayerWeight(1, 1f);
		ChangeStateRecover(behave_Upstate, GameDefine.RoleActionType.E_Reload, true);
	 }

    private void ChangeStateRecover(string _name, GameDefine.RoleActionType _state)
    {
        m_animator.SetInteger(_name, (int)_state);
    }

    private void ChangeStateRecover(string _name, GameDefine.RoleActionType _state, bool _isRecover)
    {
        // When recovering, the state is set and RecoverState is started by name; each call starts
        // its own coroutine, so an earlier one can reset the parameter while a later action is
        // still playing.
        if (_isRecover)
        {
            m_animator.SetInteger(_name, (int)_state);
            StartCoroutine("RecoverState", _name);
        }
        else 
        {
            m_animator.SetInteger(_name, (int)_state);
        }
    }

    private IEnumerator RecoverState(string _name)
    {
        // Counts 0.15 seconds down by frame time, yielding one frame per step; at 60 frames per
        // second that is about 9 frames.
        for (float tim = 0.15f; tim > 0; tim -= Time.deltaTime) 
        {
        	yield return null;
        }
        m_animator.SetInteger(_name, 0);
    }

    /// <summary>
    /// OverrideController 动画替换测试
    /// </summary>
    public void ChangeClip()
    {
        // Builds an override controller on top of the current one and swaps the die_stand clip for
        // newClip.
        AnimatorOverrideController myController = new AnimatorOverrideController();
        myController.runtimeAnimatorController = m_animator.runtimeAnimatorController;
        myController["die_stand"] = newClip;
        m_animator.runtimeAnimatorController = myController;
    }

	#region PUBLIC VIRTUAL FUNCTION

	public virtual void AniEventStandEnd()
	{
	}

	/// <summary>
	/// Anis the event grenade fire.
	/// </summary>
	public virtual void AniGrenadeFire()
	{
	}
	/// <summary>
	/// Anis the event fire end.
	/// </summary>
	public virtual void AniEventFireEnd()
	{
	}
	/// <summary>
	/// Anis the event sucess end.
	/// </summary>
	public virtual void AniEventSucessEnd()
	{
	}

	/// <summary>
	/// Anis the event die end.
	/// </summary>
	public virtual void AniEventDieEnd()
	{
	}

	public virtual void AniEventSwapEnd()
	{
	}

	public virtual void AniEventCrouchEnd()
	{
	}

	public virtual void AniEventThrowEnd()
	{
	}

	/// <summary>
	/// Throws the grenades.
	/// </summary>
	public virtual void ThrowGrenades()
	{
	}
		#endregion
    /// <summary>
    /// Subclasses may override this to replace the keyboard handling below.
    /// </summary>
    public virtual void Controll()
    {
        // test
        if (Input.GetKeyDown("a"))
        {
            // m_IsArrived and m_IsDead stay true only while their key is held.
            m_IsArrived = true;
        }
        else if (Input.GetKeyUp("a"))
        {
            m_IsArrived = false;
        }
        #region swap items by mouse
        if (Input.GetKeyDown("s"))
        {
            RoleGrenadesAim();
        }
        else if (Input.GetKeyUp("s"))
        {
            RoleGrenadesFire();
        }
        if (Input.GetButtonDown("Fire1"))
        {
        }

		#endregion swap items
		if (Input.GetKeyDown("space"))
		{
            RoleCrouch(true);
		}
        else if (Input.GetKeyUp("space"))
        {
			RoleCrouch(false);
		}
        #region fire
        if (Input.GetKeyDown("f"))
        {
            // Releasing f only returns the animation to idle; m_IsShoot stays true until k is
            // pressed.
            m_IsShoot = true;
            RoleFire(true);
        }
        else if (Input.GetKeyUp("f"))
        {
			RoleFire(false);
		}
        if (Input.GetKeyDown("k"))
        {
            m_IsShoot = false;
        }

		#endregion fire

        if (Input.GetKeyDown("r"))
        {
            RoleReload();
        }

        if (Input.GetKeyDown("c"))
        {
            // Each press of c wraps the current controller in another override.
            ChangeClip();
        }
        else if (Input.GetKeyUp("c"))
        {
        }

        if (Input.GetKeyDown("d"))
        {
            // Only the flag changes; no death animation is started here.
            m_IsDead = true;
        }
		else if (Input.GetKeyUp("d"))
        {
            m_IsDead = false;
        }


    }

}

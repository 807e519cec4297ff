/*
 * Drives an enemy's Animator by cross-fading to named states. Each Role* method picks a
 * GameDefine.RoleActionType, often choosing left or right by the sign of runDir.
 * ChangeStateRecover then looks up that type's state name in GameDefine.m_ActionDir by the enum's
 * integer value. m_RoleActionType records the last action so that run, slide, crouch and idle
 * requests can skip repeats; fire, die, swap, grenade and reload cross-fade without updating it.
 * Subclasses hook in through RegisterAll and UnregisterAll, through the virtual Controll called
 * each frame, and through the virtual animation-event methods. m_animator is only set in Start, so
 * no Role* method may run before it.
 */
using UnityEngine;
using System.Collections;

public class BaseEnemy : MonoBehaviour
{
    public Transform m_transform;
    /// <summary>
    /// A negative value selects the left variant of run, slide and crouch, and zero or positive
    /// selects the right. RoleReload maps it the other way round. Awake sets it to 1.
    /// </summary>
    protected float runDir;
    protected string Behave_state = "State";
    protected string behave_Upstate = "UpState";
    protected Animator m_animator;
    public int m_RoleID;
    public bool m_IsDead;
    public bool m_IsShoot;
    public bool m_IsArrived;
    public GameDefine.RoleActionType m_RoleActionType;
    
    public virtual void RegisterAll()
    {

    }

    public virtual void UnregisterAll()
    {

    }

    void Awake()
    {
        m_transform = transform;
        runDir = 1.0f;
        // Runs in Awake, before Start assigns m_animator, so an override here must not touch the
        // animator.
        RegisterAll();
    }

    void OnDestroy()
    {
        UnregisterAll();
    }

    void Start()
    {
        m_animator = GetComponent<Animator>();
        m_animator.SetLayerWeight(1, 1f);
    }

    void Update()
    {
        Controll();
    }

    public int GetRoleState() { return m_animator.GetInteger(Behave_state); }

    public float GetTargetDis() { return 10.0f; }

    public bool GetIsShoot() { return m_IsShoot; }

    //判断到达终点
    public bool CheckIsArrived(Vector3 _target)
    {
        Vector2 OwnerPos, TargetPos;
        Vector3 pos = m_animator.transform.position;
        OwnerPos = new Vector2(pos.x, m_animator.transform.position.z);
        TargetPos = new Vector2(_target.x, _target.z);
        // Compares only x and z, so height is ignored. For example, the owner at (0, 5, 0) and a
        // target at (0.6, 0, 0.6) are 0.85 apart, which counts as arrived. Nothing here clears
        // m_IsArrived, so once true the method keeps returning true.
        if (Vector2.Distance(OwnerPos, TargetPos) < 1.0f)
            m_IsArrived = true;
        return m_IsArrived;
    }

    public bool GetIsDead() { return m_IsDead; }

    public void RoleActbyType(GameDefine.RoleActionType _RoleActionType)
    {
        // The cross-fade only happens when the type changes, so repeated calls with the same type
        // do not restart the transition.
        if(m_RoleActionType != _RoleActionType)
        {
            m_RoleActionType = _RoleActionType;
            ChangeStateRecover(m_RoleActionType, 0.1f);
        }
    }

    //走路  
    public void RoleWalk()
    {
        m_animator.CrossFade("movecover", 0.1f);
    }

    //奔跑
    public void RoleRun()
    {
        // Returns early while running in either direction, so a change in the sign of runDir does
        // not switch sides mid-run.
        if (m_RoleActionType == GameDefine.RoleActionType.E_RunLeft || m_RoleActionType == GameDefine.RoleActionType.E_RunRight)
            return;

        if (runDir < 0)
        {
            ChangeStateRecover(GameDefine.RoleActionType.E_RunLeft, 0.1f);
            m_RoleActionType = GameDefine.RoleActionType.E_RunLeft;
        }
        else
        {
            ChangeStateRecover(GameDefine.RoleActionType.E_RunRight, 0.1f);
            m_RoleActionType = GameDefine.RoleActionType.E_RunRight;
        }
    }

    //死亡
    public void RoleDie()
    {
        ChangeStateRecover(GameDefine.RoleActionType.E_Dead, 0.1f);
    }



    //滑铲
    public void RoleSlide()
    {
        if (m_RoleActionType == GameDefine.RoleActionType.E_SlideLeft || m_RoleActionType == GameDefine.RoleActionType.E_SlideRight)
            return;

        if (runDir < 0)
        {
            ChangeStateRecover(GameDefine.RoleActionType.E_SlideLeft, 0.1f);
            m_RoleActionType = GameDefine.RoleActionType.E_SlideLeft;
        }
        else
        {
            ChangeStateRecover(GameDefine.RoleActionType.E_SlideRight, 0.1f);
            m_RoleActionType = GameDefine.RoleActionType.E_SlideRight;
        }
    }

    //蹲地
    public void RoleCrouch(bool _Crouch = true)
    {
        // While crouched a repeated crouch request returns early; a stand-up request still
        // proceeds.
        if (_Crouch && (m_RoleActionType == GameDefine.RoleActionType.E_CrouchLeft || m_RoleActionType == GameDefine.RoleActionType.E_CrouchRight))
            return;

        if(_Crouch)
        {
            if (runDir < 0)
            {
                ChangeStateRecover(GameDefine.RoleActionType.E_CrouchLeft, 0.1f);
                m_RoleActionType = GameDefine.RoleActionType.E_CrouchLeft;
            }
            else
            {
                ChangeStateRecover(GameDefine.RoleActionType.E_CrouchRight, 0.1f);
                m_RoleActionType = GameDefine.RoleActionType.E_CrouchRight;
            }
        }
        else
        {
            // Standing up records the idle action so a later crouch request is not ignored.
            ChangeStateRecover(GameDefine.RoleActionType.E_Idle, 0.1f);
            m_RoleActionType = GameDefine.RoleActionType.E_Idle;
        }
    }

    /// <summary>
    /// 切换武器
    /// </summary>
    public void RoleSwapWeapon()
    {
        // Cross-fades to the swap state and then, about 0.15 s later, back to E_UpIdle through
        // RecoverState. m_RoleActionType is left unchanged.
        ChangeStateRecover(GameDefine.RoleActionType.E_SwapWeapon, 0.1f, GameDefine.RoleActionType.E_UpIdle, true);
    }

    /// <summary>
    /// 开火(射击)
    /// </summary>
    /// <param name="_fire"></param>
    public void RoleFire(bool _fire)
    {
        if(_fire)
            ChangeStateRecover(GameDefine.RoleActionType.E_Fire, 0.1f);
        else
            ChangeStateRecover(GameDefine.RoleActionType.E_Idle, 0.1f);
    }

    /// <summary>
    /// 死亡
    /// </summary>
    public void RoleDead()
    {
        ChangeStateRecover(GameDefine.RoleActionType.E_Dead, 0.1f);
    }

    //待机
    public void RoleIdle()
    {
        if (m_RoleActionType == GameDefine.RoleActionType.E_Idle)
            return;

        ChangeStateRecover(GameDefine.RoleActionType.E_Idle, 0.1f);
        m_RoleActionType = GameDefine.RoleActionType.E_Idle;
    }

    /// <summary>
    /// 手榴弹瞄准
    /// </summary>
    public void RoleGrenadesAim()
    {
        ChangeStateRecover(GameDefine.RoleActionType.E_GrenadesAim, 0.1f);
    }

    /// <summary>
    /// 手榴弹攻击
    /// </summary>
    public void RoleGrenadesFire()
    {
        ChangeStateRecover(GameDefine.RoleActionType.E_GrenadesFire, 0.1f);
    }

    /// <summary>
    /// 换弹
    /// </summary>
    public void RoleReload()
    {
        m_animator.SetLayerWeight(1, 1);
        // Unlike run, slide and crouch, a negative runDir selects E_ReloadRight here.
        if (runDir < 0)
        {
            ChangeStateRecover(GameDefine.RoleActionType.E_ReloadRight, 0.1f);
        }
        else
        {
            ChangeStateRecover(GameDefine.RoleActionType.E_ReloadLeft, 0.1f);
        }
    }

    //动作切换
    void ChangeStateRecover(GameDefine.RoleActionType _roleActionType, float _time = 0.1f)
    {
        // The enum's integer value indexes GameDefine.m_ActionDir, so the enum's order must line
        // up with that table.
        m_animator.CrossFade(GameDefine.m_ActionDir[(int)_roleActionType], _time);
    }

    //动作切换，使角色在某个动作后，恢复到指定的动作
    void ChangeStateRecover(GameDefine.RoleActionType _roleActionType, float _time, GameDefine.RoleActionType _RecoverAction, bool _isRecover)
    {
        if(_isRecover)
        {
            m_animator.CrossFade(GameDefine.m_ActionDir[(int)_roleActionType], _time);
            // Started by name, so StopCoroutine("RecoverState") can cancel it. Each call starts a
            // separate coroutine, so overlapping swaps each queue their own recovery cross-fade.
            StartCoroutine("RecoverState", GameDefine.m_ActionDir[(int)_RecoverAction]);
        }
        else
        {
            m_animator.CrossFade(GameDefine.m_ActionDir[(int)_roleActionType], _time);
        }
    }

    //恢复之前动作
    IEnumerator RecoverState(string _name)
    {
        // Counts down 0.15 s of frame time, yielding once per frame; at 60 fps about nine frames
        // pass before the recovery cross-fade.
        for (float tim = 0.15f; tim > 0; tim -= Time.deltaTime)
        {
            yield return 0;
        }
        m_animator.CrossFade(_name, 0.1f);
    }

    public void ChangeClip()
    {

    }

    
	//站立结束
    public virtual void AniEventStandEnd()
    {
    }

    
    /// <summary>
    /// The private event methods here have empty bodies, while the public virtual ones below give
    /// subclasses a place to react to those events.
    /// </summary>
    void AniGrenadeFireEnd()
    {
    }

    
    void AniEventAimBegin()
    {
    }

    
    void AniEventFireBegin()
    {
    }

    
    void AniGrenadeAimEnd()
    {
    }

    
    void AniEventCrouchBegin()
    {
    }

    
    void AniEventReloadBegin()
    {
    }

    
    void AniEventRPGFireEnd()
    {
    }


    public virtual void AniGrenadeFire()
    {
    }

    
    public virtual void AniEventFireEnd()
    {
    }

    
    public virtual void AniEventSucessEnd()
    {
    }

    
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

    public virtual void ThrowGrenades()
    {
    }

    /// <summary>
    /// The base version only reacts to the C key going down, by calling ChangeClip, whose body is
    /// empty. An override replaces this check unless it calls the base.
    /// </summary>
    public virtual void Controll()
    {
        if (Input.GetKeyDown("c"))
        {
            ChangeClip();
        }
        else if (Input.GetKeyUp("c"))
        {
        }
    }
}

using UnityEngine;

/// <summary>
/// One state of the player's action machine (ActionManager). The manager starts an action with
/// EventActionReceve (its m_ActionType for its role) and ends it with OnEnd; the action sets the
/// animator's "State" (whole body) or "UpState" (upper body) and, when asked, is called back with
/// StateRecover after a time. Each action also hears the role's events (ACTIONEVENT for the whole
/// body, UPACTIONEVENT for the upper body) while it is active.
/// </summary>
public class BaseAction
{
    public Animator m_animator;
    public GameDefine.RoleActionType m_ActionType;
    public int m_RoleID;
    public RoleController m_RoleController;
    public bool m_Act = false;                  //是否正在执行
    public bool m_IsCanChange = true;           //能否被正常结束
    public GameDefine.ActionEvent m_EventID = GameDefine.ActionEvent.Event_Empty;

    public BaseAction()
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Register(EventName.ACTIONEVENT, EventReceve);
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Register(EventName.UPACTIONEVENT, EventUpReceve);
    }

    public void OnDestory()
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Unregister(EventName.ACTIONEVENT, EventReceve);
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Unregister(EventName.UPACTIONEVENT, EventUpReceve);
    }

    /// <summary>
    /// The manager picked this action for the role.
    /// </summary>
    public void EventActionReceve(GameDefine.RoleActionType _actionID, int _roleID)
    {
        if (_roleID == m_RoleID && _actionID == m_ActionType)
        {
            OnStart();
        }
    }

    public virtual void OnStart()
    {
        m_Act = true;
        ActionHandle();
    }

    /// <summary>
    /// T_End: a normal end (ActionEndHandle); T_Break: broken off by another action
    /// (ActionBreakHandle).
    /// </summary>
    public void OnEnd(GameDefine.ActionEndType _type)
    {
        m_Act = false;
        if (_type == GameDefine.ActionEndType.T_End)
        {
            ActionEndHandle();
        }
        else
        {
            ActionBreakHandle();
        }
    }

    public virtual void ActionHandle()
    {
    }

    public virtual void ActionEndHandle()
    {
    }

    public virtual void ActionBreakHandle()
    {
    }

    public virtual void Update()
    {
    }

    /// <summary>
    /// Called _time after ChangeStateRecover with recover set, with the animator parameter name.
    /// </summary>
    public virtual void StateRecover(object _value)
    {
    }

    public virtual void EventReceve(GameDefine.ActionEvent _eventID, int _roleID)
    {
        if (_roleID == m_RoleID && m_Act)
        {
            m_EventID = _eventID;
        }
    }

    public virtual void EventUpReceve(GameDefine.ActionEvent _eventID, int _roleID)
    {
        if (_roleID == m_RoleID && m_Act)
        {
            m_EventID = _eventID;
        }
    }

    /// <summary>
    /// Sets the animator state _animParam to _type; with _recover, StateRecover follows after
    /// _time seconds (those timers are cancelled together with TimerUtil.CancelAll("StateRecover")).
    /// </summary>
    public void ChangeStateRecover(string _animParam, GameDefine.RoleActionType _type, bool _recover, float _time)
    {
        m_animator.SetInteger(_animParam, (int)_type);
        if (_recover)
        {
            TimerUtil.In(_time, StateRecover, _animParam);
        }
    }

    /// <summary>
    /// The side the role faces: the animator's "Dir" (negative: left).
    /// </summary>
    public float GetDir()
    {
        return m_animator.GetFloat("Dir");
    }
}

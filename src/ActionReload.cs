/*
 * Upper-body reload action, started at once by OnStart. ActionHandle asks the controller to
 * reload, plays the left or right reload clip with a recover time, and sends the bullet UI update
 * once per cycle. StateRecover and the end and break handlers send upper idle and reset that
 * one-shot flag, and a five-second countdown while active also forces upper idle.
 */
using UnityEngine;

public class ActionReload : BaseAction
{
    /// <summary>
    /// Value returned by RoleController.Reload. Above zero it picks the longer 2-second recover
    /// time; otherwise 1 second is used.
    /// </summary>
    float m_ReloadCount;

    /// <summary>
    /// Seconds left before Update forces upper idle; reset to 5 on each ActionHandle.
    /// </summary>
    float m_timeCount;

    /// <summary>
    /// Lets the bullet UI event go out once, until CheckReload, end or break set it again.
    /// </summary>
    bool m_IsActUI = true;
    AnimatorStateInfo m_aniInfo;

    float m_RecoverTime = 1f;
    public ActionReload(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_Reload;
        m_timeCount = 5f;
        m_ReloadCount = -1;
    }

    public override void OnStart()
    {
        m_Act = true;
        ActionHandle();
    }

    public override void ActionHandle()
    {
        vp_GlobalEvent.Send(EventName.CANCEL_SHOOT);
        m_ReloadCount = m_RoleController.Reload();
        if (m_ReloadCount > 0)
        {
            m_RecoverTime = 2f;
        }
        else
        {
            m_RecoverTime = 1f;
        }
        // A negative direction plays ReloadRight; zero or positive plays ReloadLeft.
        if (GetDir() < 0)
        {
            ChangeStateRecover("UpState", GameDefine.RoleActionType.E_ReloadRight, true, m_RecoverTime);
        }
        else
        {
            ChangeStateRecover("UpState", GameDefine.RoleActionType.E_ReloadLeft, true, m_RecoverTime);
        }
        // Timeout restarts on each reload.
        m_timeCount = 5f;
        if (m_IsActUI)
        {
            vp_GlobalEvent<int>.Send(EventName.UIADDBULLET, m_RoleController.m_ReloadType);
            m_IsActUI = false;
        }
    }

    public override void StateRecover(object _value)
    {
        if (!PlayerDataManager.GetInstance().m_IsGameOver)
            CheckReload();
    }

    public override void EventUpReceve(GameDefine.ActionEvent _eventID, int _roleID)
    {
        if (_roleID == (int)m_RoleID)
        {
            if (m_Act)
            {
                m_EventID = _eventID;
            }
        }
    }

    public override void EventReceve(GameDefine.ActionEvent _eventID, int _roleID)
    {
    }

    public override void Update()
    {
        if (m_Act)
        {
            m_timeCount -= Time.deltaTime;
            // Nothing resets the counter here, so once it drops below zero, upper idle is sent
            // every frame until the action stops being active or reloads again.
            if (m_timeCount < 0)
            {
                vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_UpIdle, (int)m_RoleID);
            }
        }

        m_aniInfo = m_animator.GetCurrentAnimatorStateInfo(1);
        if(m_aniInfo.IsName("ReloadRight")||m_aniInfo.IsName("ReloadLeft"))
        {
            if(m_animator.GetInteger("UpState")!= (int)GameDefine.RoleActionType.E_ReloadRight&&
                m_animator.GetInteger("UpState") != (int)GameDefine.RoleActionType.E_ReloadLeft)
            {
            }
            
        }
    }

    public void CheckReload()
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_UpIdle, (int)m_RoleID);
        m_RoleController.ReloadTimeReset();
        m_IsActUI = true;
    }

    public override void ActionEndHandle()
    {
         vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_UpIdle, (int)m_RoleID);
        // Cancels the timers named StateRecover before shooting resumes.
        TimerUtil.CancelAll("StateRecover");
        m_ReloadCount = 0;
        m_IsActUI = true;
        vp_GlobalEvent.Send(EventName.RESUME_SHOOT);
    }

    public override void ActionBreakHandle()
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_UpIdle, (int)m_RoleID);
        TimerUtil.CancelAll("StateRecover");
        m_ReloadCount = 0;
        m_IsActUI = true;
        vp_GlobalEvent.Send(EventName.RESUME_SHOOT);
    }
}

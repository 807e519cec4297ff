/*
 * Plays the heavy-hit state. When it ends, the role asks to go back to idle through the action
 * event. A break sends nothing.
 */
using UnityEngine;

public class ActionHitHeavy : BaseAction
{
    public ActionHitHeavy(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_HitHeavy;
    }

    public override void ActionHandle()
    {
        ChangeStateRecover("State", m_ActionType,false, 0.2f);
    }

    public override void ActionEndHandle()
    {
        // The role ID goes with the event so that only this role's state machine reacts.
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Idle, (int)m_RoleID);
    }

    public override void ActionBreakHandle()
    {
        


    }

}

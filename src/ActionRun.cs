/*
 * Starts running. The controller's move act follows the sign of m_DirMove, while the animation
 * state and the left or right UI event follow GetDir; then come the agent move event, the
 * third-person camera and the directional run.
 */
using UnityEngine;

public class ActionRun : BaseAction
{
    public ActionRun(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_Run;
    }

    public override void ActionHandle()
    {
        // Zero or negative m_DirMove counts as left.
        if (m_RoleController.m_DirMove > 0)
        {
            m_RoleController.RightMoveAct();
        }
        else
        {
            m_RoleController.LeftMoveAct();
        }
        if (GetDir() < 0)
        {
            ChangeStateRecover("State", GameDefine.RoleActionType.E_RunLeft, false, 0.2f);
            vp_GlobalEvent.Send(EventName.UILEFTMOVE);
        }
        else
        {
            vp_GlobalEvent.Send(EventName.UIRIGHTMOVE);
            ChangeStateRecover("State", GameDefine.RoleActionType.E_RunRight, false, 0.2f);
        }
        vp_GlobalEvent.Send(EventName.AGENTMOVE);
        m_RoleController.CameraMoveThird();
        m_RoleController.RunByDirection();
    }

    public override void Update()
    {

    }
}

/*
 * Plays the idle state, moves the camera back to first person with argument 0 and shows the sniper
 * cross.
 */
using UnityEngine;

public class ActionIdle : BaseAction
{
    public ActionIdle(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_Idle;
    }

    public override void ActionHandle()
    {
        ChangeStateRecover("State", m_ActionType,false, 0.2f);
        m_RoleController.CameraMoveFirst(0);
        m_RoleController.ShowSniperAimCross();
    }

    public override void Update()
    {

    }

}

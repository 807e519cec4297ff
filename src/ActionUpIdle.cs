using UnityEngine;

/// <summary>
/// The upper body at rest: no reload or swap runs.
/// </summary>
public class ActionUpIdle : BaseAction
{
    public ActionUpIdle(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_UpIdle;
    }

    public override void ActionHandle()
    {
        ChangeStateRecover("UpState", m_ActionType, false, 0.2f);
    }
}

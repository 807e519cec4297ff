using UnityEngine;

/// <summary>
/// The upper body left to the whole-body state.
/// </summary>
public class ActionUpEmpty : BaseAction
{
    public ActionUpEmpty(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_Empty;
    }

    public override void ActionHandle()
    {
        ChangeStateRecover("UpState", m_ActionType, false, 0.2f);
    }
}

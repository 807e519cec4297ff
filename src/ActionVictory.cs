using UnityEngine;

/// <summary>
/// The victory pose at the end of a won level; its clip ends with ActionManager.AniEventSucessEnd.
/// </summary>
public class ActionVictory : BaseAction
{
    public ActionVictory(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_Vectory;
    }

    public override void ActionHandle()
    {
        ChangeStateRecover("State", m_ActionType, false, 0.2f);
        m_RoleController.CameraMoveThird();
    }
}

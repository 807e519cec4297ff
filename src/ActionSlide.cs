using UnityEngine;

/// <summary>
/// The slide into a cover at the end of a run, to the side the role faces.
/// </summary>
public class ActionSlide : BaseAction
{
    public ActionSlide(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_Slide;
    }

    public override void ActionHandle()
    {
        if (GetDir() < 0)
            ChangeStateRecover("State", GameDefine.RoleActionType.E_SlideLeft, false, 0.2f);
        else
            ChangeStateRecover("State", GameDefine.RoleActionType.E_SlideRight, false, 0.2f);
        m_RoleController.CameraMoveThird();
    }
}

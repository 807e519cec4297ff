using UnityEngine;

/// <summary>
/// The slide into a cover at the end of a run, to the side the role faces; when the slide clip has
/// run (0.5 s) the role crouches behind the cover.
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
            ChangeStateRecover("State", GameDefine.RoleActionType.E_SlideLeft, true, 0.5f);
        else
            ChangeStateRecover("State", GameDefine.RoleActionType.E_SlideRight, true, 0.5f);
        m_RoleController.CameraMoveThird();
    }

    public override void StateRecover(object _value)
    {
        if (m_Act)
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
        }
    }
}

/*
 * Drives the crouch action. Starting it picks a left or right crouch state from the direction,
 * moves the camera to third person, shows the sniper cross, blocks firing and tells the UI. Ending
 * or breaking the action gives firing back after a 0.2 second delay.
 */
using UnityEngine;

public class ActionCrouch : BaseAction
{
    public ActionCrouch(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_Crouch;
    }

    public override void ActionHandle()
    {
        // A negative direction picks the left crouch. Zero or a positive direction picks the right
        // crouch.
        if (GetDir() < 0)
            ChangeStateRecover("State", GameDefine.RoleActionType.E_CrouchLeft,false, 0.2f);
        else
            ChangeStateRecover("State", GameDefine.RoleActionType.E_CrouchRight,false, 0.2f);

        m_RoleController.CameraMoveThird();
        m_RoleController.ShowSniperAimCross();
        m_RoleController.m_IsCanFire = false;

        vp_GlobalEvent.Send(EventName.UICROUCH);
    }

    public override void Update()
    {

    }

    public override void ActionEndHandle()
    {
        // The 0.2 second delay keeps firing blocked briefly after the crouch finishes.
        TimerUtil.In(0.2f, FireRecover);
    }

    public override void ActionBreakHandle()
    {
        TimerUtil.In(0.2f, FireRecover);
    }

    void FireRecover()
    {
        m_RoleController.m_IsCanFire = true;
    }
}

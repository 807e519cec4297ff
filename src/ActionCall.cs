using UnityEngine;

public class ActionCall : BaseAction
{
    public ActionCall(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_AvatarSkill;
    }

    public override void ActionHandle()
    {
        // Plays the skill animation and notifies the skill and guide systems; firing stays
        // disabled until the action ends or is broken.
        ChangeStateRecover("State", GameDefine.RoleActionType.E_AvatarSkill,false, 0.2f);
        vp_GlobalEvent.Send("SkillAct");
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 52);
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton","BigSkill");
        m_RoleController.AddShock();
        m_RoleController.CameraMoveThird();
        m_RoleController.ShowSniperAimCross();
        // Firing is set back to true when the action ends or is broken.
        m_RoleController.m_IsCanFire = false;
    }

    void ForceCrouch()
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_ForceCrouch, (int)m_RoleID);
    }

    public override void ActionEndHandle()
    {
        m_RoleController.m_IsCanFire = true;
    }

    public override void ActionBreakHandle()
    {
        m_RoleController.m_IsCanFire = true;
    }


}

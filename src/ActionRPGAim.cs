/*
 * Puts the role into RPG aim: it plays the aim state, has the controller raise the RPG and switch
 * to the first-person camera, and turns sniper aim and assist aim off. Ending restores assist aim.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ActionRPGAim : BaseAction
{
    public ActionRPGAim(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_RPG_Aim;
    }

    public override void ActionHandle()
    {
        ChangeStateRecover("State", m_ActionType, false, 0.2f);
        // Stays false until the RPG aim end animation event sets it, so a normal-ending transition
        // cannot end the aim before then.
        m_IsCanChange = false;
        m_RoleController.RPGAim();
        m_RoleController.CameraMoveFirst(1);
        vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM, false);
        PlayerDataManager.GetInstance().SetIsAssistAim(false, false);
    }

    public override void Update()
    {

    }

    public override void ActionEndHandle()
    {
        PlayerDataManager.GetInstance().SetIsAssistAim(true, false);
    }

    public override void ActionBreakHandle()
    {
        vp_GlobalEvent.Send(EventName.RPG_GIVEUP);
        m_RoleController.DestoryRPG();
        m_RoleController.ChangeWeaponByCurID();
        m_IsCanChange = false;
        PlayerDataManager.GetInstance().SetIsAssistAim(true, false);
    }
}

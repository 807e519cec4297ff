/*
 * Fires the RPG through the controller. Whether the action ends normally or is broken, the RPG is
 * destroyed and the current weapon is re-equipped; a normal end also clears the grenade guide
 * flag.
 */
using UnityEngine;

public class ActionRPGFire : BaseAction
{
    public ActionRPGFire(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_RPG_Fire;
    }

    public override void ActionHandle()
    {
        ChangeStateRecover("State", m_ActionType, false, 0.2f);
        m_RoleController.RPGFire();
    }

    public override void Update()
    {
        
    }

    public override void ActionEndHandle()
    {
        m_RoleController.DestoryRPG();
        m_RoleController.ChangeWeaponByCurID();
        GuideSystem.m_grenadeGuide=false;
    }

    public override void ActionBreakHandle()
    {
        // Only a break announces RPG_GIVEUP.
        vp_GlobalEvent.Send(EventName.RPG_GIVEUP);
        m_RoleController.DestoryRPG();
        m_RoleController.ChangeWeaponByCurID();
    }
}

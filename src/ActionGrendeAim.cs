/*
 * Enters grenade aiming and turns assist aim off for the whole time spent aiming. A normal end
 * turns assist aim back on. A break also discards the held grenade and returns to the current
 * weapon.
 */
using UnityEngine;

public class ActionGrendeAim : BaseAction
{
    public ActionGrendeAim(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_GrenadesAim;
    }

    public override void ActionHandle()
    {
       
        ChangeStateRecover("State", m_ActionType,false, 0.2f);

        m_RoleController.CameraMoveThird();
        m_RoleController.GrenadeAim();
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

        // When aiming is cancelled, the grenade is removed before the weapon switch so it does not
        // stay in the hand.
        m_RoleController.DestoryGrenades();
        m_RoleController.ChangeWeaponByCurID();

        // Other listeners learn through this event that the grenade was given up.
        vp_GlobalEvent.Send(EventName.GRENADE_GIVEUP);
        PlayerDataManager.GetInstance().SetIsAssistAim(true, false);
	}


}

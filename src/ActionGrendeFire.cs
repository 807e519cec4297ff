/*
 * Throws the grenade and afterwards restores the current weapon. m_IsCanChange is cleared when the
 * throw starts, at the end and on a break. On a break, that flag decides whether the grenade still
 * in the hand is destroyed.
 */
using UnityEngine;

public class ActionGrendeFire : BaseAction
{
    public ActionGrendeFire(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_GrenadesFire;
    }

    public override void ActionHandle()
    {
        ChangeStateRecover("State", m_ActionType,false, 0.2f);
        m_RoleController.GrenadeFire();
        m_IsCanChange = false;
    }

    public override void Update()
    {

    }

    public override void ActionEndHandle()
    {
        // The weapon is restored even on a normal end, because the throw replaced it.
        m_RoleController.ChangeWeaponByCurID();//恢复武器
        m_IsCanChange = false;

        // Finishing a throw clears the grenade guide flag.
        GuideSystem.m_grenadeGuide = false;
    }




	public override void ActionBreakHandle()
	{

        if (m_IsCanChange == false)
        {//特殊种情况，服务器发来 受击后，需要从扔手雷状态切换到Idle,手雷会挂在手上的，设此标记为了避免错误。
            m_RoleController.DestoryGrenades();
        }

        // The give-up event and the weapon restore run whatever the flag says.
        vp_GlobalEvent.Send(EventName.GRENADE_GIVEUP);

        m_RoleController.ChangeWeaponByCurID();//恢复武器
        m_IsCanChange = false;
	}

}

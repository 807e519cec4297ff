/*
 * Plays the death state and hands death handling to the role controller. When the action ends, the
 * role is revived.
 */
using UnityEngine;

public class ActionDead : BaseAction
{
    public ActionDead(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_Dead;
    }

    public override void ActionHandle()
    {
        ChangeStateRecover("State", m_ActionType,false, 0.2f);
        m_RoleController.DeadHandle();
    }

    public override void Update()
    {

    }

	public override void ActionEndHandle()
	{
		// Revival is triggered by the end of the action. Breaking the action does not revive the
		// role.
		m_RoleController.Resurgence();
	}

}

/*
 * Plays the fire state and makes the role controller shoot once. Ending or breaking the action
 * does nothing.
 */
using UnityEngine;

public class ActionFire : BaseAction
{
    public ActionFire(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_Fire;
    }

    public override void ActionHandle()
    {

        ChangeStateRecover("State", m_ActionType,false, 0.2f);
        // Each ActionHandle call fires one shot.
        m_RoleController.Shoot();
    }

    public override void Update()
    {

    }

    public override void ActionEndHandle()
    {
    }

	public override void ActionBreakHandle()
	{
	}


}

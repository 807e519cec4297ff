using UnityEngine;

/// <summary>
/// The upper-body weapon swap; the swap clip's events do the swap (RoleController.SwapWeapon,
/// SwapWeaponEnd) and end it (ActionManager.AniEventSwapEnd).
/// </summary>
public class ActionSwap : BaseAction
{
    public ActionSwap(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_SwapWeapon;
    }

    public override void ActionHandle()
    {
        ChangeStateRecover("UpState", m_ActionType, false, 0.2f);
    }
}

using UnityEngine;

/// <summary>
/// The upper-body weapon swap; the swap clip's events do the swap (RoleController.SwapWeapon,
/// SwapWeaponEnd) and end it (ActionManager.AniEventSwapEnd). The player's swap also turns the
/// HUD's weapon panel to the next gun (UICHANGEWEAPON).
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
        if (m_RoleController.CheckIsPlayRole())
        {
            vp_GlobalEvent.Send(EventName.UICHANGEWEAPON);
        }
    }
}

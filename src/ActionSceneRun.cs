/*
 * Scripted scene run that always plays the E_SceneRun state. In PvpAsyn and Golden1 modes it only
 * shows the UI mask, with no move act or move UI event. In other modes it moves by m_DirMove and
 * sends the left or right move UI event, like a normal run. Both paths end with the third-person
 * camera and the directional run, and end or break do nothing.
 */
using UnityEngine;

public class ActionSceneRun : BaseAction
{
    public ActionSceneRun(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_SceneRun;
    }

    public override void ActionHandle()
    {
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn
            || GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden1)
        {
            ChangeStateRecover("State", GameDefine.RoleActionType.E_SceneRun, false, 0.2f);
            vp_GlobalEvent<GameDefine.MessageType, object>.Send("GlobalMessageType", GameDefine.MessageType.MSG_SHOWUIMASK, "SHOW MASK");
        }
        else
        {
            if (m_RoleController.m_DirMove > 0)
            {
                m_RoleController.RightMoveAct();
            }
            else
            {
                m_RoleController.LeftMoveAct();
            }
            if (GetDir() < 0)
            {
                ChangeStateRecover("State", GameDefine.RoleActionType.E_SceneRun, false, 0.2f);
                vp_GlobalEvent.Send(EventName.UILEFTMOVE);
            }
            else
            {
                vp_GlobalEvent.Send(EventName.UIRIGHTMOVE);
                ChangeStateRecover("State", GameDefine.RoleActionType.E_SceneRun, false, 0.2f);
            }
        }
        m_RoleController.CameraMoveThird();
        m_RoleController.RunByDirection();
    }

    public override void ActionEndHandle()
    {

    }

    public override void ActionBreakHandle()
    {

    }
}

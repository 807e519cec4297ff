/*
 * Skill release action: it plays the skill state, starts a countdown that later requests a forced
 * crouch, and sends SkillReleaseMSG 0.25 seconds in. Ending or breaking it sends the skill-break
 * message and returns the camera to third person; a normal end also sends the laser-attack destroy
 * message.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 技能释放
/// </summary>
public class ActionSkill : BaseAction
{
    /// <summary>
    /// True only between ActionHandle and the moment the countdown passes zero.
    /// </summary>
    bool m_IsCount = false;
    /// <summary>
    /// Seconds until ForceCrouch: 2 unless SetSkillTime takes the skill's duration.
    /// </summary>
    float m_counttime = 2f;
    public ActionSkill(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_SkillRelease;
    }

    public override void ActionHandle()
    {
        ChangeStateRecover("State", GameDefine.RoleActionType.E_SkillRelease, false, 0.2f);
        m_counttime = 2f;
        m_IsCount = true;
        SetSkillTime();
        TimerUtil.In(0.25f,DelaySendMSG);
    }

    void DelaySendMSG()
    {
        vp_GlobalEvent.Send("SkillReleaseMSG");
    }

    public override void ActionEndHandle()
    {
        vp_GlobalEvent <GameDefine.MessageType,object>.Send("GlobalMessageType",GameDefine.MessageType.MSG_SKILLDESTORYLASERATTACK, "State");
        vp_GlobalEvent<GameDefine.MessageType, object>.Send("GlobalMessageType", GameDefine.MessageType.MSG_BREAKSKILL,"State");
        m_RoleController.CameraMoveThird();
    }

    public override void ActionBreakHandle()
    {
        m_RoleController.CameraMoveThird();
        vp_GlobalEvent<GameDefine.MessageType, object>.Send("GlobalMessageType", GameDefine.MessageType.MSG_BREAKSKILL, "State");
    }
    public override void Update()
    {
        if(m_IsCount)
        {
            m_counttime -= Time.deltaTime;
            // ForceCrouch is sent once and then the counter stops.
            if(m_counttime<= 0)
            {
                m_IsCount = false;
                vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_ForceCrouch, m_RoleID);
            }
        }
    }
    
    void SetSkillTime()
    {
        // With no skill info, the default 2 seconds stand. LightAttack and SplitBullet use
        // m_skill_duration, so a duration of 5 sends ForceCrouch about 5 seconds after release.
        // BloodSucking and Chainlightning keep 2 seconds but, like LightAttack, switch to the
        // first-person camera. Other skill types change nothing.
        if (m_RoleController.m_PlayerData.m_skillinfo == null)
            return;
        switch (m_RoleController.m_PlayerData.m_skillinfo.m_skill_type)
        {
            
            case GameDefine.SkillType.E_LightAttack:
                m_counttime = (float)m_RoleController.m_PlayerData.m_skillinfo.m_skill_duration;
                m_RoleController.CameraMoveFirst(0);
                break;
            case GameDefine.SkillType.E_SplitBullet:
                m_counttime = (float)m_RoleController.m_PlayerData.m_skillinfo.m_skill_duration;
                break;
            case GameDefine.SkillType.E_BloodSucking:   
                m_RoleController.CameraMoveFirst(0);
                break;
            case GameDefine.SkillType.E_Chainlightning: 
                m_RoleController.CameraMoveFirst(0);
                break;
        }
    }
}

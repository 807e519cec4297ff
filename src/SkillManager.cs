using UnityEngine;

/// <summary>
/// On the "Player" (removed in vehicle levels): follows the weapon skill the role releases. When
/// the skill state starts (SkillReleaseMSG) it tells the skill listeners which skill runs
/// (GlobalMessageType MSG_SKILLRELEASE with the PlayerData.SkillInfo), and a break or end
/// (MSG_BREAKSKILL) ends it.
/// </summary>
public class SkillManager : MonoBehaviour
{
    private bool m_isReleasing = false;

    void Awake()
    {
        vp_GlobalEvent.Register(GameDefine.SkillReleaseMSG, SkillRelease);
        vp_GlobalEvent<GameDefine.MessageType, object>.Register("GlobalMessageType", OnMessage);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(GameDefine.SkillReleaseMSG, SkillRelease);
        vp_GlobalEvent<GameDefine.MessageType, object>.Unregister("GlobalMessageType", OnMessage);
    }

    private void SkillRelease()
    {
        if (m_isReleasing)
        {
            return;
        }
        PlayerData playerData = GetComponentInChildren<PlayerData>();
        if (playerData == null || playerData.m_skillinfo == null)
        {
            return;
        }
        m_isReleasing = true;
        vp_GlobalEvent<GameDefine.MessageType, object>.Send("GlobalMessageType", GameDefine.MessageType.MSG_SKILLRELEASE, playerData.m_skillinfo);
    }

    private void OnMessage(GameDefine.MessageType _msgType, object _arg)
    {
        if (_msgType == GameDefine.MessageType.MSG_BREAKSKILL)
        {
            m_isReleasing = false;
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the PVP debug panel (PvpDebugPanel): a team member's name, health, attack, defence,
/// kills and deaths, grenades and rockets left, and weapon. The row follows REFRESH_PVP_DEBUG for
/// the member it shows.
/// </summary>
public class PvpDebugRoleData : MonoBehaviour
{
    private Text m_text;
    private PvpRoleData m_role;

    void Awake()
    {
        m_text = GetComponentInChildren<Text>();
        vp_GlobalEvent<PvpRoleData>.Register(EventName.REFRESH_PVP_DEBUG, OnRefresh);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<PvpRoleData>.Unregister(EventName.REFRESH_PVP_DEBUG, OnRefresh);
    }

    private void OnRefresh(PvpRoleData _role)
    {
        if (_role == m_role)
        {
            RefreshData(_role);
        }
    }

    public void RefreshData(PvpRoleData _role)
    {
        m_role = _role;
        if (m_text == null)
        {
            return;
        }
        m_text.text = string.Format("{0} HP:{1} ATK:{2} DEF:{3} K/D:{4}/{5} G:{6} R:{7} W:{8}",
            _role.m_name, _role.m_blood, _role.m_attack, _role.m_defend, (int)_role.m_kill, _role.m_dead,
            _role.m_grenadeCount, _role.m_rpgCount, (string)_role.m_weaponID);
    }
}

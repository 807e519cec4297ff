using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// One fighter of a PVP battle (the player or an AI): team, kills and deaths, items left, the
/// weapon and battle values it entered with, and where it comes back after dying.
/// </summary>
public class PvpRoleData
{
    public int m_id;
    public string m_name = string.Empty;
    public EnemyModel.E_PVP_TEAM m_team = EnemyModel.E_PVP_TEAM.None;
    public ObscuredInt m_kill = 0;
    public int m_dead = 0;
    public int m_grenadeCount = 0;
    public int m_rpgCount = 0;
    public ObscuredString m_weaponID = string.Empty;
    public float m_blood;
    public float m_attack;
    public float m_defend;
    /// <summary>True until the fighter first dies.</summary>
    public bool m_isFirst = true;
    public Vector3 m_nextPos;
}

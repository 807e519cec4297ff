using System.Collections.Generic;

/// <summary>
/// Kills of each team in the current PVP battle. A fighter's death is reported with the dead
/// fighter's own team (HPProgressUpdate for the player, EnemyModel.PvpRevive for a robot); the
/// kill counts for the other team, and the PVP count panel is told (CHANGE_PVP_COUNT).
/// </summary>
public class PVPGameStatistics
{
    private static Dictionary<EnemyModel.E_PVP_TEAM, int> m_teamKillNum = new Dictionary<EnemyModel.E_PVP_TEAM, int>();

    public static void ClearData()
    {
        m_teamKillNum.Clear();
    }

    public static void addTeamKillNum(EnemyModel.E_PVP_TEAM team)
    {
        EnemyModel.E_PVP_TEAM killer = team == EnemyModel.E_PVP_TEAM.Player ? EnemyModel.E_PVP_TEAM.Enemy : EnemyModel.E_PVP_TEAM.Player;
        m_teamKillNum[killer] = GetTeamKillNum(killer) + 1;
        vp_GlobalEvent.Send(EventName.CHANGE_PVP_COUNT);
    }

    public static int GetTeamKillNum(EnemyModel.E_PVP_TEAM team)
    {
        int num;
        return m_teamKillNum.TryGetValue(team, out num) ? num : 0;
    }
}

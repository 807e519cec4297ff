using System.Collections.Generic;

/// <summary>
/// Kills of each team in the current PVP battle.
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
        m_teamKillNum[team] = GetTeamKillNum(team) + 1;
    }

    public static int GetTeamKillNum(EnemyModel.E_PVP_TEAM team)
    {
        int num;
        return m_teamKillNum.TryGetValue(team, out num) ? num : 0;
    }
}

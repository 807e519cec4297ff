using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The data of the current PVP battle: the fighters by team (AllTeam holds the player at 0 and the
/// AI fighters by their level-data ID), the matched AI list of a ranked match, the level tables
/// and the fort of the asynchronous mode, and the ladder info of both sides.
/// </summary>
public class PVPData
{
    /// <summary>An AI fighter handed by the match: values are factors in coefficient matches.</summary>
    public class AiInfo
    {
        public string name = string.Empty;
        public double hp;
        public double defend;
        public double hurt;
        public int level;
        public int ai_ID;
        public int weapon_id;
    }

    private const string LEVEL_DATA = "pvp_level_all";
    private const string LEVEL_CONFIG = "pvp_level";
    private const string FORT_MODE = "Fort_mode";

    private static PVPData m_instance;

    public static PVPData Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new PVPData();
            }
            return m_instance;
        }
    }

    public Dictionary<GameDefine.PVP_Define, List<PvpRoleData>> PvpTeamDic = new Dictionary<GameDefine.PVP_Define, List<PvpRoleData>>();
    public List<AiInfo> PvpAiList = new List<AiInfo>();
    /// <summary>Factor of the robot match: robot HP, defence and attack against the player's.</summary>
    public ObscuredFloat PvpRobotCoe = 1f;
    public ObscuredInt PlayerWins = 0;
    public PVP_RankData AttackerInfo = new PVP_RankData();
    public pvp.UserInfo PvpAttackInfo;
    public pvp.UserInfo PvpDefenderInfo;
    public CSVReader LevelData;
    public CSVReader LevelConfigData;
    public CSVReader Fortmode;
    /// <summary>Fort of the asynchronous mode, from 1 (row Fortnum - 1 of Fortmode).</summary>
    public int Fortnum = 1;

    private PVPData()
    {
        PvpTeamDic.Add(GameDefine.PVP_Define.PlayerTeam, new List<PvpRoleData>());
        PvpTeamDic.Add(GameDefine.PVP_Define.EnemyTeam, new List<PvpRoleData>());
        PvpTeamDic.Add(GameDefine.PVP_Define.AllTeam, new List<PvpRoleData>());
        LevelData = ConfigManager.GetCsvData(LEVEL_DATA);
        LevelConfigData = ConfigManager.GetCsvData(LEVEL_CONFIG);
        Fortmode = ConfigManager.GetCsvData(FORT_MODE);
    }

    public void ClearData()
    {
        foreach (List<PvpRoleData> team in PvpTeamDic.Values)
        {
            team.Clear();
        }
        ClearMatchAIData();
    }

    public void ClearMatchAIData()
    {
        PvpAiList.Clear();
        GlobalData.m_pvpEnemyIndex = 0;
    }

    /// <summary>
    /// Puts the player in (AllTeam 0, PlayerTeam 0) and one fighter for each row of the level
    /// data at the index of the row's ID; EnemyBornManager gives the AI fighters their teams and
    /// values when they spawn. The player's PVP HP (GlobalData.m_pvpPlayerHp, which the battle
    /// gives the player and scales the robots by) is taken from the hero here.
    /// </summary>
    public void AddInitialData()
    {
        GlobalData.m_pvpPlayerHp = getPvpPlayerHp();
        List<PvpRoleData> all = PvpTeamDic[GameDefine.PVP_Define.AllTeam];
        PvpRoleData player = new PvpRoleData();
        player.m_id = 0;
        player.m_name = SaveManager.Instance.GetPlayerNetName();
        player.m_team = EnemyModel.E_PVP_TEAM.Player;
        all.Add(player);
        PvpTeamDic[GameDefine.PVP_Define.PlayerTeam].Add(player);
        int count = LevelData != null ? LevelData.num() : 0;
        for (int i = 0; i < count; i++)
        {
            int id = LevelData.getInt(i, "ID");
            if (id <= 0)
            {
                continue;
            }
            while (all.Count <= id)
            {
                PvpRoleData empty = new PvpRoleData();
                empty.m_id = all.Count;
                all.Add(empty);
            }
            all[id].m_name = LevelData.get(i, "name");
            all[id].m_team = (EnemyModel.E_PVP_TEAM)LevelData.getInt(i, "enemy_team");
        }
    }

    /// <summary>
    /// Reports the player's values for the match before it starts (the match checks them against
    /// what the player's level allows); the player's PVP HP is set from the hero as for a robot
    /// match.
    /// </summary>
    public void UploadCheatInfo()
    {
        GlobalData.m_pvpPlayerHp = getPvpPlayerHp();
        Debugger.Log("PVP values: power " + PlayerDataManager.GetInstance().AllPower() + " hp " + getPvpPlayerHp());
    }

    public float getPvpPlayerHp()
    {
        return PlayerDataManager.GetInstance().m_playerData.hero_total_HP;
    }
}

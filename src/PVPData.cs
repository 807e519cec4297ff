using System.Collections.Generic;
using bj;
using CodeStage.AntiCheat.ObscuredTypes;
using Network;
using UnityEngine;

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

    private const uint CMD_UPLOAD_CHEAT_INFO = 1011;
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
    /// match. The server answers the match, which starts the PVP loading.
    /// </summary>
    public void UploadCheatInfo()
    {
        GlobalData.m_pvpPlayerHp = getPvpPlayerHp();
        CSUploadCheatInfoReq req = new CSUploadCheatInfoReq();
        req.power = PlayerDataManager.GetInstance().AllPower();
        req.hp = getPvpPlayerHp();
        req.level = PlayerDataManager.GetInstance().GetPlayerLevel();
        HttpUtility.Instance.HttpRequest(2, false, true, CMD_UPLOAD_CHEAT_INFO, req, OnMatch);
    }

    /// <summary>
    /// Starts the matched battle as the robot match starts (PVP_UI.GotoConfirm), with the AI
    /// fighters of the match.
    /// </summary>
    private void OnMatch(uint cmd, byte[] content)
    {
        CSUploadCheatInfoRes res = PackCodec.Deserialize<CSUploadCheatInfoRes>(content);
        if (res == null || res.RetCode != 0)
        {
            PopUiManager.GetInstance().ShowNetError(res != null ? res.RetCode : -2);
            return;
        }
        ClearData();
        PVPGameStatistics.ClearData();
        foreach (MatchAiInfo ai in res.ai_list)
        {
            AiInfo info = new AiInfo();
            info.name = ai.name;
            info.hp = ai.hp;
            info.defend = ai.defend;
            info.hurt = ai.hurt;
            info.level = ai.level;
            info.ai_ID = ai.ai_ID;
            info.weapon_id = ai.weapon_id;
            PvpAiList.Add(info);
        }
        GlobalData.m_isPvpCoeMatch = res.is_coe_match;
        AddInitialData();
        GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_PVP);
        GlobalLevelData.Instance.SetScrollLevelCount(0);
        Application.LoadLevel("loading_PVP");
    }

    public float getPvpPlayerHp()
    {
        return PlayerDataManager.GetInstance().m_playerData.hero_total_HP;
    }
}

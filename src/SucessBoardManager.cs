using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Adventure result board (sceneUI "Canvas/resultSucess/resultSucessImage", shown by
/// GameModeManager.ShowAdventureSucess), beside the endless (SucessBoardManager2) and bounty
/// (SucessBoardManager3) boards. When it opens it judges the level's three star missions
/// (MissionInfo, level columns obj_N_type/obj_N_param), keeps the best star count, marks the level
/// passed and unlocks the next one (level column unlock_1_param), and grants the level's gold and
/// experience (reward_coin, reward_exp) with what dropped in battle (gold and items); all saved at once.
/// Its "ok" button goes back to the menu.
/// </summary>
public class SucessBoardManager : MonoBehaviour
{
    private const int c_missionCount = 3;
    private const int c_dropGold = 9999;

    private GameObject[] m_stars = new GameObject[c_missionCount];
    private Text m_coinValue;
    private Text m_expValue;
    private Text m_killCount;
    private Text m_headCount;

    private int m_starCount;

    void Start()
    {
        for (int i = 0; i < c_missionCount; i++)
        {
            m_stars[i] = transform.Find("stars/star_" + (i + 1)).gameObject;
        }
        m_coinValue = transform.Find("passImg/goldImg/coin_value").GetComponent<Text>();
        m_expValue = transform.Find("passImg/expImg/exp_value").GetComponent<Text>();
        m_killCount = transform.Find("endCounts/allCount").GetComponent<Text>();
        m_headCount = transform.Find("endCounts/headCount").GetComponent<Text>();
        transform.Find("ok").GetComponent<Button>().onClick.AddListener(ExitButton);

        CountDownCtrl.Instance.CloseAll();

        LevelEnd();

        PlayerDataManager.GetInstance().P_gameData.m_KillNum += GameStatistics.GetKillEnemyCount();
        PlayerDataManager.GetInstance().P_gameData.m_HeadShootNum += GameStatistics.GetHitHeadCount();
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_killNum, GameStatistics.GetKillEnemyCount());
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_headShoot, GameStatistics.GetHitHeadCount());
        SaveManager.Instance.SaveGameData(PlayerDataManager.GetInstance().P_gameData);

        vp_GlobalEvent<bool>.Send(EventName.MUSICSTOP, true);
        DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 5);
    }

    private void LevelEnd()
    {
        int levelNum = (int)GlobalLevelData.Instance.levelNum;
        string id = GlobalLevelData.GetAdventrureLevelId(levelNum);

        m_starCount = 0;
        for (int i = 0; i < c_missionCount; i++)
        {
            int type = level.Instance().getIntById(id, "obj_" + (i + 1) + "_type");
            float param = level.Instance().getFloatById(id, "obj_" + (i + 1) + "_param");
            bool done = MissionInfo.isFinishMission(type, param);
            m_stars[i].SetActive(done);
            if (done)
            {
                m_starCount++;
            }
        }

        // Stars and states are 1-based by level; a replay keeps the best star count.
        int[] stars = SaveManager.Instance.loadLevelStar();
        if (m_starCount > stars[levelNum - 1])
        {
            SaveManager.Instance.saveLevelStar(levelNum, m_starCount);
        }
        SaveManager.Instance.saveLevelStatus(levelNum, 2);
        int next = GlobalLevelData.Instance.nextLevelNum;
        int[] states = SaveManager.Instance.loadLevelStatus();
        if (next > 0 && next <= states.Length && states[next - 1] == 0)
        {
            SaveManager.Instance.saveLevelStatus(next, 1);
        }

        // The battle's drops: gold (drop id 9999) adds to the level's gold, the rest are items.
        ObscuredInt coin = MissionInfo.GetMissonAward(levelNum, 2);
        ObscuredInt exp = MissionInfo.GetMissonAward(levelNum, 1);
        GameDefine.ObjectInfo reward;
        Dictionary<int, DropItem> backpack = DropItemDataManger.Instance.GetItems();
        foreach (int itemId in backpack.Keys)
        {
            if (itemId == c_dropGold)
            {
                coin += backpack[itemId].itemCount;
                continue;
            }
            reward = new GameDefine.ObjectInfo();
            reward.objectType = GameDefine.EN_ObjectType.ObjectItem;
            reward.objectId = itemId;
            reward.objectNum = backpack[itemId].itemCount;
            AddObjectManager.Instance.AddObjectByObjectInfo(reward, 9);
        }
        reward = new GameDefine.ObjectInfo();
        reward.objectType = GameDefine.EN_ObjectType.ObjectGold;
        reward.objectNum = coin;
        AddObjectManager.Instance.AddObjectByObjectInfo(reward, 9);
        PlayerDataManager.GetInstance().P_playerData.m_curExp = (int)PlayerDataManager.GetInstance().P_playerData.m_curExp + exp;
        PlayerDataManager.GetInstance().BattleOver();

        m_coinValue.text = coin.ToString();
        m_expValue.text = exp.ToString();
        m_killCount.text = GameStatistics.GetKillEnemyCount().ToString();
        m_headCount.text = GameStatistics.GetHitHeadCount().ToString();
    }

    /// <summary>
    /// "ok": back to the main menu through the loading scene, as the fail board does.
    /// </summary>
    private void ExitButton()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        GameStatistics.ResetData();
        GlobalLevelData.Instance.NextScene = "MenuScene";
        GlobalData.m_isExitFormBattle = true;
        Application.LoadLevel("loading");
        PauseGameManager.Instance().ResumeGame();
    }
}

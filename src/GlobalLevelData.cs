using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GlobalLevelData
{
    public string m_curScene;

    public ObscuredInt START_LEVEL = 0;

    private string m_nextScene;

    private EN_MODETYPE m_curModeType;

    private Dictionary<EN_MODETYPE, ObscuredInt> m_ScrollLevelCount = new Dictionary<EN_MODETYPE, ObscuredInt>();

    private static GlobalLevelData m_instance;

    private ObscuredInt m_levelNum = 0;

    public bool m_isfinishLevel;

    public bool m_isSimple = true;

    ObscuredInt m_endlessNum = 1;

    private int m_FortSceneNum = 1;

    private ObscuredFloat m_pvpScore = 1000;


    public string NextScene
    {
        get
        {
            return m_nextScene;
        }

        set
        {
            m_nextScene = value;
        }
    }


    public EN_MODETYPE CurModeType
    {
        get
        {
            return m_curModeType;
        }
    }

    public static GlobalLevelData Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GlobalLevelData();
            }

            return m_instance;
        }
    }

    public void Init()
    {
        m_curScene = "TitleScene";
        m_ScrollLevelCount.Add(EN_MODETYPE.E_Adventure, 0);
        m_ScrollLevelCount.Add(EN_MODETYPE.E_Infinite, 0);
        m_ScrollLevelCount.Add(EN_MODETYPE.E_Golden1, 0);
        m_ScrollLevelCount.Add(EN_MODETYPE.E_Golden2, 0);
        m_ScrollLevelCount.Add(EN_MODETYPE.E_Golden3, 0);
        m_ScrollLevelCount.Add(EN_MODETYPE.E_Golden4, 0);
        m_ScrollLevelCount.Add(EN_MODETYPE.E_Golden5, 0);
        m_ScrollLevelCount.Add(EN_MODETYPE.E_PvpAsyn, 0);
        m_ScrollLevelCount.Add(EN_MODETYPE.E_PVP, 0);
    }

    public void SetScrollLevelCount(ObscuredInt value)
    {
        m_ScrollLevelCount[m_curModeType] = value;
    }

    public ObscuredInt GetScrollLevelCount()
    {
        ObscuredInt count = 0;
        m_ScrollLevelCount.TryGetValue(m_curModeType, out count);
        return count;
    }

    public ObscuredInt levelNum
    {
        get
        {
            return m_levelNum;
        }
        set
        {
            m_levelNum = value;
        }
    }

    public ObscuredInt ChapterNum
    {
        get
        {
            ObscuredInt chapter_num = 0;

            if (levelNum % 5 == 0)
            {
                chapter_num = levelNum / 5;
            }
            else
            {
                chapter_num = levelNum / 5 + 1;
            }

            return chapter_num;
        }
    }

    public ObscuredInt nextLevelNum
    {
        get
        {
            return level.Instance().getIntById(GetAdventrureLevelId(m_levelNum), "unlock_1_param");
        }
    }

    public ObscuredInt EndlessNum
    {
        get
        {
            return m_endlessNum;
        }
        set
        {
            m_endlessNum = value;
        }
    }

    public void setNextLevelScene(ObscuredInt id)
    {
        NextScene = "mini_" + id;
    }


    public string GetMaxLevelName()
    {
        int maxLevel = SaveManager.Instance.GetMaxLevel();
        string pre = "关卡_" + maxLevel;

        return pre;
    }

    public string GetCurrentSelectLevelName()
    {
        string name;
        if (CurModeType == EN_MODETYPE.E_Adventure)
        {
            LEVEL_DATA leveldata = Instance.GetCurrentLevelData();
            name = leveldata.LEVEL_PRE_NAME + levelNum;
        }
        else if (CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            name = "mini_fort";
        }
        else if (CurModeType == EN_MODETYPE.E_PVP)
        {
            name = "mini_PVP";
        }
        else
        {
            name = Instance.GetCurrentLevelData().LEVEL_PRE_NAME + (GetScrollLevelCount() + 1);
        }

        return name;
    }

    public bool IsGolden()
    {
        bool isGolden = CurModeType == EN_MODETYPE.E_Golden1 || CurModeType == EN_MODETYPE.E_Golden2 || CurModeType == EN_MODETYPE.E_Golden3 || CurModeType == EN_MODETYPE.E_Golden4 || CurModeType == EN_MODETYPE.E_Golden5;

        return isGolden;
    }

    public bool NoNextWave()
    {
        bool isNo = CurModeType == EN_MODETYPE.E_Golden2 || CurModeType == EN_MODETYPE.E_Golden3 || CurModeType == EN_MODETYPE.E_Golden4 || CurModeType == EN_MODETYPE.E_Golden5;

        return isNo;
    }

    /// <summary>
    /// 获取当前关卡数据
    /// </summary>
    /// <returns></returns>
    public LEVEL_DATA GetCurrentLevelData()
    {
        LEVEL_DATA level_data;

        string LEVEL_TYPE;
        string LEVEL_PRE_NAME;
        string LEVEL_CONFIG_NAME;
        string LEVEL_DATA_NAME;

        if (CurModeType == EN_MODETYPE.E_Infinite)
        {
            LEVEL_TYPE = "maxInfinite";//保存最大关卡数
            LEVEL_PRE_NAME = "无尽模式_波次";
            LEVEL_CONFIG_NAME = "endless_level";
            LEVEL_DATA_NAME = "endless_level_all";
        }
        else if (CurModeType == EN_MODETYPE.E_PVP)
        {

            LEVEL_TYPE = "maxPvp";//保存最大关卡数
            LEVEL_PRE_NAME = "PVP模式";
            LEVEL_CONFIG_NAME = "pvp_level";
            LEVEL_DATA_NAME = "pvp_level_all";

        }
        else if (IsGolden())
        {
            string mode = ((int)CurModeType).ToString();
             LEVEL_TYPE = "maxGolden" + mode;//保存最大关卡数
             LEVEL_PRE_NAME = "赏金模式_" + mode + "_波次";
            LEVEL_CONFIG_NAME = golden_mode.Instance().getById(mode, "level");
            LEVEL_DATA_NAME = golden_mode.Instance().getById(mode, "level_enemy");
        }
        else if (CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            string mode = ((int)CurModeType).ToString();
            LEVEL_TYPE = "maxPvp1" + mode;//保存最大关卡数
            LEVEL_PRE_NAME = "对战模式_" + mode;
            LEVEL_CONFIG_NAME = "fort_level_" + m_FortSceneNum;
            LEVEL_DATA_NAME = "fort_level_all_" + 1;
        }
        else
        {
            LEVEL_TYPE = "maxAdventure";//保存最大关卡数
            LEVEL_PRE_NAME = "闯关关卡_";
            LEVEL_CONFIG_NAME = "level";
            LEVEL_DATA_NAME = "level_all";
        }

        level_data.LEVEL_TYPE = LEVEL_TYPE;
        level_data.LEVEL_CONFIG_NAME = LEVEL_CONFIG_NAME;
        level_data.LEVEL_DATA_NAME = LEVEL_DATA_NAME;
        level_data.LEVEL_PRE_NAME = LEVEL_PRE_NAME;

        return level_data;
    }

    /// <summary>
    /// 获取关卡配置表
    /// </summary>
    /// <returns></returns>
    public CSVReader GetLevelConfigData()
    {
        CSVReader config_data;
        if (CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            config_data = PVPData.Instance.LevelConfigData;
        }
        else
        {
            config_data = ConfigManager.GetCsvData(GetCurrentLevelData().LEVEL_CONFIG_NAME);
        }
        return config_data;
    }
    /// <summary>
    /// 获取关卡配置id
    /// </summary>
    /// <returns></returns>
    public string GetLevelConfigId(int level_count)
    {
        string id;

        if (Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            id = Instance.levelNum + "_" + level_count;
        }
        else if (Instance.CurModeType == EN_MODETYPE.E_Infinite)
        {
            int num = Instance.GetScrollLevelCount();

            if (num >= endless_level.Instance().num())
            {
                level_count = num % endless_level.Instance().num() + 1;
            }
            else
            {
                level_count = num + 1;
            }

            id = level_count + "";
        }
        else
        {
            id = level_count + "";
        }

        return id;
    }
    /// <summary>
    /// 获取闯关模式关卡配置
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>

    public static string GetAdventrureLevelId(int level)
    {
        string id = level + "_1";
        return id;
    }
    /// <summary>
    /// 获取关卡数据表
    /// </summary>
    /// <returns></returns>
    public CSVReader GetLevelDataData()
    {
        CSVReader data;
        if (CurModeType == EN_MODETYPE.E_PVP && GlobalData.CurPvpMode == GameDefine.PVP_MODE.P_matching || CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            data = PVPData.Instance.LevelData;
        }
        else
        {
            data = ConfigManager.GetCsvData(GetCurrentLevelData().LEVEL_DATA_NAME);
        }

        return data;
    }

    /// <summary>
    /// 获取关卡名称
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public string GetLevel(int level)
    {
        int chapter = GetLevelPage(level);
        int id, true_level;
        string mode;
        if (GetLevelMode(level) == 0)
        {
            mode = "简单";
            id = level;
        }
        else if (GetLevelMode(level) == 1)
        {
            mode = "困难";
            id = level - SaveManager.Instance.m_maxLevelCount / 3;
        }
        else
        {
            mode = "炼狱";
            id = level - SaveManager.Instance.m_maxLevelCount / 3 * 2;
        }
        true_level = id % 5;
        if (true_level == 0)
        {
            true_level = 5;
        }
        return mode + chapter + "-" + true_level;
    }

    public int GetLevelMode(int _level)
    {
        int mode = 0;
        if (_level <= SaveManager.Instance.m_maxLevelCount / 3)
        {
            mode = 0;
        }
        else if (_level > SaveManager.Instance.m_maxLevelCount / 3 && _level <= SaveManager.Instance.m_maxLevelCount / 3 * 2)
        {
            mode = 1;
        }
        else if (_level > SaveManager.Instance.m_maxLevelCount / 3 * 2)
        {
            mode = 2;
        }
        SaveManager.Instance.SaveLevelMode(mode);
        return mode;
    }

    public int GetVehicleLevelMode(int _level)
    {
        int mode = 0;
        if (_level <= SaveManager.Instance.m_maxLevelCount / 3)
        {
            mode = 0;
        }
        else if (_level > SaveManager.Instance.m_maxLevelCount / 3 && _level <= SaveManager.Instance.m_maxLevelCount / 3 * 2)
        {
            mode = 1;
        }
        else if (_level > SaveManager.Instance.m_maxLevelCount / 3 * 2)
        {
            mode = 2;
        }

        return mode;
    }

    public int GetLevelPage(int level)
    {
        int true_level = level % (SaveManager.Instance.m_maxLevelCount / 3);
        if (true_level == 0 && level > 0)
        {
            true_level = SaveManager.Instance.m_maxLevelCount / 3;
        }
        int page = (true_level - 1) / 5 + 1;
        return page;
    }

    public int GetLevelPageEx(int levelNum)
    {
        int page = 0;

        if (levelNum % 5 == 0)
        {
            page = levelNum / 5;
        }
        else
        {
            page = levelNum / 5 + 1;
        }

        return page;
    }

    public void SetModeType(EN_MODETYPE modeType)
    {
        m_curModeType = modeType;

        SetCurModeData();
    }

    public ObscuredFloat PvpScore
    {
        set
        {
            m_pvpScore = value;
        }
        get
        {
            return m_pvpScore;
        }
    }

    private void SetCurModeData()
    {
        if (m_curModeType == EN_MODETYPE.E_Adventure)
        {
            levelNum = m_levelNum;
            NextScene = string.Format("{0}{1}", "mini_", level.Instance().getById(GetLevelConfigId(1), "playscene"));

            Instance.SetScrollLevelCount(0);
        }
        else if (m_curModeType == EN_MODETYPE.E_Infinite)
        {
            int scene_index = EndlessNum % endless_scene.Instance().num() == 0 ? endless_scene.Instance().num() : EndlessNum % endless_scene.Instance().num();
            NextScene = string.Format("{0}{1}", "mini_", endless_scene.Instance().getById(scene_index.ToString(), "scene"));
        }
        else if (m_curModeType == EN_MODETYPE.E_PVP)
        {
            NextScene = string.Format("{0}{1}", "mini_", (Random.Range(0, 100) < 50 ? "PVP3" : "PVP"));
        }
        else if (IsGolden())
        {
            NextScene = golden_mode.Instance().getById(((int)m_curModeType).ToString(), "scence");

        }
        else if (m_curModeType == EN_MODETYPE.E_PvpAsyn)
        {
            NextScene = PVPData.Instance.Fortmode.get(PVPData.Instance.Fortnum - 1, "scence");
            SaveManager.Instance.GetPlayCounts("maxPvp1");
        }
    }
    /// <summary>
    /// 无尽模式积分
    /// </summary>
    /// <returns></returns>
    public int GetEndLessScore()
    {
        int score = (int)(EndlessCalculation.Instance.TotalScore * (1f + VipManage.GetInstance().GetScoreAdd()));
        return score;
    }
    /// <summary>
    /// 无尽模式存储的coin
    /// </summary>
    /// <returns></returns>
    public float GetEndlessCoin()
    {
        int startLevel = START_LEVEL;
        float coin = 0;
        if (startLevel < GetScrollLevelCount())
        {
            for (int i = startLevel; i < GetScrollLevelCount(); i++)
            {
                int id = Mathf.Min(i + 1, int.Parse(EnemyBornManager.Instance.GetLevelConfigId()));
                coin += endless_level.Instance().getFloatById(id.ToString(), "reward_coin");
            }
        }
        return coin;
    }

    public void InfiniteLevelEnd()
    {
        float coin = GetEndlessCoin();
        ObscuredInt diamond = (int)(DropItemDataManger.Instance.GetDropItemNumByType(DropItemDataManger.EN_DropItemType.e_diamond) * (1f + VipManage.GetInstance().GetDiamondAdd()));
        GameDefine.ObjectInfo dropdata = new GameDefine.ObjectInfo();
        dropdata.objectType = GameDefine.EN_ObjectType.ObjectGold;
        dropdata.objectNum = (int)coin;
        AddObjectManager.Instance.AddObjectByObjectInfo(dropdata, 9);
        dropdata.objectType = GameDefine.EN_ObjectType.ObjectDiamond;
        dropdata.objectNum = diamond;
        AddObjectManager.Instance.AddObjectByObjectInfo(dropdata, 9);

        Dictionary<int, DropItem> backpack = DropItemDataManger.Instance.GetItems();
        foreach (int i in backpack.Keys)
        {
            DropItem temp = backpack[i];

            dropdata = new GameDefine.ObjectInfo();
            dropdata.objectType = GameDefine.EN_ObjectType.ObjectItem;
            dropdata.objectNum = temp.itemCount;
            dropdata.objectId = i;
            AddObjectManager.Instance.AddObjectByObjectInfo(dropdata, 9);

        }
    }

    /// <summary>
    /// 赏金关卡奖励
    /// </summary>
    public void GoldenLevelEnd()
    {
        ObscuredInt gold = DropItemDataManger.Instance.GetDropRealItemNumByType(99999);
        ObscuredInt diamond = gold / 100;

        GameDefine.ObjectInfo dropdata = new GameDefine.ObjectInfo();
        dropdata.objectType = GameDefine.EN_ObjectType.ObjectGold;
        dropdata.objectNum = gold;
        AddObjectManager.Instance.AddObjectByObjectInfo(dropdata, 9);
        dropdata.objectType = GameDefine.EN_ObjectType.ObjectDiamond;
        dropdata.objectNum = diamond;
        AddObjectManager.Instance.AddObjectByObjectInfo(dropdata, 9);
    }

    public void PvpAsynEnd()
    {
        ObscuredInt gold = DropItemDataManger.Instance.GetDropRealItemNumByType(99999);

        GameDefine.ObjectInfo dropdata = new GameDefine.ObjectInfo();
        dropdata.objectType = GameDefine.EN_ObjectType.ObjectGold;
        dropdata.objectNum = gold;
        AddObjectManager.Instance.AddObjectByObjectInfo(dropdata, 57);
    }
    /// <summary>
    /// 获取预制体数字
    /// </summary>
    /// <returns></returns>
    public int GetLoadIdx()
    {
        int index_mode = 1;

        bool isChange = (Instance.CurModeType == EN_MODETYPE.E_Adventure && level.Instance().getIntById(GetLevelConfigId(1), "level_mode_loading") == 2) || Instance.CurModeType == EN_MODETYPE.E_Golden3;
        bool isEasyChange = (Instance.CurModeType == EN_MODETYPE.E_Adventure && level.Instance().getIntById(GetLevelConfigId(1), "level_mode_loading") == 3);

        if (isChange)
        {
            index_mode = 2;
        }
        else if (isEasyChange)
        {
            index_mode = 3;
        }

        return index_mode;
    }

    /// <summary>
    /// 获取敌人预制体表
    /// </summary>
    /// <returns></returns>
    public CSVReader GetEnemyCsv()
    {
        CSVReader config;
        if (Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            string LEVELPRE_ENEMY_CONFIG_NAME = "E_Adventure_enemyPrefeb_" + Instance.levelNum;

            if (ConfigManager.CsvCache.TryGetValue(LEVELPRE_ENEMY_CONFIG_NAME, out config))
            {
                return config;
            }

            string keyPre = "enemy";
            string path = "actor/enemy/";
            config = new CSVReader("PREFEB_ENEMY_CONFIG");
            config.FileName = LEVELPRE_ENEMY_CONFIG_NAME;

            //普通
            int data_num = level_all.Instance().num();
            int current_level = GetAdvenLevelNum();
            for (int i = 0; i < data_num; i++)
            {
                int fileo = level_all.Instance().getInt(i, "fileo");
                if (fileo == current_level)
                {
                    string enemyId = level_all.Instance().get(i, "enemy_ID");
                    int enemyCsv = enemy.Instance().getIntById(enemyId, "enemy_model");
                    string key = keyPre + enemyCsv;
                    if (!config.Datadic.ContainsKey(key))
                    {
#if UNITY_EDITOR
                        if (enemyCsv == -1)
                        {
                            Debug.Log("__________" + enemyCsv + enemyId);
                        }
#endif
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        dic.Add("name", key);
                        dic.Add("path", path);
                        dic.Add("count", "1");
                        config.Datadic.Add(key, dic);
                        config.DataList.Add(dic);
                    }
                    enemyId = level_all.Instance().get(i, "pm_ID");
                    if (enemyId != "-1" && !string.IsNullOrEmpty(enemyId))
                    {
                        enemyCsv = enemy.Instance().getIntById(enemyId, "enemy_model");
                        key = keyPre + enemyCsv;
                        if (enemyCsv != -1 && !config.Datadic.ContainsKey(key))
                        {
                            Dictionary<string, string> dic = new Dictionary<string, string>();
                            dic.Add("name", key);
                            dic.Add("path", path);
                            dic.Add("count", "1");
                            config.Datadic.Add(key, dic);
                            config.DataList.Add(dic);
                        }
                    }
                }
                else if (fileo > Instance.levelNum)
                {
                    break;
                }
            }

            ConfigManager.CsvCache.Add(LEVELPRE_ENEMY_CONFIG_NAME, config);
        }
        else
        {
            config = ConfigManager.GetCsvData("PREFEB_ENEMY" + GetLoadIdx() + "_CONFIG");
        }

        return config;
    }

    public ObscuredInt GetAdvenLevelNum()
    {
        ObscuredInt LevelNum = Instance.levelNum;

        ObscuredInt num = SaveManager.Instance.loadLevelStatusForLevel(LevelNum);

        return LevelNum;
    }
    /// <summary>
    /// 无尽模式场景切换
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public string GetScene(int _id)
    {
        if (_id >= endless_level.Instance().getIntById(endless_level.Instance().num().ToString(), "scene_id"))
        {
            return endless_level.Instance().getById(endless_level.Instance().num().ToString(), "scene");
        }
        else
        {
            for (int i = 0; i < (endless_level.Instance().num() - 1); i++)
            {
                int id = endless_level.Instance().getInt(i, "scene_id");

                if (id == _id)
                {
                    return endless_level.Instance().getById((i + 1).ToString(), "scene");
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 获取无尽模式场景
    /// </summary>
    /// <param name="_maxLevel"></param>
    /// <returns></returns>
    public int GetEndlessScene(int _maxLevel)
    {
        int scene = 0;
        scene = (_maxLevel - GetEndlessLevel(_maxLevel)) / 5 + 1 ;

        return scene;
    }

    /// <summary>
    /// 无尽模式关卡数计算
    /// </summary>
    /// <param name="_level"></param>
    /// <returns></returns>
    public int GetEndlessLevel(int _level)
    {
        int level = 0;
        if (_level % 5 == 0)
        {
            level = 5;
        }
        else
        {
            level = _level % 5;
        }
        return level;
    }

    public int GetStageNumber()
    {
        int number = 0;
        switch (Instance.CurModeType)
        {
            case EN_MODETYPE.E_Adventure:
                number = SaveManager.Instance.ModeGroup[1].GetThroughGateNumber();
                break;
            case EN_MODETYPE.E_Infinite:
                number = GetEndlessLevel(SaveManager.Instance.GetMaxScrollLevel("maxInfinite") + 1) - 1;
                break;
            case EN_MODETYPE.E_PVP:
                number = SaveManager.Instance.GetPVPParticipationNum();
                break;
            default:
                break;
        }
        return number;
    }
    public string GetCurModeTypeName()
    {
        string name = string.Empty;
        switch (Instance.CurModeType)
        {
            case EN_MODETYPE.E_Adventure:
                name = "闯关关卡";
                break;
            case EN_MODETYPE.E_Infinite:
                name = "无尽模式";
                break;
            case EN_MODETYPE.E_Golden1:
                name = "赏金模式";
                break;
            case EN_MODETYPE.E_Golden2:
                name = "闯关关卡";
                break;
            case EN_MODETYPE.E_Golden3:
                name = "赏金模式";
                break;
            case EN_MODETYPE.E_Golden4:
                name = "赏金模式";
                break;
            case EN_MODETYPE.E_Golden5:
                name = "赏金模式";
                break;
            case EN_MODETYPE.E_PvpAsyn:
                name = "赏金模式";
                break;
            case EN_MODETYPE.E_PVP:
                name = "赏金模式";
                break;
            default:
                break;
        }

        return name;
    }

    public struct LEVEL_DATA
    {
        public string LEVEL_TYPE;
        public string LEVEL_CONFIG_NAME;
        public string LEVEL_DATA_NAME;
        public string LEVEL_PRE_NAME;

    }
}

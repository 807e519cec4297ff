/*
 * Holds the current level's play mode as a static integer read from level configuration and turns
 * global battle events into end-of-battle handling. Init or SetPvpGameMode has to run before the
 * mode checks, target lookups and success or failure handlers, because they all branch on that
 * stored value. Awake subscribes every handler to the global event bus, and OnDestroy removes the
 * same set. Failure events set game-over flags and lead to fail boards. Success events build
 * result models or boards and finish in GameEnd, which stops enemies, hides the battle UI and
 * broadcasts GAME_END. Enemy logic also asks it which transform or cover point to aim at.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameModeManager : MonoBehaviour {
    /// <summary>
    /// Values match the integer "level_mode" column of the level tables. m_gameMode is compared
    /// against them as ints, so a table value outside this list matches no mode branch.
    /// </summary>
    public enum E_MODE {
        NONE = -1,
        NORMAL = 1,
        BUST = 2,
        SAVE_PEOPLE = 3,
        DARK_KILL = 4,
        GUARD = 5,
        BOSS = 6,
        PARKOUR = 7,
        SURVIVE = 8,
        SNIPER = 9,
        VEHICLE = 10,
        PVP=11,
    }

    /// <summary>
    /// Created lazily by Instance. Unity's overloaded == makes a destroyed component read as null,
    /// so any access after the object is gone (for example after a scene load) builds a new one.
    /// </summary>
    private static GameModeManager m_instance;
    /// <summary>
    /// Static, so the mode survives when the instance is recreated. It stays 0, which is no enum
    /// member, until Init or SetPvpGameMode writes it.
    /// </summary>
    private static int m_gameMode;
    
    GameModeManager()
    {
    }

    public static GameModeManager Instance
    {
        get
        {
            if (m_instance == null) {
                // AddComponent runs Awake at once, so the new instance is subscribed to all battle
                // events before Instance returns.
                GameObject e = new GameObject("GameModeManager");
                m_instance = e.AddComponent<GameModeManager>();
            }
            return m_instance;
        }
    }

    public static int GameMode {
        get { return m_gameMode; }
    }

    public void Init() {
        // Maps the current levelNum to its adventure level id and reads that row's "level_mode".
        // GlobalLevelData.levelNum must already be set for the level being entered.
        m_gameMode = level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId(GlobalLevelData.Instance.levelNum), "level_mode");
    }

    internal void SetPvpGameMode(int levelNum)
    {
        // Outside asynchronous PvP this call changes nothing, neither levelNum nor the mode.
        if (GlobalLevelData.Instance.CurModeType==EN_MODETYPE.E_PvpAsyn)
        {
            GlobalLevelData.Instance.levelNum = levelNum;
            // Unlike Init, the level number itself is the row key here, and it is looked up in the
            // level config table rather than the adventure table.
            m_gameMode = GlobalLevelData.Instance.GetLevelConfigData().getIntById( levelNum.ToString(), "level_mode");
        }
    }

    
    /// <summary>
    /// The registrations here and the removals in OnDestroy must list the same events and handlers;
    /// a handler left registered would keep firing on a destroyed instance.
    /// </summary>
    void Awake() {
        // 这些监听最好放如需要的地方，方便管理
        vp_GlobalEvent.Register(EventName.POPSUCESSBOARD, ShowSucessBoard);
        vp_GlobalEvent.Register(EventName.POPFAILBOARD, ShowFailBoard);        
        vp_GlobalEvent.Register(EventName.GAMEFAIL_NODEAD, EventGameFall);
        vp_GlobalEvent<EnemyModel>.Register(EventName.GAMEFAIL_MODE, EventGameFailMode);
        vp_GlobalEvent<EnemyModel>.Register(EventName.GAMESUCESS_MODE, EventGameSucessMode);
        vp_GlobalEvent<bool>.Register(EventName.DISABLE_BATTLEUI, DisableBattleUI);
        vp_GlobalEvent.Register(EventName.ENDLESS_BOARD, ShowEndLessBoard);
        vp_GlobalEvent.Register(EventName.GOLDEN_BOARD, ShowGoldenSucessBoard);
        vp_GlobalEvent.Register(EventName.END_PVP_BOARD, EndPvpBoard);
        vp_GlobalEvent.Register(EventName.SURVIVE_GAME_SUCCESS, SurviveSucess);
        vp_GlobalEvent.Register(EventName.VEHICLE_GAME_SUCCESS, VehicleSuccess);
        vp_GlobalEvent<CodeStage.AntiCheat.ObscuredTypes.ObscuredBool, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt>.Register(EventName.PVP_OVER, PvpSettlementInterface);
    }

    void OnDestroy() {
        vp_GlobalEvent.Unregister(EventName.POPSUCESSBOARD, ShowSucessBoard);
        vp_GlobalEvent.Unregister(EventName.POPFAILBOARD, ShowFailBoard);        
        vp_GlobalEvent.Unregister(EventName.GAMEFAIL_NODEAD, EventGameFall);
        vp_GlobalEvent<EnemyModel>.Unregister(EventName.GAMEFAIL_MODE, EventGameFailMode);
        vp_GlobalEvent<EnemyModel>.Unregister(EventName.GAMESUCESS_MODE, EventGameSucessMode);
        vp_GlobalEvent<bool>.Unregister(EventName.DISABLE_BATTLEUI, DisableBattleUI);
        vp_GlobalEvent.Unregister(EventName.ENDLESS_BOARD, ShowEndLessBoard);
        vp_GlobalEvent.Unregister(EventName.GOLDEN_BOARD, ShowGoldenSucessBoard);
        vp_GlobalEvent.Unregister(EventName.END_PVP_BOARD, EndPvpBoard);
        vp_GlobalEvent.Unregister(EventName.SURVIVE_GAME_SUCCESS, SurviveSucess);
        vp_GlobalEvent.Unregister(EventName.VEHICLE_GAME_SUCCESS, VehicleSuccess);
        vp_GlobalEvent<CodeStage.AntiCheat.ObscuredTypes.ObscuredBool, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt>.Unregister(EventName.PVP_OVER, PvpSettlementInterface);
    }

    /// <summary>
    /// 获取目标类型的目标数量（暗杀计算）
    /// </summary>
    /// <param name="et"></param>
    /// <returns></returns>
    public int GetLevelTarget(EnemyModel.E_ENEMY_TYPE et) {
        // In any mode but DARK_KILL the loop is skipped and 0 is returned.
        int count = 0;
        CSVReader levelData = GlobalLevelData.Instance.GetLevelDataData();
        if (m_gameMode == (int)GameModeManager.E_MODE.DARK_KILL) {
            for (int i = 0; i < levelData.num(); i++) {
                string sid = levelData.get(i, "enemy_ID");
                int etyp = enemy.Instance().getIntById(sid, "enemy_type");
                int order = levelData.getInt(i, "level");
                // Counts only rows for the current stage. With a scroll level count of 0, rows
                // whose "level" is 1 qualify, so three rows of type et at level 1 give 3.
                if (etyp == (int)et && GlobalLevelData.Instance.GetScrollLevelCount() == order-1) {
                    count++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Modes not listed here, such as NORMAL or BOSS, ignore this event.
    /// </summary>
    private void EventGameFailMode(EnemyModel enemyModel) {
        // Hostage modes end at once with a hostage-death result. The game-over flag is set first,
        // so GetEnemyTargetRoot stops returning the player.
        if (m_gameMode == (int)E_MODE.SAVE_PEOPLE || m_gameMode == (int)E_MODE.GUARD) {
            PlayerDataManager.GetInstance().m_IsGameOver = true;
            EndModeF1.Instance.SetModel(enemyModel, "人质死亡,游戏失败");
        } else if (m_gameMode == (int)E_MODE.DARK_KILL) {
            PlayerDataManager.GetInstance().m_IsGameOver = true;
            EndModeF2.Instance.SetModel(enemyModel, "暗杀目标到达终点,游戏失败");
        } else if(m_gameMode == (int)E_MODE.BUST){
            // A bust failure re-enters this component through EventGameFall, which runs the
            // no-revive failure sequence.
            vp_GlobalEvent.Send(EventName.GAMEFAIL_NODEAD);
        }
    }
    
    private void EventGameSucessMode(EnemyModel enemyModel) {
        // Mode types that are neither adventure, golden nor asynchronous PvP get no result model,
        // and the battle is not ended here.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            if (m_gameMode == (int)E_MODE.DARK_KILL)
            {
                // TotalCount is set before SetModel so the result sees the number of escaping
                // targets for the current stage.
                EndModeS1.Instance.TotalCount = GetLevelTarget(EnemyModel.E_ENEMY_TYPE.ESCAPEENMEY);
                EndModeS1.Instance.SetModel(enemyModel);
                GameEnd();
            }
            else if (m_gameMode == (int)E_MODE.BOSS)
            {
                EndModeS1.Instance.SetModel(enemyModel);
                GameEnd();
            }
            else if (m_gameMode == (int)E_MODE.VEHICLE)
            {
                // Vehicle wins skip EndModeS1 and send VEHICLE_SUCCESS instead; VehicleSuccess
                // still calls GameEnd.
                VehicleSuccess();
            }
            else
            {
                EndModeS1.Instance.SetModel(enemyModel);
                GameEnd();
            }
        }
        else if(GlobalLevelData.Instance.IsGolden()){
            EndModeS1.Instance.SetModel(enemyModel);
            GameEnd();
        }
        else if(GlobalLevelData.Instance.CurModeType==EN_MODETYPE.E_PvpAsyn){
            EndModeS1.Instance.SetModel(enemyModel);
            GameEnd();
        }
    }



    /// <summary>
    /// 生存模式成功
    /// </summary>
    private void SurviveSucess() {
        // Survival and vehicle wins broadcast their own success event before GameEnd, so listeners
        // receive success before GAME_END.
        vp_GlobalEvent.Send(EventName.GAMESUCESS);
        GameEnd();
    }
    
    /// <summary>
    /// 载具模式成功
    /// </summary>
    private void VehicleSuccess() {
        vp_GlobalEvent.Send(EventName.VEHICLE_SUCCESS);
        GameEnd();
    }

    /// <summary>
    /// 当前模式是否有人质物体
    /// </summary>
    public bool HavePeople() {
        // True only for SAVE_PEOPLE and GUARD.
        bool isExist = (GameMode == (int)GameModeManager.E_MODE.SAVE_PEOPLE || GameMode == (int)GameModeManager.E_MODE.GUARD);
        return isExist;
    }

    /// <summary>
    /// 获取目标
    /// </summary>
    /// <returns></returns>
    public Transform GetEnemyTarget(int head, EnemyModel.E_PVP_TEAM selfTeam) {
        Transform target;
        if (selfTeam == EnemyModel.E_PVP_TEAM.None) {
            target = PveGetEnemyTarget(head);
        } else {
            target = GetPvpEnemyTarget(head, selfTeam);
        }
        return target;
    }
    private Transform PveGetEnemyTarget(int head)
    {
        Transform target = null;
        // In GUARD mode enemies aim at hostage "1" instead of the player. If that hostage is not
        // found, the result is null.
        if (m_gameMode == (int)E_MODE.GUARD)
        {
            EnemyModel enemyModel = EnemyBornManager.Instance.GetPeople("1");
            if (enemyModel != null)
            {
                if (head == 1)
                {
                    HitPoint HitPoint = enemyModel.HitPoint;
                    // A Unity object converts to false when null or destroyed, so a missing hit
                    // point falls back to the model's own transform.
                    target = HitPoint ? HitPoint.transform : enemyModel.transform;
                }
                else if (head == 2)
                {
                    if (enemyModel.BodyPoint != null && enemyModel.BodyPoint.Length > 0)
                    {
                        BodyPoint enBpi = enemyModel.BodyPoint[0];
                        target = enBpi ? enBpi.transform : enemyModel.transform;
                    }
                    else
                    {
                        target = enemyModel.transform;
                    }
                }
                else
                {
                    target = enemyModel.transform;
                }
            }
        }
        else
        {
            // In every other mode the player is the target. playerData is dereferenced directly,
            // so a GETPLAYERDATA listener has to be present.
            PlayerData playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
            if (head == 1)
            {
                HitPoint HitPoint = playerData.HitPoint;
                target = HitPoint ? HitPoint.transform : playerData.transform;
            }
            else if (head == 2)
            {
                // The player has a single BodyPoint, while enemies have an array of them.
                if (playerData.BodyPoint != null)
                {
                    BodyPoint BodyPoint = playerData.BodyPoint;
                    target = BodyPoint ? BodyPoint.transform : playerData.transform;
                }
                else
                {
                    target = playerData.transform;
                }
            }
            else
            {
                target = playerData.transform;
            }

        }
        return target;
    }

    private Transform GetPvpEnemyTarget(int head, EnemyModel.E_PVP_TEAM selfType) {
        Transform target = null;
        EnemyModel enemyModel = null;
        PlayerData playerData = null;
        // An Enemy-team caller picks among Player-team units and the player itself. A Player-team
        // caller only picks a random Enemy-team unit.
        if (selfType == EnemyModel.E_PVP_TEAM.Enemy)
        {
            List<EnemyModel> endmyList = EnemyBornManager.Instance.GetEnemiesByETeam(EnemyModel.E_PVP_TEAM.Player);
            playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
            int total = endmyList.Count;
            System.Random r = new System.Random(); //创建随机数对象
             
	        // The upper bound of Next is exclusive, so this draws from 0 to total. A result equal
	        // to total means no ally was picked and the player is targeted. With 3 allies, each of
	        // the four candidates has a 1 in 4 chance.
	        int intResult =r.Next(0,total+1);
            if (intResult < total)
            {
                enemyModel = endmyList[intResult];
            }
        }
        else
        {
            // For a Player-team caller playerData stays null, so if no enemy is found the method
            // logs an error and returns null.
            enemyModel = EnemyBornManager.Instance.GetRamdonEnemyByETeam(EnemyModel.E_PVP_TEAM.Enemy);
        }
       
        if (enemyModel != null)
        {
            if (head == 1)
            {
                HitPoint HitPoint = enemyModel.HitPoint;
                target = HitPoint ? HitPoint.transform : enemyModel.transform;
            }
            else if (head == 2)
            {
                if (enemyModel.BodyPoint != null && enemyModel.BodyPoint.Length > 0)
                {
                    BodyPoint enBpi = enemyModel.BodyPoint[0];
                    target = enBpi ? enBpi.transform : enemyModel.transform;
                }
                else
                {
                    target = enemyModel.transform;
                }
            }
            else
            {
                target = enemyModel.transform;
            }
        }
        else if (playerData != null)
        {
            if (head == 1)
            {
                HitPoint HitPoint = playerData.HitPoint;
                target = HitPoint ? HitPoint.transform : playerData.transform;
            }
            else if (head == 2)
            {
                if (playerData.BodyPoint!=null)
                {
                    BodyPoint BodyPoint = playerData.BodyPoint;
                    target = BodyPoint ? BodyPoint.transform : playerData.transform;
                }
                else
                {
                    target = playerData.transform;
                }
            }
            else
            {
                target = playerData.transform;
            }
        }
        else
        {
            Debug.LogError("Target is null");
        }
        return target;
    }

    public Transform GetCoverTagert(EnemyModel.E_PVP_TEAM team) {
        Transform target = null;
        // In PvE the current cover entry from CoversManager supplies the target.
        if (team == EnemyModel.E_PVP_TEAM.None) {
            CoversManager.CoverPointEntry poi = CoversManager.Instance.getCurItem();
            target = poi.targetTransform;
            return target;
        }
        EnemyModel enemyModel = null;
        PlayerData playerData = null;
        if (team == EnemyModel.E_PVP_TEAM.Enemy) {
            List<EnemyModel> endmyList = EnemyBornManager.Instance.GetEnemiesByETeam(EnemyModel.E_PVP_TEAM.Player);
            playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
            int total = endmyList.Count;
            System.Random r = new System.Random(); //创建随机数对象
             
	        // Same draw as in GetPvpEnemyTarget: a result equal to total falls through to the
	        // player's current cover.
	        int intResult =r.Next(0,total+1);
            if (intResult < total)
            {
                enemyModel = endmyList[intResult];
            }
        }
        else if (team == EnemyModel.E_PVP_TEAM.Player) {
            enemyModel = EnemyBornManager.Instance.GetRamdonEnemyByETeam(EnemyModel.E_PVP_TEAM.Enemy);
        }

        if (enemyModel != null) {
            // Looks up the cover point recorded for the chosen unit's team and ID.
            CoversManager.CoverPointEntry poi = CoversManager.Instance.GetCoverPointEntry(enemyModel.PvpRoleData.m_team, enemyModel.ID);
            target = poi.targetTransform;
        }
        else if (playerData != null) {
            target = CoversManager.Instance.getCurItem().targetTransform;
        }
        // A Player-team caller with no enemy found, or a team value other than None, Enemy or
        // Player, gets null.
        return target;
    }

    /// <summary>
    /// 获取敌人目标根节点
    /// </summary>
    /// <returns></returns>
    public Transform GetEnemyTargetRoot() {
        // After game over, enemies get null instead of the player root.
        if (!PlayerDataManager.GetInstance().m_IsGameOver)
        {
            PlayerData playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
            return playerData.PlayerRoot.transform;
        }
        return null;
    }

    /// <summary>
    /// 显示游戏失败面板
    /// </summary>
    private void ShowFailBoard() {
        // Only pauses the game and records the loss in the fail counters, today's fail count and
        // the daily fight-level tally; no board is built here.
        PauseGameManager.Instance().PauseGame();
        SaveManager.saveFailNum();
        SaveManager.Instance.SaveTodayFaileNum(1);
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_fightLevel, 1);
    }

    /// <summary>
    /// 禁用或者启用 战斗界面
    /// </summary>
    /// <param name="disable"></param>
    private void DisableBattleUI(bool disable) {
        // The sniper glass and joystick are set opposite to the flag. The scene UI must contain
        // Canvas/joyStickControl; otherwise Find returns null and SetActive throws.
        vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, !disable);
        Transform joyStick = EnemyBornManager.Instance.m_sceneUI.transform.Find("Canvas/joyStickControl");
        joyStick.gameObject.SetActive(!disable);
    }
    /// <summary>
    /// 无复活游戏失败
    /// </summary>
    private void EventGameFall() {
        // The game-over flag is set before enemies stop, so target queries already return null.
        // POPFAILBOARD is sent last, and this same component answers it in ShowFailBoard.
        PlayerDataManager.GetInstance().m_IsGameOver = true;
        EnemyBornManager.Instance.StopAllEnemys();  //停止所有敌兵
        DisableBattleUI(true);  //禁用战斗界面
        vp_GlobalEvent.Send(EventName.SETPLAYERHP);
        BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
        vp_GlobalEvent.Send(EventName.POPFAILBOARD);    //打开失败面板
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public void GameEnd() {
        // Adventure levels call the two DataReportManager reports before teardown; other mode
        // types skip them.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure) {
            DataReportManager.instance.Levelcrop();
            DataReportManager.instance.Gunchange();
        }
        // Marks all enemies as killed for statistics, then stops enemies, hides the battle UI and
        // mask, makes the player stop firing, updates HP and finally broadcasts GAME_END to other
        // listeners.
        GameStatistics.SetKillAllEnemy();      
        EnemyBornManager.Instance.StopAllEnemys();  //停止所有敌兵
        DisableBattleUI(true);  //禁用战斗界面
        BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
        vp_GlobalEvent.Send(EventName.GIVEUPFIRE);
        vp_GlobalEvent.Send(EventName.SETPLAYERHP);
        vp_GlobalEvent.Send(EventName.GAME_END);
    }

    /// <summary>
    /// 显示无尽模式结算界面
    /// </summary>
    private void ShowEndLessBoard() {
        // Ends the battle first, then shows the second success image under Canvas/resultSucess.
        GameEnd(); //结束游戏

        Transform resultSucessCanvas = EnemyBornManager.Instance.m_sceneUI.transform.Find("Canvas/resultSucess");  //获取展示面板的节点
        GameObject sucImaga2 = resultSucessCanvas.Find("resultSucessImage2").gameObject;    //获取成功面板
        sucImaga2.SetActive(true);
    }

    /// <summary>
    /// 显示战役胜利界面
    /// </summary>
    private void ShowSucessBoard() {
        // Adventure wins record success and daily progress before GameEnd. The success image
        // appears 0.1 seconds later through ShowAdventureSucess.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure) {
            SaveManager.saveSuccessNum();//保存成功数据
            SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_fightLevel, 1);
            GameEnd(); //结束游戏

            UDActMgr.Instance.StatisticsData(EN_CDTYPE.Act_Chapter, 1);
            TimerUtil.In(0.1f, ShowAdventureSucess);
            
        }
        else if(GlobalLevelData.Instance.IsGolden()){
            // Golden and asynchronous PvP wins are delegated, and both paths end in GameEnd.
            ShowGoldenSucessBoard();
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn) {
            ShowPvpSucessBoard();
        }
    }

    private void ShowAdventureSucess() {
        Transform resultSucessCanvas = EnemyBornManager.Instance.m_sceneUI.transform.Find("Canvas/resultSucess");  //获取展示面板的节点
        GameObject sucImaga = resultSucessCanvas.Find("resultSucessImage").gameObject;   //获取成功面板
        sucImaga.SetActive(true);
    }
    /// <summary>
    /// 显示金币关卡胜利界面
    /// </summary>
    private void ShowGoldenSucessBoard(){
        GameEnd();
        Transform resultSucessCanvas = EnemyBornManager.Instance.m_sceneUI.transform.Find("Canvas/resultSucess");
        
        // Loads the golden success prefab under the result canvas and attaches SucessBoardManager3
        // to it.
        RectTransform s_rect = BattleUIManager.Instance.InitUI(resultSucessCanvas, "battleui/GoldenSuccess");
        s_rect.gameObject.name = "GoldenSuccess";
        s_rect.gameObject.AddComponent<SucessBoardManager3>();
    }
    
    /// <summary>
    /// 显示玩家对战胜利界面
    /// </summary>
    private void ShowPvpSucessBoard() {
        GameEnd();
    }

    /// <summary>
    /// One board prefab serves both outcomes; VictoryOrDefeat and the reason code go to
    /// pvp_victory.Init.
    /// </summary>
    private void PvpSettlementInterface(CodeStage.AntiCheat.ObscuredTypes.ObscuredBool VictoryOrDefeat, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _why) {
        GameEnd();
        Transform resultCanvas = EnemyBornManager.Instance.m_sceneUI.transform.Find("Canvas/resultSucess");
        RectTransform s_rect = BattleUIManager.Instance.InitUI(resultCanvas, "PVP/pvp_victoryUi");
        s_rect.gameObject.name = "pvp_victoryUi";
        s_rect.GetComponent<pvp_victory>().Init(VictoryOrDefeat, _why);
    }
    private void EndPvpBoard() {
        // Clears battle statistics, points the loading scene at MenuScene through NextScene, and
        // flags a battle exit before loading.
        GameStatistics.ResetData();
        GlobalLevelData.Instance.NextScene = "MenuScene";
        GlobalData.m_isExitFormBattle = true;
        Application.LoadLevel("loading");
        // Resumes after the load call, undoing a pause such as the one ShowFailBoard applies.
        PauseGameManager.Instance().ResumeGame();
        AudioMusicManager.ClearPool();
        //偷偷干了这件事，因为玩家在开始界面 掉线了 继续的时候会将参战ID和本地的ID相对会报错。所以在这里清掉，只是为了能让玩家的数据全部的保存一些
        PlayerDataManager.GetInstance().BattleOver();
    }


   
    /// <summary>
    /// 获得模式描述
    /// </summary>
    public string ModeDescribe(int _levelNum) {
        // Reads the mode through AdventureUIManager rather than m_gameMode, so any level number
        // can be described, not only the current one.
        E_MODE mode = (E_MODE)AdventureUIManager.GetLevelModeById(_levelNum);

        string modeDesribe = string.Empty;
        switch (mode) {
            case E_MODE.NORMAL: 
                modeDesribe = "消灭所有敌兵";
                break;
            case E_MODE.BUST:
                modeDesribe = "阻击爆破  消灭敌兵";
                break;
            case E_MODE.SAVE_PEOPLE:
                modeDesribe = "保护人质  消灭敌兵";
                break;
            case E_MODE.BOSS:
                modeDesribe = "消灭强敌"; 
                break;
            case E_MODE.PARKOUR:
                modeDesribe = "躲避警示牌  消灭敌兵";
                break;
            case E_MODE.SURVIVE:
                modeDesribe = "坚持到时间结束";
                break;
            case E_MODE.SNIPER:
                modeDesribe = "单点击杀  消灭敌兵";
                break;
            case E_MODE.VEHICLE:
                modeDesribe = "使用载具 消灭敌兵";
                break;
            case E_MODE.PVP:
                modeDesribe = "消灭强敌";
                break;
        }

        // DARK_KILL, GUARD, NONE and unknown values have no case and return an empty string.
        return modeDesribe;
    }

    /// <summary>
    /// 是否是炮库模式
    /// </summary>
    /// <returns></returns>
    public bool IsPaoKuMode() {
        // These mode checks also require the adventure mode type, so the same level_mode value in
        // golden or PvP battles yields false.
        return GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure && GameMode == (int)E_MODE.PARKOUR;
    }


    /// <summary>
    /// 是否是狙击模式
    /// </summary>
    /// <returns></returns>
    public bool IsSniperMode() {
        return GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure && GameMode == (int)E_MODE.SNIPER;
    }

    /// <summary>
    /// 是否是载具模式
    /// </summary>
    public bool IsVehicleMode() {
        return GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure && GameMode == (int)E_MODE.VEHICLE;
    }

    /// <summary>
    /// 是否是广告商对战模式
    /// </summary>
    /// <returns></returns>
    public bool IsAdPvpMode() {
        return GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure && GameMode == (int)E_MODE.PVP;
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The endless, golden (bounty) and PVP battles and their end rules, played from the
// program's start on the stand-in. Each mode is started as its menu screen does (RankCanvas,
// GoldenCanvas, PVP_UI), `loading` or `loading_PVP` loads its scene (Resources/layout/modes.txt),
// and the player fires with the fire button; results are read from the boards and the save. The
// game server stand-in runs: the PVP screen pings it, and a failed ping's popup would pause a battle.
public class ModeTests : IClassFixture<GameServerFixture>
{
    private const string Joy = "sceneUI/Canvas/joyStickControl";

    private static void ToMenu()
    {
        FreshGame.Start();
        // A new run of the program starts with no battle statistics.
        GameStatistics.ResetData();
        UnityEngine.Random.seed = 7;
        FreshGame.OpenMenu();
    }

    private static void Run(params string[] commands)
    {
        foreach (string c in commands)
        {
            UnityEngine.Main.Execute(c);
        }
    }

    internal static void RunUntil(Func<bool> done, int maxFrames)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
        {
            UnityEngine.Main.RunFrames(1);
        }
        Assert.True(done(), "scene " + SceneManager.GetActiveScene().name + ", exceptions " + UnityEngine.Main.ExceptionCount);
    }

    // Presses the fire button until done (or the shots run out); with aim, first turns the view
    // (a drag on the joystick area) to the body of the enemy (not a partner) that stands placed.
    internal static void FireUntil(Func<bool> done, int maxShots, bool aim = false)
    {
        for (int i = 0; i < maxShots && !done(); i++)
        {
            if (aim)
            {
                AimAtPlacedEnemy();
            }
            Run("click " + Joy + "/fireButton", "frames 6");
        }
        Assert.True(done(), "scene " + SceneManager.GetActiveScene().name + ", exceptions " + UnityEngine.Main.ExceptionCount
            + ", kills " + GameStatistics.GetKillEnemyCount() + ", wave " + GlobalLevelData.Instance.GetScrollLevelCount()
            + ", view " + Camera.main.transform.position + Camera.main.transform.forward);
    }

    // The view turns about 0.1 degree a pixel of drag (right and up positive); a few drags
    // bring the crosshair onto the body.
    private static void AimAtPlacedEnemy()
    {
        EnemyModel target = null;
        foreach (EnemyModel e in UnityEngine.Object.FindObjectsOfType<EnemyModel>())
        {
            if (e.Loaded && !e.dead && e.gameObject.activeInHierarchy && e.enemy_type != (int)EnemyModel.E_ENEMY_TYPE.PEOPLE && e.GetComponent<PartnerTag>() == null)
            {
                target = e;
            }
        }
        if (target == null)
        {
            return;
        }
        for (int k = 0; k < 3; k++)
        {
            Transform cam = Camera.main.transform;
            Vector3 to = target.transform.position + Vector3.up * 1.1f - cam.position;
            double yaw = Math.IEEERemainder(Degrees(Math.Atan2(to.x, to.z) - Math.Atan2(cam.forward.x, cam.forward.z)), 360);
            double pitch = Degrees(Math.Atan2(to.y, Math.Sqrt(to.x * to.x + to.z * to.z)) - Math.Asin(Math.Clamp(cam.forward.y, -1f, 1f)));
            if (Math.Abs(yaw) < 0.5 && Math.Abs(pitch) < 0.5)
            {
                return;
            }
            Run("drag " + Joy + " " + (int)Math.Round(yaw * 10) + " " + (int)Math.Round(pitch * 10));
        }
    }

    private static double Degrees(double radians)
    {
        return radians * 180 / Math.PI;
    }

    internal static T Board<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    private static string TextOf(Component board, string path)
    {
        return board.transform.Find(path).GetComponent<UnityEngine.UI.Text>().text;
    }

    // The HUD is looked up from the battle's scene UI (the joystick is hidden while dead in PVP).
    private static string HudText(string path)
    {
        return TextOf(EnemyBornManager.Instance.m_sceneUI.transform, "Canvas/joyStickControl/" + path);
    }

    private static bool Placed(string id)
    {
        List<EnemyModel> list = EnemyBornManager.Instance.GetModels(new List<string> { id });
        return list.Count > 0 && list[0].Loaded && !list[0].dead;
    }

    private static int Gold
    {
        get { return PlayerDataManager.GetInstance().GoldMoney; }
    }

    // ---- endless ----

    // The endless score of the kills' points, with the VIP score bonus (GetEndLessScore).
    private static int Score(int points)
    {
        return (int)(points * (1f + VipManage.GetInstance().GetScoreAdd()));
    }

    private static void StartEndless()
    {
        // The main menu's endless button, then the endless screen's battle button (RankCanvas.GotoBattle).
        Run("click MainCanvas/MainMenu/SelectMode/Mode/InfiniteButton", "wait 1", "click MainCanvas/RankCanvas/root/notice/battleButton");
        RunUntil(() => SceneManager.GetActiveScene().name == "mini_endless" && EnemyBornManager.Instance != null && Placed("enemy1"), 900);
    }

    [Fact]
    public void EndlessWavesRollOnToTheStageBoardWithRewardsThenTheNextStage()
    {
        ToMenu();
        int gold = Gold;
        StartEndless();
        Assert.Equal("1", HudText("waveDes(Clone)/waveT"));

        // One soldier a wave (endless_level_all) in the line of fire; each fifth wave ends the stage.
        FireUntil(() => Board<EndlessSuccess>() != null, 600, true);
        Run("frames 2");
        EndlessSuccess board = Board<EndlessSuccess>();
        // Kill points (enemy_points 10, 10, 10, 10, then the grenadier's 15) plus 20 per combo,
        // with the VIP score bonus if any.
        int score = Score(355);
        Assert.Equal(score.ToString(), TextOf(board, "endCounts/allCount"));
        Assert.Equal("5", TextOf(board, "CurrentScene"));
        // The waves' coins (endless_level reward_coin of waves 1-5).
        Assert.Equal("750", TextOf(board, "passImg/goldImg/coin_value"));
        Assert.Equal(4, SaveManager.Instance.GetMaxScrollLevel("maxInfinite"));
        Assert.Equal(score, SaveManager.Instance.GetMaxScrollLevelScore("maxInfinite"));
        // The stage reward (endless_level_reward 1: reward set 1, 500 gold) at once, the coins 1.5 s on.
        Assert.Equal(gold + 500, Gold);
        Run("wait 2");
        Assert.Equal(gold + 500 + 750, Gold);

        // Then the next stage: waves 6-10, the best score shown on the HUD.
        RunUntil(() => SceneManager.GetActiveScene().name == "mini_endless" && EnemyBornManager.Instance != null && Placed("enemy1"), 900);
        Assert.Equal(2, (int)SaveManager.Instance.GetEndlessNum());
        Assert.Equal("6", HudText("waveDes(Clone)/waveT"));
        Assert.Equal(score.ToString(), HudText("highestScore(Clone)/scoreText"));
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void EndlessDeathAfterDeclinedReviveShowsTheEndBoardAndSavesWaveScoreAndCoins()
    {
        ToMenu();
        int gold = Gold;
        StartEndless();
        // Two waves down; in the third the player holds fire until the soldier's fire kills him
        // (crouched at his new place, only the shots at his head reach him).
        FireUntil(() => GameStatistics.GetKillEnemyCount() == 2, 300, true);
        RunUntil(() => Board<ReBornManager>() != null, 15000);
        Run("click ReBornPresent(Clone)/ReBorn/PanelBg/ImageBg/CloseButton", "frames 5");
        Assert.Null(Board<ReBornManager>());

        SucessBoardManager2 board = Board<SucessBoardManager2>();
        Assert.Equal("resultSucessImage2", board.name);
        Assert.Equal("本次到达 : 第3波", TextOf(board, "endCounts/shockWaveCount"));
        Assert.Equal("最高通过波次 : 第2波", TextOf(board, "endCounts/shockWaveMax"));
        Assert.Equal(Score(80).ToString(), TextOf(board, "endCounts/allCount"));
        Assert.Equal("150", TextOf(board, "passImg/goldImg/coin_value"));
        // A new best: the "new" title instead of the plain one.
        Assert.True(board.transform.Find("Amin/resultText/newtext").GetComponent<UnityEngine.UI.Image>().enabled);
        Run("wait 2");
        Assert.Equal(gold + 150, Gold);
        Assert.True(board.transform.Find("ok").GetComponent<UnityEngine.UI.Button>().interactable);
        // Its ok goes back to the menu (END_PVP_BOARD).
        Run("click sceneUI/Canvas/resultSucess/resultSucessImage2/ok");
        RunUntil(() => SceneManager.GetActiveScene().name == "MenuScene", 900);

        // The rank commit keeps the run's score and the wave reached for a later run of the program.
        FreshGame.Restart();
        Assert.Equal(2, SaveManager.Instance.GetMaxScrollLevel("maxInfinite"));
        Assert.Equal(Score(80), SaveManager.Instance.GetMaxScrollLevelScore("maxInfinite"));
        Assert.Equal(3, PlayerPrefs.GetInt("maxInfinite_wave"));
        Assert.Equal(gold + 150, Gold);
    }

    // ---- golden / bounty ----

    private static void StartGolden(string board, string difficulty)
    {
        // The main menu's golden button, then on the golden screen (GoldenCanvas) the mode's board,
        // its difficulty and the go button: one attempt spent, then the bounty battle E_Golden5.
        const string Root = "GoldenCanvas/scrall/Root/";
        Run("click MainCanvas/MainMenu/SelectMode/Mode/ZombieButton", "wait 1", "click " + Root + board,
            "click " + Root + board + "/difficulty/" + difficulty, "click GoldenCanvas/GoGoldenButton");
        RunUntil(() => SceneManager.GetActiveScene().name == "mini_golden5" && EnemyBornManager.Instance != null, 900);
        Run("wait 2", "click " + Joy + "/fireButton", "frames 20");
    }

    [Fact]
    public void BalloonRoundPaysTheGoldShotDownWhenTheTimeRunsOut()
    {
        ToMenu();
        int gold = Gold;
        int diamonds = PlayerDataManager.GetInstance().Diamonds;
        StartGolden("GoldButton", "easyButton");
        Assert.StartsWith("1 : ", TextOf(GameObject.Find("TimeCanvas").transform, "timeBg/timeText"));

        // Balloons rise through the line of fire (ballon table, difficulty 1: 7-13 gold, big ones 27-33).
        FireUntil(() => DropItemDataManger.Instance.GetDropRealItemNumByType(99999) > 0, 200);
        Run("wait 1");
        Assert.Equal(DropItemDataManger.Instance.GetDropRealItemNumByType(99999).ToString(), HudText("GoldenTopPanel(Clone)/GoldGroup/GoldNumText"));
        Assert.Null(Board<SucessBoardManager3>());

        // golden_mode 105: 90 seconds.
        FireUntil(() => Board<SucessBoardManager3>() != null, 600);
        Run("frames 2");
        int shot = DropItemDataManger.Instance.GetDropRealItemNumByType(99999);
        Assert.InRange(shot, 100, 5000);
        Assert.Equal("0 : 00", TextOf(GameObject.Find("TimeCanvas").transform, "timeBg/timeText"));
        Assert.Equal(shot.ToString(), TextOf(Board<SucessBoardManager3>(), "GoldenSuccessImage/scroll/horizontal/GoldGroup/count"));
        Assert.Equal(gold + shot, Gold);
        Assert.Equal(diamonds + shot / 100, PlayerDataManager.GetInstance().Diamonds);
        // The round spent this bounty mode's try (SaveManager.GoldenTimes).
        Assert.Equal(0, (int)SaveManager.Instance.LoadGoldenTimes(EN_MODETYPE.E_Golden5));
        Run("wait 2", "click sceneUI/Canvas/resultSucess/GoldenSuccess/GoldenSuccessImage/exit");
        RunUntil(() => SceneManager.GetActiveScene().name == "MenuScene", 900);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void ParachutesFallThroughTheLineOfFireAndPayGold()
    {
        ToMenu();
        // The parachute mode opens with level 6 passed, its second difficulty at player level 5.
        for (int level = 1; level <= 6; level++)
        {
            SaveManager.Instance.SetModeLevel(EN_MODETYPE.E_Adventure, level, 2);
        }
        PlayerDataManager.GetInstance().P_playerData.m_level = 5;
        StartGolden("CrackButton", "simpleButton");
        Assert.NotNull(GameObject.Find("SpawnController").GetComponent<ParachuteController>());
        Assert.Null(GameObject.Find("SpawnController").GetComponent<BalloonController>());

        FireUntil(() => DropItemDataManger.Instance.GetDropRealItemNumByType(99999) > 0, 300);
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<GoldenParachute>());
        // Difficulty 2: 17-23 gold a parachute, 47-53 a big one.
        Assert.InRange((int)DropItemDataManger.Instance.GetDropRealItemNumByType(99999), 17, 53);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    // ---- PVP ----

    private static void StartRobotBattle()
    {
        // The main menu's PVP entrance, then the PVP screen's robot battle button (PVP_UI.GotoConfirm).
        Run("click MainCanvas/MainMenu/SelectMode/Mode/pvpEntranceButton", "wait 1",
            "click MainCanvas/PVPCanvas/root/RankPanel/StartButton", "frames 2");
    }

    private static void ToRobotBattleScene()
    {
        RunUntil(() => SceneManager.GetActiveScene().name.StartsWith("mini_PVP") && EnemyBornManager.Instance != null && Placed("enemy3"), 900);
        Run("wait 2");
    }

    [Fact]
    public void RobotBattleToTenKillsShowsTheVictoryBoardAndMarksTheFirstRobotWin()
    {
        ToMenu();
        StartRobotBattle();
        // The loading screen lists both teams (pvp_level_all): partners in blue, robots in red.
        Assert.Equal("loading_PVP", SceneManager.GetActiveScene().name);
        Assert.Equal("Falcon", GameObject.Find("Loading_PVP/Panel/BlueImage/BluePanel2/Name").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("Viper", GameObject.Find("Loading_PVP/Panel/RedImage/RedPanel1/Name").GetComponent<UnityEngine.UI.Text>().text);
        ToRobotBattleScene();
        Assert.Equal("10", HudText("PvpCountPanel(Clone)/victoryNum"));

        // The robot in the line of fire comes back after each death (PvpRevive): each counts.
        FireUntil(() => PVPGameStatistics.GetTeamKillNum(EnemyModel.E_PVP_TEAM.Player) >= 2, 300);
        Assert.Equal("2", HudText("PvpCountPanel(Clone)/PlayerCount"));
        FireUntil(() => Board<pvp_victory>() != null, 1500);
        Run("wait 3");

        pvp_victory board = Board<pvp_victory>();
        Assert.Single(UnityEngine.Object.FindObjectsOfType<pvp_victory>());
        Assert.True(board.transform.Find("victoryBoard/successful").gameObject.activeSelf);
        Assert.Equal("10", TextOf(board, "victoryBoard/TeammatesAll/allnumber"));
        Assert.Equal(PVPGameStatistics.GetTeamKillNum(EnemyModel.E_PVP_TEAM.Enemy).ToString(), TextOf(board, "victoryBoard/EnemyAll/allnumber"));
        // The player made most kills (the partners shoot the robots' heads too): the player's row has
        // the MVP badge; the robot in front died most of the 10 times.
        Assert.InRange(int.Parse(TextOf(board, "victoryBoard/Teammates/TeammatesItem0/Kill")), 6, 10);
        Assert.True(board.transform.Find("victoryBoard/Teammates/TeammatesItem0/mvp").gameObject.activeSelf);
        Assert.Equal("Viper", TextOf(board, "victoryBoard/Enemy/EnemyItem0/name"));
        Assert.InRange(int.Parse(TextOf(board, "victoryBoard/Enemy/EnemyItem0/Death")), 6, 10);
        // A robot battle earns no reward and no score; it marks the first robot battle as passed.
        Assert.False(board.transform.Find("victoryBoard/AwardPanel").gameObject.activeSelf);
        Assert.True((bool)SaveManager.Instance.IsPassFirstPvpRobotMode());
        Run("click sceneUI/Canvas/resultSucess/pvp_victoryUi/victoryBoard/determineButton");
        RunUntil(() => SceneManager.GetActiveScene().name == "MenuScene", 900);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void AfterTheFirstRobotWinRobotsMatchThePlayerAndAFallenPlayerComesBack()
    {
        ToMenu();
        // A player who has won a robot battle before.
        SaveManager.Instance.SetPassFirstPvpRobotMode();
        StartRobotBattle();
        ToRobotBattleScene();
        float hp = (float)GlobalData.m_pvpPlayerHp;
        Assert.Equal(PlayerDataManager.GetInstance().m_playerData.hero_total_HP, hp);
        // The robots then have the player's HP (PvpRobotCoe 1) and hit for a twentieth of it.
        EnemyModel robot = EnemyBornManager.Instance.GetModels(new List<string> { "enemy3" })[0];
        Assert.Equal(hp, robot.enemy_HP);

        // The player falls: a kill for the enemy team, the joystick hidden for the 3 s countdown,
        // then back with full HP.
        RunUntil(() => PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.PlayerTeam][0].m_dead == 1, 9000);
        Assert.Equal("0/0", HudText("hpBar/hpProgressText"));
        Assert.True(PVPGameStatistics.GetTeamKillNum(EnemyModel.E_PVP_TEAM.Enemy) >= 1);
        Assert.False(EnemyBornManager.Instance.m_sceneUI.transform.Find("Canvas/joyStickControl").gameObject.activeSelf);
        float down = Time.time;
        RunUntil(() => EnemyBornManager.Instance.m_sceneUI.transform.Find("Canvas/joyStickControl").gameObject.activeSelf, 300);
        Assert.True(Time.time - down >= 3f);
        Assert.Equal(hp + "/" + hp, HudText("hpBar/hpProgressText"));
        Assert.Equal(GameDefine.RoleActionType.E_Crouch, vp_GlobalEventReturn<GameDefine.RoleActionType>.Send(EventName.ROLESTATE));
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void AgainOnTheBoardStartsAFreshRobotBattle()
    {
        ToMenu();
        StartRobotBattle();
        ToRobotBattleScene();
        FireUntil(() => Board<pvp_victory>() != null, 1500);
        Run("wait 3");

        Run("click sceneUI/Canvas/resultSucess/pvp_victoryUi/victoryBoard/againButton", "frames 2");
        Assert.Equal("loading_PVP", SceneManager.GetActiveScene().name);
        // The kills and the fighters' records start again.
        Assert.Equal(0, PVPGameStatistics.GetTeamKillNum(EnemyModel.E_PVP_TEAM.Player));
        Assert.Equal(0, (int)PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.PlayerTeam][0].m_kill);
        ToRobotBattleScene();
        Assert.Equal("0", HudText("PvpCountPanel(Clone)/PlayerCount"));
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }
}

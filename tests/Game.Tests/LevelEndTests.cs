using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static BattleTests;

// Enemies and the level end, played from the start through the game's own code.
public class LevelEndTests
{
    private const string Result = "sceneUI/Canvas/resultSucess/";

    [Fact]
    public void NextPlaysTheNextLevelCleanWithFreshCounts()
    {
        // Level 2 won by the rocket on the boss: its grenadier (2_1_enemy2) is left alive.
        StartLevel(2, () => FreshGame.Give(GameDefine.EN_ObjectType.ObjectItem, 402, 1));
        Run("click " + Joy + "/itemManager/item_1", "frames 20", "click " + Joy + "/fireButton", "wait 3");
        RunUntil(() => Object.FindObjectOfType<SucessBoardManager>() != null, 600);
        EnemyModel grenadier = Enemy("enemy2");
        Assert.False(grenadier.dead);
        Assert.Equal(1, GameStatistics.GetKillEnemyCount());

        // "next" fills the next level's board; its battle button and the board start level 3.
        Run("click " + Result + "resultSucessImage/next");
        Assert.Equal("Easy 1-3", GameObject.Find(Result + "nextLevelBoard/Title/info_text").GetComponent<UnityEngine.UI.Text>().text);
        Run("click " + Result + "nextLevelBoard/battleStart");
        // Level 3 is not finished yet, unlike the level just won.
        Assert.False(GlobalLevelData.Instance.m_isfinishLevel);
        Assert.Equal(0, GameStatistics.GetKillEnemyCount());
        RunUntil(() => SceneManager.GetActiveScene().name == "loading", 300);
        RunUntil(() => SceneManager.GetActiveScene().name.StartsWith("mini_") && EnemyBornManager.Instance != null
            && Enemy("enemy1") != null && Enemy("enemy1").Loaded, 900);
        Assert.Equal(3, (int)GlobalLevelData.Instance.levelNum);
        // Only level 3's enemies stand: the grenadier of level 2 went back to its pool.
        Assert.DoesNotContain(Object.FindObjectsOfType<EnemyModel>(), e => e.name.StartsWith("2_"));
        Assert.Equal(0, GameStatistics.GetKillEnemyCount());
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void LevelsOneToElevenAreWonOneAfterAnotherInOneRun()
    {
        // Each success board's next button and the next level's battle button start the next level
        // in the same run: the enemies of a battle wait in the model cache, switched off, and come
        // again in the next, none destroyed and none handed out twice (the end check counts them).
        StartLevel1();
        for (int n = 1; n <= 11; n++)
        {
            Assert.Equal(n, (int)GlobalLevelData.Instance.levelNum);
            ModeTests.FireUntil(() => Object.FindObjectOfType<SucessBoardManager>() != null, 300, true);
            if (n < 11)
            {
                Run("frames 5", "click " + Result + "resultSucessImage/next", "click " + Result + "nextLevelBoard/battleStart");
                RunUntil(() => SceneManager.GetActiveScene().name == "loading", 300);
                RunUntil(() => SceneManager.GetActiveScene().name.StartsWith("mini_") && EnemyBornManager.Instance != null
                    && Enemy("enemy1") != null && Enemy("enemy1").Loaded, 900);
                Assert.DoesNotContain(Object.FindObjectsOfType<EnemyModel>(), e => e.name.StartsWith(n + "_"));
                Run("click " + Joy + "/fireButton", "frames 20");
            }
        }
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void LeavingALostBattleStopsItsEnemies()
    {
        StartLevel1();
        RunUntil(() => Object.FindObjectOfType<ReBornManager>() != null, 9000);
        Run("click ReBornPresent(Clone)/ReBorn/PanelBg/ImageBg/CloseButton", "frames 5",
            "click resultFail(Clone)/resultFailImage/exit");
        RunUntil(() => SceneManager.GetActiveScene().name == "MenuScene", 900);
        Run("wait 5");
        Assert.DoesNotContain(Object.FindObjectsOfType<EnemyModel>(), e => e.gameObject.activeInHierarchy);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void TheLevelTimeRunsOutIntoTheFailBoardOrTheSurviveWin()
    {
        // Level 10 gives the player 60 s (level column time): the enemies still stand at 0:00.
        StartLevel(10);
        Run("wait 55");
        Assert.Null(Object.FindObjectOfType<FailBoardManager>());
        Run("wait 6");
        Assert.Equal("0 : 00", GameObject.Find("TimeCanvas/timeBg/timeText").GetComponent<UnityEngine.UI.Text>().text);
        Assert.NotNull(Object.FindObjectOfType<FailBoardManager>());
        Assert.Equal(1, SaveManager.Instance.loadLevelStatus()[9]);

        // Level 9 is a survive level (level_mode 8): lasting its 60 s wins it.
        StartLevel(9);
        Run("wait 61");
        RunUntil(() => Object.FindObjectOfType<SucessBoardManager>() != null, 600);
        Assert.Equal(2, SaveManager.Instance.loadLevelStatus()[8]);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void BossShootsThenUsesItsSkills()
    {
        // The boss of level 2 (type 15, AI/enemy_15): its entrance, then 3 s of fire and a skill of
        // boss_skill in turn.
        StartLevel(2);
        EnemyModel boss = Enemy("enemy1");
        // Its entrance shot (CameraConfig 1): the shot camera at Cam_0 for 2 s.
        Camera shot = GameObject.Find("ConfigCamera(Clone)/Camera").GetComponent<Camera>();
        Assert.True(shot.enabled);
        Assert.Equal(new Vector3(0, 3, 12), shot.transform.position);
        // Both skills come (rocket launcher or shrapnel gun out for the row's param, 1 s), and each
        // shot hits the player's cover.
        bool rocket = false, shrapnel = false;
        for (int i = 0; i < 4 && !(rocket && shrapnel); i++)
        {
            RunUntil(() => boss.RpgGun.gameObject.activeSelf || (boss.ShrapnelGun != null && boss.ShrapnelGun.gameObject.activeSelf), 150);
            GameObject gun = boss.RpgGun.gameObject.activeSelf ? boss.RpgGun.gameObject : boss.ShrapnelGun.gameObject;
            rocket |= gun == boss.RpgGun.gameObject;
            shrapnel |= gun != boss.RpgGun.gameObject;
            float drawn = Time.time;
            int hp = Hp();
            RunUntil(() => !gun.activeSelf, 60);
            Assert.InRange(Time.time - drawn, 0.9f, 1.1f);
            RunUntil(() => Hp() <= hp - 50, 75);
        }
        Assert.True(rocket && shrapnel);
        Assert.False(shot.enabled);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void BossHoldsItsFireUntilItsEntranceShotEnds()
    {
        // While the entrance shot of level 2's boss runs, the boss holds its fire: its aiming laser,
        // which comes on as its fire begins, stays off until the shot ends.
        StartLevel(2);
        EnemyModel boss = Enemy("enemy1");
        // Its entrance effect (effectConfig 1, relyon 1) hangs under the boss.
        Assert.Same(boss.transform, Object.FindObjectsOfType<Transform>().First(t => t.name == "hit(Clone)").parent);
        GameObject laser = boss.GetComponentInChildren<LaserOwer>(true).gameObject;
        Camera shot = GameObject.Find("ConfigCamera(Clone)/Camera").GetComponent<Camera>();
        RunUntil(() => !shot.enabled || laser.activeSelf, 120);
        Assert.False(shot.enabled);
        Run("frames 2");
        Assert.True(laser.activeSelf);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void VehicleEnemiesFightAndTheLevelPlaysToItsEnd()
    {
        // Level 11: a tank and a helicopter, then a fort, a UAV and a fortress (AI/enemy_<type>).
        StartLevel(11);
        Assert.Equal(25, Enemy("enemy1").enemy_type);
        Assert.Equal(26, Enemy("enemy2").enemy_type);
        Run("wait 2");
        Assert.True(Hp() < 1000);
        ModeTests.FireUntil(() => Enemy("enemy5") != null && Enemy("enemy5").Loaded, 300, true);
        Assert.Equal(new[] { 27, 16, 28 }, new[] { "enemy3", "enemy4", "enemy5" }.Select(id => Enemy(id).enemy_type));
        ModeTests.FireUntil(() => Object.FindObjectOfType<SucessBoardManager>() != null, 300, true);
        Assert.Equal(5, GameStatistics.GetKillEnemyCount());
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }
}

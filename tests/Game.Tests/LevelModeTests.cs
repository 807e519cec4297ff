using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static BattleTests;

// The level modes of levels 12-16 (level.txt level_mode), each played from the start
// through the level as the program loads it: the bust level's bomb (its animation events), the
// dark-kill level's escaping target (its tree and animation event), the sniper level's weapon; the
// map's mode icons.
public class LevelModeTests
{
    private const string Result = "sceneUI/Canvas/resultSucess/";

    private static bool Board<T>() where T : Component
    {
        return Object.FindObjectOfType<T>() != null;
    }

    [Fact]
    public void BustLevelsBombLeftAloneFailsTheLevelAndShotInTimeDoesNot()
    {
        // Level 12 (bust): the bomb (enemy 10011) stands 3 to the left; placed, it flashes at 5 s
        // and blows up at 8 s (BombModel.OpenFlash, OpenExplode): the level ends on the fail board.
        StartLevel(12);
        EnemyModel bomb = Enemy("enemy2");
        Assert.Equal((int)EnemyModel.E_ENEMY_TYPE.BUST, bomb.enemy_type);
        Run("wait 5");
        Assert.True(bomb.transform.Find("Flash").gameObject.activeSelf);
        Assert.False(Board<FailBoardManager>());
        RunUntil(() => Board<FailBoardManager>(), 150);
        Assert.Single(Object.FindObjectsOfType<FailBoardManager>());

        // Shot before its blast it stays quiet: the level goes on.
        StartLevel(12);
        Run("drag " + Joy + " -" + DragToSide + " 0");
        RunUntil(() => { Fire(1); return Enemy("enemy2").dead; }, 10);
        Run("wait 9");
        Assert.False(Board<FailBoardManager>());
        Assert.False(Enemy("enemy2").transform.Find("Flash").gameObject.activeSelf);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void DarkKillTargetKilledWinsAndLeftAloneEscapesToTheTipsAndTheFailBoard()
    {
        // Level 13 (dark kill): the target (enemy 10012, type 9) walks away from the middle; its
        // death wins the level though the grenadier stands.
        StartLevel(13);
        EnemyModel target = Enemy("enemy1");
        Assert.Equal((int)EnemyModel.E_ENEMY_TYPE.ESCAPEENMEY, target.enemy_type);
        RunUntil(() => { Fire(1); return target.dead; }, 10);
        RunUntil(() => Board<SucessBoardManager>(), 150);
        Assert.False(Enemy("enemy2").dead);

        // Left alone it reaches its end point 10 ahead (EnemyModel.EscapeSucess): the tips say so,
        // then the fail board.
        StartLevel(13);
        target = Enemy("enemy1");
        RunUntil(() => Object.FindObjectOfType<ShowTips>() != null, 400);
        Assert.True(Vector3.Distance(new Vector3(0, 0, 30), target.transform.position) < 0.01f);
        Assert.Equal("暗杀目标到达终点,游戏失败", Object.FindObjectOfType<ShowTips>().transform.Find("text").GetComponent<Text>().text);
        Assert.False(Board<FailBoardManager>());
        RunUntil(() => Board<FailBoardManager>(), 90);
        Assert.False(Board<SucessBoardManager>());
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void SniperLevelTakesTheSniperAlone()
    {
        // Level 16 (sniper): no sniper owned, so the role takes the default sniper (1201 at level 1,
        // RoleController's sniper rule) as its only weapon: the weapon button is gone.
        StartLevel(16);
        PlayerData data = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        Assert.Equal(1201001, (int)data.HeroData1.hero_cur_weaponID);
        Assert.False(BattleUIManager.Instance.transform.Find("wp_change").gameObject.activeSelf);
        // The sniper is the gun's own (wpnConfig 1201): it shoots the level clear.
        Assert.Equal(2, data.WeaponData.wpn_type);
        ModeTests.FireUntil(() => Board<SucessBoardManager>(), 300, true);
        Assert.True(Board<SucessBoardManager>());
        // The rule's gun was the battle's own: the save keeps the rifle, and level 17 is played with it.
        Run("click " + Result + "resultSucessImage/next", "click " + Result + "nextLevelBoard/battleStart");
        RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "loading", 300);
        RunUntil(() => EnemyBornManager.Instance != null, 900);
        Assert.Equal(17, (int)GlobalLevelData.Instance.levelNum);
        data = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        Assert.Equal(1101, (int)data.HeroData1.hero_cur_weaponID);
        Assert.Equal(1101, (int)SaveManager.Instance.LoadWeapondata()[0].m_weaponID);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void MapShowsTheModeIconsAndTheInfoBoardTheModesDescription()
    {
        // Levels 1-15 passed: the map opens on the page of level 16 (the sniper level).
        const string map = "MainCanvas/AdventureMenu/background/";
        FreshGame.Start();
        for (int i = 1; i <= 15; i++)
        {
            SaveManager.Instance.saveLevelStatus(i, 2);
        }
        SaveManager.Instance.saveLevelStatus(16, 1);
        FreshGame.OpenMenu();
        Run("click MainCanvas/MainMenu/SelectMode/Mode/SceneButton", "wait 1");
        Assert.Equal("16", GameObject.Find(map + "infoBoard/levelText").GetComponent<Text>().text);
        Assert.Contains("level_iconSniper_unlock", Icons());
        Run("click " + map + "infoBoard/battleStart");
        Assert.Equal("Snipe the enemies.", GameObject.Find(map + "LevelInfoBoard/Des").GetComponent<Text>().text);

        // The page before: the bust level (12) and the train level (15).
        Run("click " + map + "directionButton/leftButton", "wait 1");
        Assert.Contains("level_bustIcon_unlock", Icons());
        Assert.Contains("level_trainIcon_unlock", Icons());
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    private static string[] Icons()
    {
        return Object.FindObjectsOfType<AdventureMapLevel>().Select(l => l.transform.Find("Icon/Image").GetComponent<Image>().sprite?.name).ToArray();
    }
}

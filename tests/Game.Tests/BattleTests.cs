using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The first adventure level played from its start on the stand-in, through the game's
// own code: the menu's adventure map starts level 1, `loading` loads its scene, then the player
// aims (drag) and fires (the fire button) with typed commands.
public partial class BattleTests
{
    internal const string Joy = "sceneUI/Canvas/joyStickControl";
    private const string Modes = "MainCanvas/MainMenu/SelectMode/Mode/";
    private const string Map = "MainCanvas/AdventureMenu/background/";

    // Level 1 (Resources/layout/battle.txt, level_all.txt): the player runs to the middle cover,
    // from where the camera looks down +z at the middle spawn point 19.2 away; wave 1 is enemy1
    // (middle) and enemy2 (3 to the left), wave 2 is enemy3 (3 to the right). One pixel of drag
    // turns the view by about 0.1 degree.
    internal const float DragToSide = 76f;
    internal const float DragToHead = 17f;

    internal static void StartLevel1(Action prepare = null, Action inMenu = null)
    {
        FreshGame.Start();
        prepare?.Invoke();
        UnityEngine.Random.seed = 7;
        // The title goes on to the menu (TitleMain.StartGame, `loading` preloads the pools); the
        // adventure map's level info board starts level 1 (its battle button).
        FreshGame.OpenMenu();
        inMenu?.Invoke();
        Run("click " + Modes + "SceneButton", "wait 1", "click " + Map + "infoBoard/battleStart",
            "click " + Map + "LevelInfoBoard/BattleButton");
        RunUntil(() => SceneManager.GetActiveScene().name.StartsWith("mini_") && EnemyBornManager.Instance != null
            && Enemy("enemy1") != null && Enemy("enemy1").Loaded, 900);
        // The first press of the fire button stands the player up from cover.
        Run("click " + Joy + "/fireButton", "frames 20");
    }

    // Level n started from the map by a player who passed the levels before it.
    internal static void StartLevel(int n, Action prepare = null)
    {
        StartLevel1(() =>
        {
            for (int i = 1; i < n; i++)
            {
                SaveManager.Instance.saveLevelStatus(i, 2);
            }
            SaveManager.Instance.saveLevelStatus(n, 1);
            prepare?.Invoke();
        });
        Assert.Equal(n, (int)GlobalLevelData.Instance.levelNum);
    }

    internal static void Run(params string[] commands)
    {
        foreach (string c in commands)
        {
            UnityEngine.Main.Execute(c);
        }
    }

    internal static void Fire(int shots)
    {
        for (int i = 0; i < shots; i++)
        {
            Run("click " + Joy + "/fireButton", "frames 6");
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

    internal static EnemyModel Enemy(string id)
    {
        List<EnemyModel> list = EnemyBornManager.Instance.GetModels(new List<string> { id });
        return list.Count > 0 ? list[0] : null;
    }

    internal static string TextOf(string path)
    {
        return GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text;
    }

    internal static int Hp()
    {
        return int.Parse(TextOf(Joy + "/hpBar/hpProgressText").Split('/')[0]);
    }

    [Fact]
    public void FireButtonShootsUnderTheCrosshairAndDragAims()
    {
        StartLevel1();
        Fire(1);
        Assert.Equal("29/30", TextOf(Joy + "/wp_change/reloadbulletNum"));
        Assert.InRange(Enemy("enemy1").Enemy_CurrentHp, 50f, 60f);
        Assert.Equal(120f, Enemy("enemy2").Enemy_CurrentHp);

        Run("drag " + Joy + " -" + DragToSide + " 0");
        Fire(1);
        Assert.InRange(Enemy("enemy2").Enemy_CurrentHp, 70f, 80f);

        // An empty magazine reloads by itself.
        Fire(28);
        Assert.Equal("0/30", TextOf(Joy + "/wp_change/reloadbulletNum"));
        Run("wait 3");
        Assert.Equal("30/30", TextOf(Joy + "/wp_change/reloadbulletNum"));
        // With one gun, the weapon button shows its notice for 1 s.
        GameObject notice = BattleUIManager.Instance.transform.Find("NoSniper").gameObject;
        Run("click " + Joy + "/wp_change/wp_change_button_1");
        Assert.True(notice.activeSelf);
        Run("wait 1.2");
        Assert.False(notice.activeSelf);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void CrouchButtonTakesCoverAndGrenadeBlastsTheGroup()
    {
        StartLevel1();
        Run("click " + Joy + "/crouchButton", "frames 20");
        Assert.Equal(GameDefine.RoleActionType.E_Crouch, vp_GlobalEventReturn<GameDefine.RoleActionType>.Send(EventName.ROLESTATE));
        // A shot from cover only stands up: no bullet leaves the magazine.
        Run("click " + Joy + "/fireButton", "frames 20");
        Assert.Equal("30/30", TextOf(Joy + "/wp_change/reloadbulletNum"));
        Assert.NotEqual(GameDefine.RoleActionType.E_Crouch, vp_GlobalEventReturn<GameDefine.RoleActionType>.Send(EventName.ROLESTATE));

        // With no grenade, the button opens the buy board, which pauses the battle until it is closed.
        Run("click " + Joy + "/itemManager/item_2", "frames 20");
        Assert.True(FreshGame.Exists("AvatarBombBuyBoard(Clone)"));
        Run("click AvatarBombBuyBoard(Clone)/CurUi/PanelBg/CloseButton");
        Assert.False(FreshGame.Exists("AvatarBombBuyBoard(Clone)"));
        // Nothing was taken up: the fire button shoots, and a reload runs to its end.
        Fire(1);
        Assert.Equal("29/30", TextOf(Joy + "/wp_change/reloadbulletNum"));
        Run("click " + Joy + "/addBulletButton", "wait 3");
        Assert.Equal("30/30", TextOf(Joy + "/wp_change/reloadbulletNum"));

        // Grenade (item 401, range 5, damage 200-300) thrown at the middle enemy: both of wave 1 fall.
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectItem, 401, 3);
        Run("click " + Joy + "/itemManager/item_2", "frames 20", "click " + Joy + "/fireButton", "wait 2");
        Assert.Equal("2", TextOf(Joy + "/itemManager/item_2/NumText"));
        Assert.True(Enemy("enemy1").dead);
        Assert.True(Enemy("enemy2").dead);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void DirectionButtonsMoveThePlayerBetweenCovers()
    {
        StartLevel1();
        Transform role = GameObject.Find("Player/Police").transform;
        Assert.InRange(role.position.x, -0.1f, 0.1f);

        // barrier_1 (x -2), barrier_2 (x 0), barrier_3 (x 2): left from the middle, then straight
        // back (the slide into a cover ends crouching behind it, from where the next move runs).
        Run("click " + Joy + "/leftDirection", "wait 2");
        Assert.InRange(role.position.x, -2.1f, -1.5f);
        Run("click " + Joy + "/rightDirection", "wait 2");
        Assert.InRange(role.position.x, -0.5f, 0.5f);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void MedKitHealsAndTheHealOutlastsTheNextHits()
    {
        StartLevel1();
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectItem, 403, 2);
        Run("wait 30");
        int hurt = Hp();
        Assert.InRange(hurt, 1, 700);

        // Item 403 heals 20-30% of the 1000 HP, times the item power (1 + the hero's 1).
        Run("click " + Joy + "/itemManager/item_3", "frames 1");
        Assert.Equal("1", TextOf(Joy + "/itemManager/item_3/NumText"));
        int healed = Hp();
        Assert.InRange(healed, Math.Min(1000, hurt + 400), Math.Min(1000, hurt + 600));
        // Enemy fire goes on from the healed HP, not from the HP before the heal.
        Run("wait 2");
        Assert.InRange(Hp(), healed - 150, healed);
    }

    [Fact]
    public void EnemyFireKillsThePlayerThenReviveOfferThenFailBoard()
    {
        StartLevel1();
        Run("wait 10");
        Assert.InRange(Hp(), 1, 999);
        // The battle's music plays on the main camera until the fail board stops it (MUSICSTOP).
        AudioSource music = Camera.main.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);

        // (GameObject.Find makes a blank node for a missing path: boards are looked up by script.)
        RunUntil(() => UnityEngine.Object.FindObjectOfType<ReBornManager>() != null, 9000);
        Assert.Equal(GameDefine.RoleActionType.E_Dead, vp_GlobalEventReturn<GameDefine.RoleActionType>.Send(EventName.ROLESTATE));
        // The paid revive goes to the billing stand-in, which answers unpaid: the player stays down.
        Run("click ReBornPresent(Clone)/ReBorn/PanelBg/ImageBg/ButtonReborn", "frames 5");
        Assert.Equal(1, GameStatistics.PlayerRebornCount);
        Assert.Equal(0, Hp());
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<ReBornManager>());
        // The decline ends the battle at once.
        Run("click ReBornPresent(Clone)/ReBorn/PanelBg/ImageBg/CloseButton", "frames 5");
        Assert.Null(UnityEngine.Object.FindObjectOfType<ReBornManager>());
        Assert.Equal("resultFail(Clone)", UnityEngine.Object.FindObjectOfType<FailBoardManager>().transform.parent.name);
        Assert.False(music.isPlaying);
        Assert.Equal(1, SaveManager.Instance.LoadTodayFaileNum());
        // A lost level saves no stars and unlocks nothing.
        Assert.Equal(0, SaveManager.Instance.loadLevelStar()[0]);
        Assert.Equal(0, SaveManager.Instance.loadLevelStatus()[1]);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void WavesSpawnFromTheLevelTableAndEnemiesShoot()
    {
        StartLevel1();
        Assert.Equal(new Vector3(0, 0, 20), Enemy("enemy1").transform.position);
        Assert.Equal(new Vector3(-3, 0, 20), Enemy("enemy2").transform.position);
        Assert.False(Enemy("enemy3").Loaded);
        // Their behaviour trees keep them firing (the animator's Attack event); the grenadier
        // (enemy2, type 4) first throws a grenade at the player's cover.
        Assert.True(Enemy("enemy1").Animator.enabled);
        Grenades grenade = UnityEngine.Object.FindObjectOfType<Grenades>();
        float z = grenade.transform.position.z;
        Run("frames 5");
        Assert.True(grenade.transform.position.z < z);

        Fire(4);
        Assert.True(Enemy("enemy1").dead);
        RunUntil(() => Enemy("enemy3").Loaded, 60);
        Assert.Equal(new Vector3(3, 0, 20), Enemy("enemy3").transform.position);
    }

    [Fact]
    public void HeadShotHitsHarderThanBodyShot()
    {
        StartLevel1();
        Run("drag " + Joy + " 0 " + DragToHead);
        Fire(1);
        float head = 100f - Enemy("enemy1").Enemy_CurrentHp;
        Run("drag " + Joy + " -" + DragToSide + " -" + DragToHead);
        Fire(1);
        float body = 120f - Enemy("enemy2").Enemy_CurrentHp;

        // The rifle's attack (42 at its first star) against defence 0, plus 0..2; the head x1.5.
        Assert.InRange(body, 42f, 44f);
        Assert.InRange(head, 63f, 65f);
    }

    [Fact]
    public void HeadshotKillCountsAsHeadshotComboAndDrops()
    {
        StartLevel1();
        Run("drag " + Joy + " 0 " + DragToHead);
        Fire(2);

        Assert.True(Enemy("enemy1").dead);
        Assert.Equal(1, GameStatistics.GetKillEnemyCount());
        Assert.Equal(1, GameStatistics.GetHitHeadCount());
        Assert.Equal("1", TextOf(Joy + "/commbo/comboText"));
        // The headshot banner (HitHeadEffect) shows the headshot image.
        UnityEngine.UI.Image banner = UnityEngine.Object.FindObjectOfType<HitHeadEffect>().transform.Find("hitHeadImg").GetComponent<UnityEngine.UI.Image>();
        Assert.Equal("hitHead_1", banner.sprite.name);
        Assert.True(banner.color.a > 0f);
        // A kill earns ticket 5001, beside the row's drop (drop 1: gold, a material or a grenade).
        Assert.Equal(1, (int)DropItemDataManger.Instance.GetDropRealItemNumByType(5001));
        Assert.Equal(2, DropItemDataManger.Instance.GetItems().Count);
    }

    [Fact]
    public void ClearingTheLevelShowsTheSuccessBoardAndSavesStarsRewardsAndUnlock()
    {
        StartLevel1();
        int gold = PlayerDataManager.GetInstance().GoldMoney;
        Fire(4);
        Run("drag " + Joy + " -" + DragToSide + " 0");
        Fire(4);
        // Wave 1 is down but wave 2 stands: the level goes on.
        Run("wait 3");
        Assert.Null(UnityEngine.Object.FindObjectOfType<SucessBoardManager>());
        Assert.Equal(1, SaveManager.Instance.loadLevelStatus()[0]);

        Run("drag " + Joy + " " + (2 * DragToSide) + " 0");
        Fire(4);
        RunUntil(() => UnityEngine.Object.FindObjectOfType<SucessBoardManager>() != null, 600);
        Run("frames 2");
        int drops = DropItemDataManger.Instance.GetDropRealItemNumByType(9999);

        // Missions of level 1: kill 2 (done), 1 headshot (not done), HP at least 50% (done).
        Assert.Equal(2, SaveManager.Instance.loadLevelStar()[0]);
        Assert.Equal(2, SaveManager.Instance.loadLevelStatus()[0]);
        Assert.Equal(1, SaveManager.Instance.loadLevelStatus()[1]);
        Assert.Equal(gold + 110 + drops, PlayerDataManager.GetInstance().GoldMoney);
        Assert.Equal((110 + drops).ToString(), TextOf("sceneUI/Canvas/resultSucess/resultSucessImage/passImg/goldImg/coin_value"));
        Transform stars = UnityEngine.Object.FindObjectOfType<SucessBoardManager>().transform.Find("stars");
        Assert.True(stars.Find("star_1").gameObject.activeSelf);
        Assert.False(stars.Find("star_2").gameObject.activeSelf);

        // Saved: a later run of the program reads them back.
        FreshGame.Restart();
        Assert.Equal(2, SaveManager.Instance.loadLevelStar()[0]);
        Assert.Equal(gold + 110 + drops, PlayerDataManager.GetInstance().GoldMoney);

        // Level 1 passed: the RPG's board on the level info board is open ("Unlocks at level 2") and sells.
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectDiamond, 8888, 20);
        FreshGame.OpenMenu();
        Run("click " + Modes + "SceneButton", "wait 1", "click " + Map + "infoBoard/battleStart",
            "click " + Map + "LevelInfoBoard/itemChoose/itemChooseBoard_1/buy");
        Assert.Equal("1", TextOf(Map + "LevelInfoBoard/itemChoose/itemChooseBoard_1/num/Text"));
    }

    [Fact]
    public void WeaponButtonSwitchesAmongTheThreeBoughtWeapons()
    {
        // Bought weapons go to the empty slot of their type (WeaponDataManager.weaponUnLock).
        StartLevel1(() =>
        {
            FreshGame.Give(GameDefine.EN_ObjectType.ObjectWeapen, 1201, 1);
            FreshGame.Give(GameDefine.EN_ObjectType.ObjectWeapen, 1301, 1);
        });
        PlayerData data = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        // The weapon button (ChangeWeapon.ClickChangeButton) plays the player's swap, whose start
        // turns the HUD to the next gun (UICHANGEWEAPON): rifle -> sniper -> machine gun -> rifle.
        Transform scope = GameObject.Find(Joy + "/Crosshair/snipeCrossHair").transform.Find("snipeCrossHairImage");
        SwitchWeapon();
        Assert.Equal(1201, (int)data.WeaponData.wpn_ID);
        Assert.Equal("5/5", TextOf(Joy + "/wp_change/reloadbulletNum"));
        Assert.True(scope.gameObject.activeSelf);
        // The sniper (fire power 120 at its third star) fells the 100 HP soldier with one shot.
        Fire(1);
        Assert.True(Enemy("enemy1").dead);

        SwitchWeapon();
        Assert.Equal(1301, (int)data.WeaponData.wpn_ID);
        Assert.Equal("100/100", TextOf(Joy + "/wp_change/reloadbulletNum"));
        Assert.False(scope.gameObject.activeSelf);
        SwitchWeapon();
        Assert.Equal(1101, (int)data.WeaponData.wpn_ID);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    private static void SwitchWeapon()
    {
        Run("click " + Joy + "/wp_change/wp_change_button_1", "frames 30");
    }

    [Fact]
    public void RpgBlastKillsTheBossAndTheBossLevelEndsAtOnce()
    {
        // Level 2 (level 1 passed) is a boss level (level_mode 6): the boss shooter (enemy 10003,
        // 1000 HP, model 3, tree AI/enemy_15) in the middle beside a grenadier, a soldier in wave 2.
        StartLevel(2, () => FreshGame.Give(GameDefine.EN_ObjectType.ObjectItem, 402, 1));
        EnemyModel boss = Enemy("enemy1");
        Assert.Equal(1000f, boss.Enemy_CurrentHp);

        // The rocket (item 402: 500-600 times the item power 2, range 6) flies to the crosshair on
        // the boss: a blast of 1000-1200, not the grenade's 400-600.
        Run("click " + Joy + "/itemManager/item_1", "frames 20", "click " + Joy + "/fireButton", "wait 3");
        Assert.Equal(0, ItemManager.instance.getItemNumById(402));
        Assert.True(boss.dead);
        // The boss's death wins the level though the grenadier stands and wave 2 has not come.
        RunUntil(() => UnityEngine.Object.FindObjectOfType<SucessBoardManager>() != null, 600);
        Run("frames 2");
        Assert.False(Enemy("enemy3").Loaded);
        Assert.Equal(2, SaveManager.Instance.loadLevelStatus()[1]);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void ShotsOnTheEnemyCoverCritSometimesAndBreakIt()
    {
        StartLevel1();
        // The middle enemy's cover (blindage_1, 2 in front of it, 1 high) has the level's
        // enemy_blindageHP (500). A shot on it does the rifle's 42 at the limb weight 0.8, plus
        // 0..4; a critical hit (weapon 0.1 + hero 0.05) doubles it.
        Run("drag " + Joy + " 0 -" + DragToHead);
        GameObject piece = GameObject.Find("blindage/blindage_1/break_1");
        BlindageDamage cover = piece.GetComponent<BlindageDamage>();
        Assert.Equal(500f, cover.CurrentHp);
        int plain = 0, crits = 0;
        while (piece.activeSelf && plain + crits < 20)
        {
            float before = cover.CurrentHp;
            Fire(1);
            float hit = before - cover.CurrentHp;
            if (cover.CurrentHp > 0f)
            {
                Assert.True(hit > 33.5f && hit < 37.7f || hit > 67.1f && hit < 71.3f, "hit " + hit);
                if (hit < 40f) { plain++; } else { crits++; }
            }
            else
            {
                plain++;
            }
        }
        Assert.False(piece.activeSelf);
        Assert.InRange(crits, 1, plain);
        Assert.True(GameObject.Find("blindage/blindage_1/ef_yanti_posui").activeSelf);
        // The cover took the shots: the enemy behind it is unhurt.
        Assert.Equal(100f, Enemy("enemy1").Enemy_CurrentHp);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void BossDefenceIsLowestAtItsHead()
    {
        StartLevel(2);
        EnemyModel boss = Enemy("enemy1");
        // The boss's defence 20 times the zone factor of the defense table: head 0.5, body 1.
        // The rifle's 42 then does (42 - 10) x 1.5 at the head and 42 - 20 at the body, plus
        // 0..2 (a critical hit doubles the part before the 0..2).
        Run("drag " + Joy + " 0 " + DragToHead);
        Fire(1);
        float head = 1000f - boss.Enemy_CurrentHp;
        Assert.True(head >= 48f && head <= 50f || head >= 96f && head <= 98f, "head " + head);
        Assert.True(BattleUIManager.Instance.BossUIMgr.gameObject.activeSelf);
        Run("drag " + Joy + " 0 -" + DragToHead);
        Fire(1);
        float body = 1000f - head - boss.Enemy_CurrentHp;
        Assert.True(body >= 22f && body <= 24f || body >= 44f && body <= 46f, "body " + body);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void BigSkillDropsBombsOnTheNearEnemy()
    {
        // Level 3 (levels before it passed) shows the big-skill button (level_lock); its first
        // enemy stands 10 ahead of the player (spawnPoint_4), the grenadier 20 ahead.
        StartLevel(3, () => FreshGame.Give(GameDefine.EN_ObjectType.ObjectItem, 901, 1));
        Assert.Equal("1", TextOf(Joy + "/BigSkill/BombNumText"));
        // The player calls the skill (AvatarDown): six bombs (item 901: 300-400 times the item
        // power 2, range 8) fall on a grid 2 to 6 ahead of the player.
        Run("click " + Joy + "/BigSkill", "wait 3");
        Assert.Equal("0", TextOf(Joy + "/BigSkill/BombNumText"));
        Assert.Equal(0, ItemManager.instance.getItemNumById(901));
        Assert.True(Enemy("enemy1").dead);
        Assert.Equal(120f, Enemy("enemy2").Enemy_CurrentHp);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void RpgTrooperFiresARocketThatBlastsThePlayer()
    {
        // Level 4 (levels before it passed): wave 1 is the RPG trooper (enemy 10004, type 6, tree
        // AI/enemy_6) alone; its rocket (range 6, the row's item_attack 50) goes for the player's
        // cover and its blast hits the player once, though it reaches both head and body.
        StartLevel(4);
        Assert.True(Enemy("enemy1").RpgGun.gameObject.activeSelf);
        RunUntil(() => Hp() <= 950, 150);
        // The blast, with at most a couple of the trooper's rifle hits (5-8 each) beside it.
        Assert.InRange(Hp(), 1000 - 50 - 16, 950);
        Assert.False(Enemy("enemy2").Loaded);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void HostageBeforeTheEnemyTakesTheShotsAndCostsTheHostageMission()
    {
        // Level 5 (levels before it passed) is a hostage level (level_mode 3): with its first enemy the
        // hostage (30001, type 8, tree AI/enemy_8) comes, 10 ahead in the line of fire.
        StartLevel(5);
        EnemyModel hostage = UnityEngine.Object.FindObjectsOfType<EnemyModel>().First(m => m.enemy_type == 8 && m.Loaded);
        Assert.Equal(new Vector3(0, 0, 10), hostage.transform.position);

        // Shots at the middle enemy hit the hostage; its death flashes the shot-hostage warning.
        for (int i = 0; i < 4 && !hostage.dead; i++)
        {
            Fire(1);
        }
        Assert.True(hostage.dead);
        Assert.Equal("rz_die", hostage.GetComponent<AudioSource>().clip.name);
        Assert.Equal(100f, Enemy("enemy1").Enemy_CurrentHp);
        Assert.True(BattleUIManager.Instance.transform.Find("ShotHostage").gameObject.activeSelf);
        // The level's third mission (no hostage hurt) is lost.
        Assert.False(MissionInfo.isFinishMission(MissionInfo.TYPE_HOSTAGE, 0));
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void ShotOilBarrelPaysGoldAndItsBlastKillsTheEnemies()
    {
        StartLevel1();
        int gold = PlayerDataManager.GetInstance().GoldMoney;
        // The barrel (scene_item 1: 1 HP at level 1, 10 gold; buff 604) stands 1.5 right of the
        // middle enemy.
        Run("drag " + Joy + " " + (DragToSide / 2) + " 0");
        Fire(1);
        Assert.False(GameObject.Find("props/barrel_1").GetComponent<MeshRenderer>().enabled);
        Assert.Equal(gold + 10, PlayerDataManager.GetInstance().GoldMoney);
        // Its oil blast (range 100) takes every enemy of the wave, counted as the player's kills.
        Run("frames 5");
        Assert.True(Enemy("enemy1").dead);
        Assert.True(Enemy("enemy2").dead);
        Assert.Equal(2, GameStatistics.GetKillEnemyCount());
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void NinjaWarpsFromItsSpawnPointAndShoots()
    {
        // Level 6: its first enemy is the ninja (enemy 10005, type 29, tree AI/enemy_29), which
        // warps from spawnPoint_1 to its next point through two warp gates.
        StartLevel(6);
        EnemyModel ninja = Enemy("enemy1");
        Assert.Equal(new Vector3(3, 0, 14), ninja.transform.position);
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == "WarpGate"));
        Run("wait 4");
        Assert.Equal(0, UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == "WarpGate"));
        Assert.True(ninja.Animator.GetCurrentAnimatorStateInfo(0).IsName("fire"));
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void SceneCannonShootsTheNearEnemyInItsSectorOnly()
    {
        // Level 7 plays in mini_2, whose cannon (3.4 right, 12.3 ahead; item 801: 60-degree sector,
        // range 10; weapon 2002) runs its own tree (AI/cannon) from the layout. The player does
        // not shoot.
        StartLevel(7);
        Assert.Equal("mini_2", SceneManager.GetActiveScene().name);
        Transform turret = GameObject.Find("cannons/cannon_1/m010_cannon/up").transform;
        // It shot the middle enemy (8.4 away) dead; the left one (10.01 away) is out of its range.
        RunUntil(() => Enemy("enemy1").dead, 300);
        Assert.Equal(120f, Enemy("enemy2").Enemy_CurrentHp);
        Assert.Equal("30/30", TextOf(Joy + "/wp_change/reloadbulletNum"));
        // Wave 2 comes at the right spawn point, 7.7 ahead of the cannon: it turns to it and
        // shoots it dead too.
        RunUntil(() => Enemy("enemy3") != null && Enemy("enemy3").dead, 600);
        Vector3 down = turret.rotation * Vector3.down;
        Assert.True(Vector3.Dot(new Vector3(down.x, 0, down.z).normalized, Vector3.forward) > 0.99f, "aim " + down);
        Assert.Equal(120f, Enemy("enemy2").Enemy_CurrentHp);
        // With no enemy in its sector, it sweeps between its yaw limits (300 and 350).
        Run("frames 10");
        float yaw = turret.localEulerAngles.y;
        Run("frames 10");
        Assert.InRange(turret.localEulerAngles.y, 300f, 350f);
        Assert.NotEqual(yaw, turret.localEulerAngles.y);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void VehicleLevelIsWonByClearingItFromTheVehicle()
    {
        // Level 8 is a vehicle level (level_mode 10): the player mans the vehicle (Hammer, HP =
        // hero HP + 2000) instead of the soldier, and its gun fires with no magazine.
        StartLevel(8);
        Assert.Equal("Hammer", UnityEngine.Object.FindObjectOfType<RoleController>().name);
        Assert.Equal("3000", TextOf(Joy + "/hpBar/hpProgressText").Split('/')[1]);
        Assert.False(BattleUIManager.Instance.transform.Find("wp_change").gameObject.activeSelf);
        // The gun's camera sits 0.7 left of the middle enemy's line and low: aim 18 pixels right and
        // 12 up, over the cover in front of it.
        Run("drag " + Joy + " 18 12");
        FireUntil(() => Enemy("enemy1").dead);
        Run("drag " + Joy + " -76 0");
        // The gun's turret turns with the view.
        Transform view = GameObject.Find("Player/CameraRoot").transform;
        Assert.Equal(view.localEulerAngles.y, GameObject.Find("Player/Hammer/turret").transform.localEulerAngles.y, 2);
        FireUntil(() => Enemy("enemy2").dead);
        RunUntil(() => Enemy("enemy3").Loaded, 300);
        Run("drag " + Joy + " 154 0");
        FireUntil(() => Enemy("enemy3").dead);
        // The enemies' shots hit the vehicle (VehicleDamage), not a soldier.
        string hp = BattleUIManager.Instance.transform.Find("hpBar/hpProgressText").GetComponent<UnityEngine.UI.Text>().text;
        Assert.InRange(int.Parse(hp.Split('/')[0]), 2000, 2999);
        // The last kill wins the level the vehicle way (VEHICLE_SUCCESS): the success board, and
        // the level passed and saved.
        RunUntil(() => UnityEngine.Object.FindObjectOfType<SucessBoardManager>() != null, 600);
        Run("frames 2");
        Assert.Equal(2, SaveManager.Instance.loadLevelStatus()[7]);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    private static void FireUntil(Func<bool> done)
    {
        for (int i = 0; i < 20 && !done(); i++)
        {
            Fire(1);
        }
        Assert.True(done());
    }
}

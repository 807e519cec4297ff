/*
 * Drives the menu scene through UnityEngine.Main's typed commands (click, type, wait, frames),
 * then checks the scene graph, the save and the mode globals that each screen leaves behind. Every
 * test starts with OpenMenu, which builds a fresh game, can edit the save before the menu loads,
 * and records the exception count that NoNewExceptions later compares against. Find resolves slash
 * paths from the scene's root objects, and Text reads a Text component through it. Navigation
 * relies on the shared back button under TopCanvas: it returns from a mode screen, and on the menu
 * itself it opens the settings board.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The main menu and the screens a user meets from it (settings, adventure map, endless,
// golden and PVP screens), reached from the title as the program does and driven by typed commands.
public class MenuTests
{
    /// <summary>
    /// The mode buttons sit under this prefix, and the tests append the button name.
    /// </summary>
    private const string Menu = "MainCanvas/MainMenu";
    private const string Modes = "MainCanvas/MainMenu/SelectMode/Mode/";
    private const string Back = "TopCanvas/PanelTop/BackBtnImage";
    private const string Map = "MainCanvas/AdventureMenu/background/";

    /// <summary>
    /// Holds the exception count taken just after the menu opened. OpenMenu writes it and
    /// NoNewExceptions reads it, so each test only answers for exceptions raised by its own steps.
    /// </summary>
    private static int s_exceptionsBefore;

    /// <summary>A tap on the title starts the game (TitleMain.StartGame): `loading`, then the menu.</summary>
    private static void OpenMenu(Action<SaveManager> save = null)
    {
        FreshGame.Start();
        // The callback edits the save after the reset but before the menu reads it, so the screens
        // open showing the seeded progress.
        if (save != null)
        {
            save(SaveManager.Instance);
        }
        FreshGame.OpenMenu();
        Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
        // This count is taken last, so exceptions raised while the game boots and the menu loads
        // are not charged to the test.
        s_exceptionsBefore = UnityEngine.Main.ExceptionCount;
    }

    private static void Run(params string[] commands)
    {
        foreach (string c in commands)
        {
            UnityEngine.Main.Execute(c);
        }
    }

    /// <summary>
    /// Unlike GameObject.Find, this walks the root objects and uses Transform.Find below them,
    /// which also reaches inactive objects, so tests can assert that activeSelf is false. The first
    /// path segment must equal a root's name. If several roots match, the last one wins; if none
    /// match, the test fails.
    /// </summary>
    private static GameObject Find(string path)
    {
        Transform t = null;
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            int slash = path.IndexOf('/');
            if (root.name == (slash < 0 ? path : path.Substring(0, slash)))
            {
                // A path with no slash names the root itself; otherwise the rest of the path is
                // looked up under that root.
                t = slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
            }
        }
        Assert.NotNull(t);
        return t.gameObject;
    }

    private static string Text(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }

    private static void NoNewExceptions()
    {
        Assert.Equal(s_exceptionsBefore, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void MainMenuShowsVersionAndGoesToEachModeAndBack()
    {
        OpenMenu();
        Assert.Equal(FunctionSwitch.VERSION, Text(Menu + "/VersionText"));

        // Each row pairs a mode button under Modes with the screen path that the button must
        // activate.
        string[,] modes = { { "SceneButton", "MainCanvas/AdventureMenu" }, { "InfiniteButton", "MainCanvas/RankCanvas" },
            { "ZombieButton", "GoldenCanvas" }, { "pvpEntranceButton", "MainCanvas/PVPCanvas" } };
        for (int i = 0; i < modes.GetLength(0); i++)
        {
            // For each mode, the click must show its screen and hide the main menu, and the back
            // button must then reverse both.
            Run("click " + Modes + modes[i, 0], "wait 1");
            Assert.True(Find(modes[i, 1]).activeSelf, modes[i, 1]);
            Assert.False(Find(Menu).activeSelf);
            Run("click " + Back, "wait 1");
            Assert.False(Find(modes[i, 1]).activeSelf, modes[i, 1]);
            Assert.True(Find(Menu).activeSelf);
        }

        // Red dot: with the gold for a gear upgrade, the role button shows it on the way back.
        Assert.False(Find(Menu + "/PanelBtm/Imagefuc1/RedState").activeSelf);
        // 100000 gold covers a gear upgrade. The test expects the dot to appear after a round trip
        // through the adventure map and back.
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectGold, 9999, 100000);
        Run("click " + Modes + "SceneButton", "wait 1", "click " + Back, "wait 1");
        Assert.True(Find(Menu + "/PanelBtm/Imagefuc1/RedState").activeSelf);

        // On the main menu the back button is the settings button, which shows the UID and version.
        Run("click " + Back);
        // The settings board is an active clone at the root, so GameObject.Find reaches it. The
        // UID label must be the fixed prefix followed by FunctionSwitch.UID.
        Assert.Equal("设备ID  ：" + FunctionSwitch.UID, GameObject.Find("SettingPanelBoard(Clone)/bg/UniqueId").GetComponent<Text>().text);
        Assert.Contains(FunctionSwitch.VERSION, GameObject.Find("SettingPanelBoard(Clone)/bg/Information").GetComponent<Text>().text);
        NoNewExceptions();
    }

    /// <summary>
    /// Background music is read from the AudioSource on the same object as the SingleAudioSource
    /// component.
    /// </summary>
    private static AudioSource Music()
    {
        return UnityEngine.Object.FindObjectOfType<SingleAudioSource>().GetComponent<AudioSource>();
    }

    /// <summary>
    /// Starting from the main menu: back opens settings, the cdKey button opens the key board, then
    /// the key is typed into its input field and confirmed.
    /// </summary>
    private static void RedeemCdKey(string key)
    {
        Run("click " + Back, "click SettingPanelBoard(Clone)/bg/cdKey", "type CdKeyBoard(Clone)/bg/InputField " + key,
            "click CdKeyBoard(Clone)/bg/confirm");
    }

    [Fact]
    public void SettingSwitchesAreSavedAndCdKeyBoardOpens()
    {
        OpenMenu();
        Assert.True(Music().isPlaying);
        Assert.Equal("BG_out_music", Music().clip.name);
        Run("click " + Back);
        // The aim-assist setting is read first, so the toggle can be checked as an inversion
        // whatever its starting value.
        bool aim = SaveManager.Instance.GetAssistAim();
        Run("click SettingPanelBoard(Clone)/bg/musicVol", "click SettingPanelBoard(Clone)/bg/musicEffect",
            "click SettingPanelBoard(Clone)/bg/aimSwitch");

        // One click each turns music and effects off, and both flags must reach AudioMusicManager
        // as well as the saved player info.
        Assert.False(Music().isPlaying);
        Assert.True(AudioMusicManager.IsMusicClose);
        Assert.True(AudioMusicManager.IsEffectClose);
        GameDefine.P_PlayerInfo saved = SaveManager.Instance.LoadPlayerInfo();
        Assert.True((bool)saved.m_IsMusicClose);
        Assert.True((bool)saved.m_IsEffectclose);
        Assert.Equal(!aim, SaveManager.Instance.GetAssistAim());

        // A typed CD key (Resources/cdkey.txt) grants its 100 diamonds once; after a restart the
        // music stays off and the used key is refused.
        int diamonds = PlayerDataManager.GetInstance().Diamonds;
        // Closing settings returns to the menu, which is where RedeemCdKey expects to start.
        Run("click SettingPanelBoard(Clone)/bg/back");
        RedeemCdKey("WELCOME2026");
        // An accepted key closes both boards and adds 100 to the diamond count read before.
        Assert.Null(UnityEngine.Object.FindObjectOfType<SettingPanelBoard>());
        Assert.Null(UnityEngine.Object.FindObjectOfType<CdKeyBoard>());
        Assert.Equal(diamonds + 100, PlayerDataManager.GetInstance().Diamonds);
        NoNewExceptions();

        // Restart reloads from the save, so music staying off shows the switch persisted.
        // Redeeming the same key a second time leaves the key board open and the diamonds
        // unchanged.
        FreshGame.Restart();
        FreshGame.OpenMenu();
        Assert.False(Music().isPlaying);
        RedeemCdKey("WELCOME2026");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<CdKeyBoard>());
        Assert.Equal(diamonds + 100, PlayerDataManager.GetInstance().Diamonds);
        // This compares with zero rather than with s_exceptionsBefore, which OpenMenu set before
        // the restart.
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void AdventureMapShowsLocksFromTheSaveAndStartsTheLevel()
    {
        OpenMenu();
        // On a fresh save only level 1's button accepts clicks, and the info board names level 1
        // from the level table.
        Run("click " + Modes + "SceneButton", "wait 1");
        Assert.True(Find(Map + "scollNode/MapPanel1/level/level_1").GetComponent<Button>().interactable);
        Assert.False(Find(Map + "scollNode/MapPanel1/level/level_2").GetComponent<Button>().interactable);
        Assert.Equal(level.Instance().getById("1_1", "name"), Text(Map + "infoBoard/nameText"));

        // Pages: the next chapter of the same difficulty, locked.
        Assert.False(Find(Map + "directionButton/leftButton").GetComponent<Button>().interactable);
        // Paging right shows the next chapter, whose first level, 6, is locked. The left button is
        // disabled on the first page and enabled after paging.
        Run("click " + Map + "directionButton/rightButton", "wait 1");
        Assert.Equal("6", Text(Map + "infoBoard/levelText"));
        Assert.True(Find(Map + "infoBoard/lockImage").activeSelf);
        Assert.True(Find(Map + "directionButton/leftButton").GetComponent<Button>().interactable);

        // Hard: its first chapter is locked.
        Run("click " + Map + "difficultyManager/hard", "wait 1");
        // Hard shows level 31, locked. The test switches back to simple so that the level board
        // opened next describes level 1, as its asserts expect.
        Assert.Equal("31", Text(Map + "infoBoard/levelText"));
        Assert.True(Find(Map + "infoBoard/lockImage").activeSelf);
        Run("click " + Map + "difficultyManager/simple", "wait 1");

        // The level info board: missions and rewards of level 1 from the level table.
        Run("click " + Map + "infoBoard/battleStart");
        // The mission text comes from MissionInfo, and the coin figure comes from the reward_exp
        // field of row 1_1 in the level table.
        Assert.Equal(MissionInfo.GetMissionInfo(1, 1), Text(Map + "LevelInfoBoard/unlockInfo/target/missionOne/missionTextOne"));
        Assert.Equal(level.Instance().getById("1_1", "reward_exp"), Text(Map + "LevelInfoBoard/unlockInfo/award/coinBoard/coinNumber"));

        // Start: `loading`, then the level's battle scene (level table playscene).
        Run("click " + Map + "LevelInfoBoard/BattleButton");
        // The mode globals are already set when the click returns, before any scene change.
        Assert.Equal(EN_MODETYPE.E_Adventure, GlobalLevelData.Instance.CurModeType);
        Assert.Equal(1, (int)GlobalLevelData.Instance.levelNum);
        // The battle scene's name is mini_ followed by the level table's playscene value.
        string battle = "mini_" + level.Instance().getById("1_1", "playscene");
        bool loadingSeen = false;
        // Steps one frame at a time, up to 900 frames, until the battle scene is active.
        // loadingSeen records that the loading scene was active on at least one of those frames,
        // and the cap makes a stuck load fail the asserts instead of hanging.
        for (int i = 0; i < 900 && SceneManager.GetActiveScene().name != battle; i++)
        {
            UnityEngine.Main.RunFrames(1);
            loadingSeen |= SceneManager.GetActiveScene().name == "loading";
        }
        Assert.True(loadingSeen);
        Assert.Equal(battle, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FinishedLevelUnlocksTheNextWhoseInfoBoardThenHasNoLockCondition()
    {
        // Level 2 asks for level 1 finished (level table condition_2 type 1).
        OpenMenu(s => { s.saveLevelStatus(1, 2); s.saveLevelStar(1, 3); s.saveLevelStatus(2, 1); });
        Run("click " + Modes + "SceneButton", "wait 1");
        // The star total shows the three saved stars over the map's maximum.
        Assert.Equal("3/15", Text(Map + "StarAward/StarCount"));
        Assert.True(Find(Map + "scollNode/MapPanel1/level/level_2").GetComponent<Button>().interactable);
        Assert.False(Find(Map + "scollNode/MapPanel1/level/level_3").GetComponent<Button>().interactable);
        // The info board opens on level 2.
        Assert.Equal("2", Text(Map + "infoBoard/levelText"));

        Run("click " + Map + "infoBoard/battleStart");
        // With level 1 finished, the level board shows no lock panel.
        Assert.False(Find(Map + "LevelInfoBoard/levelLockPanel").activeSelf);

        // The save says level 1 is not finished: the board lists it as the lock condition.
        SaveManager.Instance.saveLevelStatus(1, 1);
        // RefreshInfo(2) redraws the board for level 2 from the changed save without navigating
        // again.
        Find(Map + "LevelInfoBoard").GetComponent<InfoBoardManager>().RefreshInfo(2);
        Assert.True(Find(Map + "LevelInfoBoard/levelLockPanel").activeSelf);
        // Only the start of the first condition's text is checked.
        Assert.StartsWith("1.通关", Text(Map + "LevelInfoBoard/levelLockPanel/condition_1"));
        NoNewExceptions();
    }

    [Fact]
    public void EndlessScreenShowsBestWaveAndStartsEndless()
    {
        // The best wave as the endless mode saves it (SaveManager.SaveMaxScrollLevel).
        OpenMenu(s => PlayerPrefs.SetInt("maxInfinite", 12));
        // The maxInfinite key was written before the menu loaded, so the endless screen shows 12
        // the first time it opens.
        Run("click " + Modes + "InfiniteButton", "wait 1");
        Assert.Equal("12", Text("MainCanvas/RankCanvas/root/highestScore/scoreText"));

        // Two frames after the start button, the loading scene is already active and the mode
        // global is E_Infinite.
        Run("click MainCanvas/RankCanvas/root/notice/firstBattleButton", "frames 2");
        Assert.Equal("loading", SceneManager.GetActiveScene().name);
        Assert.Equal(EN_MODETYPE.E_Infinite, GlobalLevelData.Instance.CurModeType);
    }

    [Fact]
    public void GoldenModeIsLockedUntilItsLevelThenUsesAnAttempt()
    {
        OpenMenu();
        Run("click " + Modes + "ZombieButton", "wait 1");
        // On a fresh save the golden button shows its lock and cannot be clicked, and
        // GoGoldenButton does not leave the menu scene.
        Assert.True(Find("GoldenCanvas/scrall/Root/GoldButton/Lock").activeSelf);
        Assert.False(Find("GoldenCanvas/scrall/Root/GoldButton").GetComponent<Button>().interactable);
        Run("click GoldenCanvas/GoGoldenButton");
        Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
        // A locked difficulty answers with the game hint.
        Run("click GoldenCanvas/scrall/Root/GoldButton/difficulty/simpleButton/lock");
        Assert.Equal("暂未解锁", Text("GoldenCanvas/GameHintUI"));
        NoNewExceptions();

        // Clearing the level the balloon mode asks for opens it, with the attempts of the save.
        Run("click " + Back, "wait 1");
        // ModeData.GoldLockInt.m_ModeLock gives the level that must be cleared, and every level
        // from 1 up to it is saved as status 2.
        int needLevel = (int)ModeData.GoldLockInt.m_ModeLock;
        for (int i = 1; i <= needLevel; i++)
        {
            SaveManager.Instance.saveLevelStatus(i, 2);
        }
        // Attempts are read from the save before the screen reopens and shows them. Starting the
        // mode costs one: with 3 saved, the label reads 3 and the save then holds 2.
        int attempts = (int)SaveManager.Instance.LoadGoldenTime((int)GameDefine.GOLDEN_MODE.g_ballon);
        Run("click " + Modes + "ZombieButton", "wait 1");
        Assert.Equal("剩余挑战次数：" + attempts, Text("GoldenCanvas/scrall/Root/GoldButton/Text"));

        // Selecting the balloon button and pressing go loads the loading scene and sets
        // GlobalData.CurGoldenMode.
        Run("click GoldenCanvas/scrall/Root/GoldButton", "click GoldenCanvas/GoGoldenButton", "frames 2");
        Assert.Equal("loading", SceneManager.GetActiveScene().name);
        Assert.Equal(GameDefine.GOLDEN_MODE.g_ballon, GlobalData.CurGoldenMode);
        Assert.Equal(attempts - 1, (int)SaveManager.Instance.LoadGoldenTime((int)GameDefine.GOLDEN_MODE.g_ballon));
    }

    [Fact]
    public void GoldenAttemptIsBoughtForDiamondsAndAShortfallOpensTheDiamondOffer()
    {
        // Give runs inside the save callback, so the menu opens with 30 diamonds. The callback's
        // argument is not used.
        OpenMenu(save => FreshGame.Give(GameDefine.EN_ObjectType.ObjectDiamond, 8888, 30));
        const string Board = "GoldenCanvas/GoldenBuyBoard/Canvas/";
        // Bought attempts are counted under EN_MODETYPE.E_Golden5, which is read here before
        // buying.
        int attempts = (int)SaveManager.Instance.LoadGoldenTimes(EN_MODETYPE.E_Golden5);
        Run("click " + Modes + "ZombieButton", "wait 1", "click GoldenCanvas/AddGoldenButton");
        // golden_buy 1: the first attempt bought today costs 20 diamonds.
        Assert.Equal("20", Text(Board + "NeedDiamondText"));
        // 30 - 20 leaves 10 diamonds, adds one attempt, and closes the buy board.
        Run("click " + Board + "BuyButton");
        Assert.Equal(10, (int)PlayerDataManager.GetInstance().Diamonds);
        Assert.Equal(attempts + 1, (int)SaveManager.Instance.LoadGoldenTimes(EN_MODETYPE.E_Golden5));
        Assert.False(Find("GoldenCanvas/GoldenBuyBoard").activeSelf);

        // The second costs 40: with 10 diamonds the diamond offer opens and nothing is taken.
        Run("click GoldenCanvas/AddGoldenButton");
        Assert.Equal("(今日已购买1次)", Text(Board + "BuyCountText"));
        Assert.Equal("40", Text(Board + "NeedDiamondText"));
        Run("click " + Board + "BuyButton");
        // The second attempt costs 40, more than the 10 left, so the diamonds and attempts stay as
        // they are and the diamond offer (PresentModel) appears instead.
        Assert.Equal(10, (int)PlayerDataManager.GetInstance().Diamonds);
        Assert.Equal(attempts + 1, (int)SaveManager.Instance.LoadGoldenTimes(EN_MODETYPE.E_Golden5));
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<PresentModel>());
        NoNewExceptions();
    }

    [Fact]
    public void PvpScreenShowsDivisionAndStartsTheRobotBattle()
    {
        OpenMenu();
        Run("click " + Modes + "pvpEntranceButton", "wait 1");
        // The division name and experience come from the PVP_points table: a fresh player shows
        // row 1's division and 0 over row 2's total_point.
        Assert.Equal(PVP_points.Instance().getById("1", "Division"), Text("MainCanvas/PVPCanvas/root/InfoPanel/DivisionPanel/DivisionType"));
        Assert.Equal("0/" + PVP_points.Instance().getById("2", "total_point"), Text("MainCanvas/PVPCanvas/root/InfoPanel/DivisionPanel/DivisionExperience"));

        // Two frames after start, the PVP loading scene is active, with the robot PVP mode and
        // E_PVP set.
        Run("click MainCanvas/PVPCanvas/root/RankPanel/StartButton", "frames 2");
        Assert.Equal("loading_PVP", SceneManager.GetActiveScene().name);
        Assert.Equal(GameDefine.PVP_MODE.p_robot, GlobalData.CurPvpMode);
        Assert.Equal(EN_MODETYPE.E_PVP, GlobalLevelData.Instance.CurModeType);
    }

    [Fact]
    public void PlayerDetailStatisticsTabShowsTheSavesFiguresAndThePropertiesTabComesBack()
    {
        const string Board = "MainCanvas/MainMenu/PanelInfo/roleInfoBoard/";
        // A player who has failed three levels, with a best combo of 12.
        OpenMenu(save =>
        {
            // Three failures and a combo of 12 are saved before the menu reads them.
            SaveManager.saveFailNum();
            SaveManager.saveFailNum();
            SaveManager.saveFailNum();
            SaveManager.saveCommboNum(12);
        });
        Run("click " + Menu + "/PlayerDetailButton", "wait 1");
        // The detail board opens on the properties tab. Each tab button shows its own panel and
        // hides the other.
        Assert.True(Find(Board + "PanelPropertyInfo").activeSelf);
        Assert.False(Find(Board + "PanelStatisInfo").activeSelf);

        Run("click " + Board + "StatisButton");
        Assert.True(Find(Board + "PanelStatisInfo").activeSelf);
        Assert.False(Find(Board + "PanelPropertyInfo").activeSelf);
        // The statistics panel shows the fail count, and shows the saved combo in the max-kill
        // field.
        Assert.Equal("3", Text(Board + "PanelStatisInfo/TextLevelFail/levelFailPanel/greenInfo"));
        Assert.Equal("12", Text(Board + "PanelStatisInfo/TextMaxKill/maxKillPanel/greenInfo"));

        Run("click " + Board + "PropertyButton");
        Assert.True(Find(Board + "PanelPropertyInfo").activeSelf);
        Assert.False(Find(Board + "PanelStatisInfo").activeSelf);
        NoNewExceptions();
    }
}

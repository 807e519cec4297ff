using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The tutorial (GuideSystem over guide_manager, the old overlay GuideManager over `guide`,
// button unlocks over level_lock, the close-up) and the debug-build tools, off in a release
// build. Driven through the game's own code from the title, with typed commands.
public class GuideTests
{
    private const string Joy = "sceneUI/Canvas/joyStickControl";
    private const string Guide = "guideSystemNew(Clone)/guideCanvas/guideSystem";
    private const string Menu = "MainCanvas/MainMenu";
    private const string Modes = "MainCanvas/MainMenu/SelectMode/Mode/";
    private const string Back = "TopCanvas/PanelTop/BackBtnImage";

    /// <summary>
    /// A run of the program starts with the guide singletons unmade and nothing registered by
    /// them; in one test process an earlier test's would still hear the events.
    /// </summary>
    private static void NewRun(bool fresh)
    {
        Type[] owners = { typeof(GuideSystem), typeof(GuideManager), typeof(ButtonUnblock) };
        Type[] events = { typeof(vp_GlobalEvent<string, string>), typeof(vp_GlobalEvent<int>),
            typeof(vp_GlobalEvent<GameObject>), typeof(vp_GlobalEvent<GameDefine.MessageType, object>) };
        foreach (Type e in events)
        {
            IDictionary table = (IDictionary)e.GetField("m_table", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            foreach (string name in new List<string>((IEnumerable<string>)table.Keys))
            {
                Delegate rest = null;
                foreach (Delegate d in ((Delegate)table[name]).GetInvocationList())
                {
                    if (d.Target == null || Array.IndexOf(owners, d.Target.GetType()) < 0)
                    {
                        rest = Delegate.Combine(rest, d);
                    }
                }
                table[name] = rest;
            }
        }
        typeof(GuideSystem).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(GuideManager).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(ButtonUnblock).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        if (fresh)
        {
            FreshGame.Start();
        }
        else
        {
            FreshGame.Restart();
        }
    }

    /// <summary>From the title to the menu through `loading`, as the title does.</summary>
    private static void OpenMenu()
    {
        GlobalLevelData.Instance.NextScene = "MenuScene";
        Application.LoadLevel("loading");
        RunUntil(() => SceneManager.GetActiveScene().name == "MenuScene", 900);
        Run("wait 1");
    }

    /// <summary>Level 1 started as the adventure map does; ready once its first enemy stands.</summary>
    private static void StartLevel1()
    {
        OpenMenu();
        GameStatistics.ResetData();
        GlobalLevelData.Instance.levelNum = 1;
        GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_Adventure);
        Application.LoadLevel("loading");
        RunUntil(() => SceneManager.GetActiveScene().name == "mini_1" && EnemyBornManager.Instance != null
            && EnemyBornManager.Instance.GetModels(new List<string> { "enemy1" }).Count > 0
            && EnemyBornManager.Instance.GetModels(new List<string> { "enemy1" })[0].Loaded, 900);
    }

    private static void Run(params string[] commands)
    {
        foreach (string c in commands)
        {
            UnityEngine.Main.Execute(c);
        }
    }

    private static void RunUntil(Func<bool> done, int maxFrames)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
        {
            UnityEngine.Main.RunFrames(1);
        }
        Assert.True(done(), "scene " + SceneManager.GetActiveScene().name + ", exceptions " + UnityEngine.Main.ExceptionCount);
    }

    private static string Word(int step)
    {
        return guide_manager.Instance().getById(step.ToString(), "guide_word");
    }

    [Fact]
    public void Level1TutorialPromptsThenClosesUpAndUnlocksTheGrenade()
    {
        NewRun(true);
        StartLevel1();

        // On arrival: step 2's prompt (after LevelStart), and the old overlay's step 1 (masked).
        Assert.Equal(Word(2), GameObject.Find(Guide + "/battleBoard/boardText").GetComponent<Text>().text);
        Assert.True(GameObject.Find("GuideEffect(Clone)/guideCanvas/guideEffect/greyShade").activeSelf);
        Run("wait 1", "click GuideEffect(Clone)/guideCanvas/guideEffect");
        Assert.Null(UnityEngine.Object.FindObjectOfType<GuideEffectManager>());
        Assert.Equal(2, PlayerPrefs.GetInt("GuideManagerStep"));

        // Only a tap on the prompt (its closeUIEvent ClickGuide) closes it; step 3 then waits for
        // the fire button.
        Run("click " + Joy + "/fireButton", "frames 10");
        Assert.True(GuideSystem.Instance().isGuideIng());
        Assert.Equal(2, GuideSystem.Instance().getStep());
        Run("click " + Guide + "/touchShade");
        Assert.Null(UnityEngine.Object.FindObjectOfType<GuideCheck>());
        Assert.Equal(3, PlayerPrefs.GetInt("step"));
        Button grenade = GameObject.Find(Joy + "/itemManager/item_1").GetComponent<Button>();
        Assert.False(grenade.interactable);

        // Firing starts step 4: the close-up of enemy1 with the step's words; the player cannot be
        // hurt meanwhile. It unlocks the grenade button (level_lock tempCondition1 4).
        Run("click " + Joy + "/fireButton");
        Assert.True(grenade.interactable);
        CloseUpManagerNew closeUp = UnityEngine.Object.FindObjectOfType<CloseUpManagerNew>();
        Text caption = closeUp.transform.Find("closeUpCanvas/closeUpText").GetComponent<Text>();
        RunUntil(() => caption.gameObject.activeInHierarchy, 60);
        Assert.Equal(Word(4), caption.text);
        Assert.Equal(GameDefine.E_GameState.E_God, PlayerDataManager.GetInstance().m_gameState);

        RunUntil(() => GuideSystem.Instance().getStep() == 5, 300);
        Assert.Null(UnityEngine.Object.FindObjectOfType<CloseUpManagerNew>());
        Assert.Equal(GameDefine.E_GameState.E_GamePlay, PlayerDataManager.GetInstance().m_gameState);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(GameObject.Find("sceneUI").activeSelf);
        Assert.Equal(5, PlayerPrefs.GetInt("step"));
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void MenuStepWaitsForItsLevelThenGuidesToTheButtonAndGivesItBack()
    {
        NewRun(true);
        GuideSystem.Instance().setStep(5);
        GuideSaveManager.Instance().saveStep();

        // Step 5 goes on at the main menu only once level 2 is the highest open (StateID max_level).
        NewRun(false);
        OpenMenu();
        Run("click " + Modes + "SceneButton", "wait 1", "click " + Back, "wait 1");
        Assert.Equal(5, GuideSystem.Instance().getStep());
        Assert.Null(UnityEngine.Object.FindObjectOfType<GuideCheck>());

        SaveManager.Instance.saveLevelStatus(1, 2);
        SaveManager.Instance.saveLevelStatus(2, 1);
        NewRun(false);
        OpenMenu();
        Run("click " + Modes + "SceneButton", "wait 1", "click " + Back, "wait 1");
        Transform button = GameObject.Find("SceneButton").transform;
        Assert.Same(GameObject.Find(Guide).transform, button.parent);
        Assert.Equal(Word(6), GameObject.Find(Guide + "/normalBoard/boardText").GetComponent<Text>().text);
        Assert.True(GameObject.Find(Guide + "/hand").activeSelf);

        Run("click " + Guide + "/SceneButton", "wait 1");
        Assert.Null(UnityEngine.Object.FindObjectOfType<GuideCheck>());
        Assert.Equal("Mode", button.parent.name);
        Assert.Equal(0, button.GetSiblingIndex());
        Assert.True(GameObject.Find("MainCanvas/AdventureMenu").activeSelf);
        Assert.Equal(7, PlayerPrefs.GetInt("step"));
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void AfterAnUpdateTheStepFollowsTheUnlockedLevel()
    {
        // A save of an older version with level 2 open: guide_compatible maps level 2 to StepID 5.
        NewRun(true);
        SaveManager.Instance.saveLevelStatus(1, 2);
        SaveManager.Instance.saveLevelStatus(2, 1);
        SaveManager.Instance.saveGameVersion("0.9.0");
        NewRun(false);
        Assert.Equal(5, GuideSystem.Instance().getStep());
        Assert.Equal(5, PlayerPrefs.GetInt("step"));
        Assert.Equal(FunctionSwitch.VERSION, SaveManager.Instance.loadGameVersion());
    }

    [Fact]
    public void BattleControlsOpenWithTheHighestLevelReached()
    {
        NewRun(true);
        SaveManager.Instance.saveLevelStatus(1, 2);
        SaveManager.Instance.saveLevelStatus(2, 1);
        StartLevel1();
        // item_1 needs level 2 (reached); the big skill needs level 3 (not reached).
        Assert.True(GameObject.Find(Joy + "/itemManager/item_1").GetComponent<Button>().interactable);
        Assert.True(ButtonUnblock.Instance().GetIsShow("item_1"));
        Assert.False(ButtonUnblock.Instance().GetIsShow("BigSkill"));
    }

    [Fact]
    public void DebugToolsStayOffAndCheatKeysDoNothingInARelease()
    {
        NewRun(true);
        Assert.False(Debug.isDebugBuild);
        Assert.False(FunctionSwitch.m_isDebug);

        // Help in the settings erases the save only in a debug build; the server line stays hidden.
        OpenMenu();
        Run("click " + Back, "click SettingPanelBoard(Clone)/bg/help");
        Assert.Equal(1, PlayerPrefs.GetInt("step"));
        Assert.False(GameObject.Find(Menu).transform.Find("ServerText").gameObject.activeSelf);

        StartLevel1();
        // The debug panel and the frame counter are not shown.
        Assert.False(GameObject.Find(Joy).transform.Find("FpsText").gameObject.activeSelf);
        Assert.Null(UnityEngine.Object.FindObjectOfType<DebugUIManager>());

        // The player's ActionManager (role 11) reads no cheat keys: no death, victory or next level.
        ActionManager player = UnityEngine.Object.FindObjectOfType<ActionManager>();
        Assert.Equal(11, player.m_RoleID);
        Assert.True(player.isActiveAndEnabled);
        Run("key o", "key v", "key n", "wait 2");
        Assert.NotEqual(GameDefine.RoleActionType.E_Dead, vp_GlobalEventReturn<GameDefine.RoleActionType>.Send(EventName.ROLESTATE));
        Assert.NotEqual(GameDefine.RoleActionType.E_Vectory, vp_GlobalEventReturn<GameDefine.RoleActionType>.Send(EventName.ROLESTATE));
        Assert.Equal("mini_1", SceneManager.GetActiveScene().name);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void ADevelopmentBuildsHelpWipesTheSaveAndItsSliderSetsTheDebugValue()
    {
        // A copy of the device setting that says development build.
        string device = System.IO.Path.Combine(TestPaths.NewSaveFolder(), "device.txt");
        System.IO.File.WriteAllText(device, System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "device.txt"))
            .Replace("developmentbuild=0", "developmentbuild=1"));
        Environment.SetEnvironmentVariable("GAME_DEVICE_FILE", device);
        try
        {
            NewRun(true);
            OpenMenu();
            Run("click " + Back, "click SettingPanelBoard(Clone)/bg/help");
            Assert.False(PlayerPrefs.HasKey("step"));

            // The debug panel's first slider scales the camera speed unit (DebugUIManager 1).
            BattleTests.StartLevel1();
            string panel = Joy + "/DebugPanel(Clone)/";
            float unit = UnityEngine.Object.FindObjectOfType<CameraRootController>().GetSpeedUnit();
            Run("drag " + panel + "Slider_1 20 0");
            Assert.Equal(0.7f, GameObject.Find(panel + "Slider_1").GetComponent<Slider>().value, 3);
            Assert.Equal(0.7f * unit, UnityEngine.Object.FindObjectOfType<CameraRootController>().CameraMoveSpeed, 3);
            Assert.Equal(0.7f * unit, float.Parse(GameObject.Find(panel + "DebugValue_1").GetComponent<Text>().text), 3);
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_DEVICE_FILE", null);
        }
    }
}

using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Starts the game as a first run does, on a fresh save folder: the title scene's TitleMain
/// initialises the player's data (TitleMain.initGameData), with the billing receiver beside it.
/// Restart() does the same on the kept save folder, as a later run of the program does.
/// </summary>
public static class FreshGame
{
    public static string SaveFolder;

    public static void Start()
    {
        SaveFolder = TestPaths.NewSaveFolder();
        Restart();
    }

    public static void Restart()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", SaveFolder);
        UnityEngine.Main.ResetWorld();
        // A new run of the program starts with the game's singletons unmade.
        ForgetInstance(typeof(GlobalLevelData), "m_instance");
        ForgetInstance(typeof(PopUiManager), "m_popUiManager");
        ForgetInstance(typeof(WeapoCompositionData), "m_instance");
        SdkManager.m_isFirstPay = true;
        // ... and the bounty attempts unread (SaveManager loads them once per run).
        SaveManager.Instance.GoldenTimesDict.Clear();
        // ... and without a server time (an earlier test's server may have answered one).
        GlobalData.isCurrentTime = false;
        TitleMain.m_isInit = true;
        UnityEngine.Main.Boot();
        UnityEngine.Main.RunFrames(2);
    }

    /// <summary>The title as a user starts it: after the warning screen, the agreement ticked on a
    /// first run, then a tap (TitleMain.StartGame): `loading`, then the main menu.</summary>
    public static void OpenMenu()
    {
        UnityEngine.Main.Execute("wait 6");
        if (GameObject.Find("TitleMain").transform.Find("UserInstructions").gameObject.activeSelf)
        {
            UnityEngine.Main.Execute("click TitleMain/TitleCanvas/MainPanel/Toggle");
            UnityEngine.Main.Execute("wait 1.5");
        }
        UnityEngine.Main.Execute("tap");
        for (int i = 0; i < 900 && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "MenuScene"; i++)
        {
            UnityEngine.Main.RunFrames(1);
        }
        UnityEngine.Main.RunFrames(5);
    }

    private static void ForgetInstance(Type type, string field)
    {
        type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>Gives one entry (gold, diamonds, item, weapon...) as a reward does.</summary>
    public static void Give(GameDefine.EN_ObjectType type, int id, int num)
    {
        GameDefine.ObjectInfo info = new GameDefine.ObjectInfo();
        info.objectType = type;
        info.objectId = id;
        info.objectNum = num;
        AddObjectManager.Instance.AddObjectByObjectInfo(info);
    }

    /// <summary>Runs frames until done() holds, 15 s at most (server answers arrive between frames).</summary>
    public static void RunFramesUntil(Func<bool> done)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(15);
        while (!done() && DateTime.UtcNow < end)
        {
            UnityEngine.Main.RunFrames(1);
            System.Threading.Thread.Sleep(5);
        }
    }

    /// <summary>Whether an object of that name is in the world (GameObject.Find would make a blank one).</summary>
    public static bool Exists(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<Transform>().Any(t => t.name == name);
    }
}

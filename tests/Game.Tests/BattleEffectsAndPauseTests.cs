using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static BattleTests;

// Hit effects, the last-bullet kill-cam and the pause panel, played from the adventure map as in
// BattleTests.
public class BattleEffectsAndPauseTests
{
    private static float Alpha(string path)
    {
        return GameObject.Find(path).GetComponent<Image>().color.a;
    }

    [Fact]
    public void BeingHitShowsTheSideMarkerAndLowHpPulsesTheScreenEdge()
    {
        StartLevel1();
        RunUntil(() => Hp() < 1000, 300);
        // Wave 1 stands ahead of the player: its hits show the middle marker, for 2 s.
        Assert.Equal(1f, Alpha(Joy + "/hitTips/middleTips"));
        Assert.All(new[] { "leftTwoTips", "leftOneTips", "rightOneTips", "rightTwoTips" }, m => Assert.Equal(0f, Alpha(Joy + "/hitTips/" + m)));
        Assert.Equal(0f, Alpha(Joy + "/hurtEffect"));

        // Below 30% HP the screen edge pulses.
        RunUntil(() => Hp() < 300, 9000);
        Run("frames 3");
        Assert.True(Alpha(Joy + "/hurtEffect") > 0f);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void LastKillFromAfarRidesTheCameraBehindTheBullet()
    {
        StartLevel1();
        Fire(4);
        Run("drag " + Joy + " -" + DragToSide + " 0");
        Fire(4);
        RunUntil(() => Enemy("enemy3").Loaded, 300);
        Run("drag " + Joy + " " + (2 * DragToSide) + " 0");
        Transform camera = Camera.main.transform;
        Vector3 place = camera.localPosition;
        for (int i = 0; i < 6 && Time.timeScale == 1f; i++)
        {
            Fire(1);
        }
        // The fatal shot on the last enemy, 19 away: slow motion, the camera far ahead of the player.
        Assert.Equal(0.2f, Time.timeScale);
        Assert.False(Enemy("enemy3").dead);
        Assert.True(camera.position.z > 0f, "camera " + camera.position);
        Run("wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Enemy("enemy3").dead);
        Assert.Equal(place, camera.localPosition);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void PausePanelStopsPlayAndSoundAndSetsTheSavedTouchSensitivity()
    {
        StartLevel1();
        string panel = "sceneUI/Canvas/pausePanel";
        Run("click " + Joy + "/pauseButton", "frames 2");
        GameObject board = GameObject.Find(panel);
        Assert.True(board.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioMusicManager.isPause);
        Assert.True(Camera.main.GetComponent<AudioSource>().mute);
        // The level's objectives (level 1: kill 2 enemies...).
        Assert.NotEqual("", TextOf(panel + "/missionManager/award_1/awardText"));

        // A new player's sensitivity is 0 (the camera keeps its 50): + three times and - once.
        Run("click " + panel + "/sensitivity/addButton", "click " + panel + "/sensitivity/addButton",
            "click " + panel + "/sensitivity/addButton", "click " + panel + "/sensitivity/minButton");
        CameraRootController view = GameObject.Find("Player/CameraRoot").GetComponent<CameraRootController>();
        Assert.InRange(view.CameraMoveSpeed, 1.99f, 2.01f);

        Run("click " + panel + "/exitGame", "frames 2");
        Assert.False(board.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioMusicManager.isPause);
        Assert.False(Camera.main.GetComponent<AudioSource>().mute);

        // Saved with the player's data when the battle ends (the player falls and takes no
        // revival): a later run reads it back.
        RunUntil(() => Object.FindObjectOfType<ReBornManager>() != null, 9000);
        Run("click ReBornPresent(Clone)/ReBorn/PanelBg/ImageBg/CloseButton", "frames 5");
        FreshGame.Restart();
        Assert.Equal(2, (int)PlayerDataManager.GetInstance().P_playerinfo.m_TouchSen);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }
}

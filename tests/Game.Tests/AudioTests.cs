using UnityEngine;
using Xunit;

// Audio — effects by id from allAudio on the AudioMgr, and the effects switch kept across a restart.
public class AudioTests
{
    [Fact]
    public void EffectPlaysByIdUntilTheSwitchTurnsEffectsOff()
    {
        FreshGame.Start();
        UnityEngine.Main.RunFrames(1);
        AudioSource source = AudioMusicManager.m_audiosourceObj;
        Assert.NotNull(source);

        AudioMusicManager.PlayEffectByID("UI_button");
        Assert.True(source.isPlaying);
        Assert.Equal("UI_button", source.clip.name);

        // The settings board's switch turns effects off; the player data is saved at a battle's end.
        FreshGame.OpenMenu();
        UnityEngine.Main.Execute("click TopCanvas/PanelTop/BackBtnImage");
        UnityEngine.Main.Execute("click SettingPanelBoard(Clone)/bg/musicEffect");
        PlayerDataManager.GetInstance().BattleOver();

        FreshGame.Restart();
        UnityEngine.Main.RunFrames(1);
        source = AudioMusicManager.m_audiosourceObj;
        AudioMusicManager.PlayEffectByID("UI_button");
        Assert.False(source.isPlaying);
        Assert.True(AudioMusicManager.IsEffectClose);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }
}

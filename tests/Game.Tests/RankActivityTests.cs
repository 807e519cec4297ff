using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 26: the PVP rank activity against the game server stand-in, which runs it (activities.txt)
// and keeps no ranks yet.
public class RankActivityTests : IClassFixture<GameServerFixture>
{
    [Fact]
    public void PvpActivityPanelWithEmptyServerAnswersShowsNoRankAndNoRewards()
    {
        FreshGame.Start();
        // A player registered by an earlier run; the start asks the server for the PVP activity.
        SaveManager.Instance.SaveUID(1001);
        PvpRankActivityManager.PvpActivity = null;
        FreshGame.Restart();
        FreshGame.RunFramesUntil(() => PvpRankActivityManager.PvpActivity != null);
        Assert.NotNull(PvpRankActivityManager.PvpActivity);
        Assert.True(PvpRankActivityManager.HasActiveEvent());

        // The PVP screen's event button (PVP_UI.OpenPvpEventPanel).
        PvpRankActivityManager.ShowActivityPanel();
        GameObject panel = GameObject.Find("PvpActivityPanel(Clone)");
        Transform reward1 = panel.transform.Find("Panel/Grid/Reward1");
        FreshGame.RunFramesUntil(() => !reward1.gameObject.activeSelf);

        Assert.False(reward1.gameObject.activeSelf);
        Assert.False(panel.transform.Find("Panel/Grid/Reward2").gameObject.activeSelf);
        Assert.Equal("无排名", panel.transform.Find("Panel/RankText").GetComponent<Text>().text);
        Assert.Equal("0", panel.transform.Find("Panel/ScoreText").GetComponent<Text>().text);
        Assert.Null(UnityEngine.Object.FindObjectOfType<SuccessBuyBorad>());

        // Closed, then opened again: the same panel comes back and asks again.
        UnityEngine.Main.Execute("click PvpActivityPanel(Clone)/Panel/CloseButton");
        Assert.False(panel.activeSelf);
        PvpRankActivityManager.ShowActivityPanel();
        Assert.True(panel.activeSelf);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<PvpEventPanelController>());
        UnityEngine.Main.RunFrames(30);
        Assert.Null(UnityEngine.Object.FindObjectOfType<SuccessBuyBorad>());
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }
}

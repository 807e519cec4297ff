using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Job 7 and 26 against the game server stand-in: naming and registration on the PVP screen, the
// matched 3v3 with its rewards and score, the division and rank after it.
public class PvpTests : IClassFixture<GameServerFixture>
{
    private const string Pvp = "MainCanvas/PVPCanvas/root/";

    private static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    private static void OpenPvpScreen()
    {
        FreshGame.OpenMenu();
        UnityEngine.Main.Execute("click MainCanvas/MainMenu/SelectMode/Mode/pvpEntranceButton");
        // The screen pings the server for its time first; the reply refreshes it.
        FreshGame.RunFramesUntil(() => GlobalData.isCurrentTime);
        UnityEngine.Main.Execute("wait 1");
    }

    [Fact]
    public void NewPlayerTakesANameIsRegisteredAndWinsAMatchedBattle()
    {
        FreshGame.Start();
        OpenPvpScreen();
        Assert.Equal("请输入名字!", Text(Pvp + "NamePanel/NameText"));

        // Matching without a name asks for one: the server suggests it, the board shows it.
        UnityEngine.Main.Execute("click " + Pvp + "RankPanel/MatchingButton");
        FreshGame.RunFramesUntil(() => FreshGame.Exists("NikeNameBoard(Clone)"));
        Assert.StartsWith("Player", Text("NikeNameBoard(Clone)/Board/NameInput/Text"));
        UnityEngine.Main.Execute("click NikeNameBoard(Clone)/Board/RandomButton");
        Assert.DoesNotContain("Player", Text("NikeNameBoard(Clone)/Board/NameInput/Text"));
        UnityEngine.Main.Execute("type NikeNameBoard(Clone)/Board/NameInput Hawk");
        UnityEngine.Main.Execute("click NikeNameBoard(Clone)/Board/ConfirmButton");
        UnityEngine.Main.RunFrames(1);
        Assert.False(FreshGame.Exists("NikeNameBoard(Clone)"));
        Assert.True(SaveManager.Instance.GetUIDBool());
        Assert.Equal("Hawk", Text(Pvp + "NamePanel/NameText"));

        // The matched 3v3: the server's match starts the PVP loading with the player's name.
        UnityEngine.Main.Execute("click " + Pvp + "RankPanel/MatchingButton");
        FreshGame.RunFramesUntil(() => SceneManager.GetActiveScene().name == "loading_PVP");
        UnityEngine.Main.RunFrames(2);
        Assert.Equal(GameDefine.PVP_MODE.P_matching, GlobalData.CurPvpMode);
        Assert.Equal("Hawk", Text("Loading_PVP/Panel/BlueImage/BluePanel1/Name"));
        ModeTests.RunUntil(() => SceneManager.GetActiveScene().name.StartsWith("mini_PVP") && EnemyBornManager.Instance != null, 900);
        UnityEngine.Main.Execute("wait 2");
        int gold = PlayerDataManager.GetInstance().GoldMoney;
        int honor = CurrencyManager.Instance.GetHonorNum();
        ModeTests.FireUntil(() => Object.FindObjectOfType<pvp_victory>() != null, 1500);
        UnityEngine.Main.Execute("wait 3");
        FreshGame.RunFramesUntil(() => PlayerDataManager.GetInstance().GoldMoney > gold);

        pvp_victory board = Object.FindObjectOfType<pvp_victory>();
        Assert.True(board.transform.Find("victoryBoard/AwardPanel").gameObject.activeSelf);
        Assert.Equal("积分: +100", board.transform.Find("victoryBoard/Score").GetComponent<Text>().text);
        // Rewards of the division of the new total (100 points: division 2).
        Assert.InRange(PlayerDataManager.GetInstance().GoldMoney - gold, PVP_points.Instance().getIntById("2", "gold_low"), PVP_points.Instance().getIntById("2", "gold_up") - 1);
        Assert.InRange(CurrencyManager.Instance.GetHonorNum() - honor, PVP_points.Instance().getIntById("2", "hornor_low"), PVP_points.Instance().getIntById("2", "hornor_up") - 1);

        // A later run: still registered, and the score moved the division.
        FreshGame.Restart();
        OpenPvpScreen();
        FreshGame.RunFramesUntil(() => Text(Pvp + "InfoPanel/Rank/Rank") == "1");
        Assert.Equal("Hawk", Text(Pvp + "NamePanel/NameText"));
        Assert.Equal(PVP_points.Instance().getById("2", "Division"), Text(Pvp + "InfoPanel/DivisionPanel/DivisionType"));
        Assert.Equal("100/" + PVP_points.Instance().getById("3", "total_point"), Text(Pvp + "InfoPanel/DivisionPanel/DivisionExperience"));
        // The server's ladder holds the player under the registered name.
        Assert.Equal("Hawk", Text(Pvp + "RankPanel/RankScroll/grid/PVP_RankItem(Clone)/nameText"));

        // The rank activity runs (the stand-in's activities.txt): its button shows, its panel
        // lists the player's rank and score; closed, it comes back on the next click.
        Assert.True(GameObject.Find(Pvp + "InfoPanel/PvpEventButton").activeSelf);
        UnityEngine.Main.Execute("click " + Pvp + "InfoPanel/PvpEventButton");
        FreshGame.RunFramesUntil(() => FreshGame.Exists("PvpActivityPanel(Clone)") && Text("PvpActivityPanel(Clone)/Panel/RankText") == "1");
        Assert.Equal("100", Text("PvpActivityPanel(Clone)/Panel/ScoreText"));
        UnityEngine.Main.Execute("click PvpActivityPanel(Clone)/Panel/CloseButton");
        Assert.Null(GameObject.Find("PvpActivityPanel(Clone)/Panel"));
        UnityEngine.Main.Execute("click " + Pvp + "InfoPanel/PvpEventButton");
        Assert.Single(Object.FindObjectsOfType<PvpEventPanelController>());
        Assert.NotNull(GameObject.Find("PvpActivityPanel(Clone)/Panel"));
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    /// <summary>
    /// From the start, an endless run from the endless screen: two waves down, then the player
    /// falls in a later one and declines the revive; the end board commits the run. Answers the
    /// wave reached as the end board shows it.
    /// </summary>
    internal static string EndlessRunToItsEnd()
    {
        FreshGame.Start();
        UnityEngine.Random.seed = 7;
        FreshGame.OpenMenu();
        UnityEngine.Main.Execute("click MainCanvas/MainMenu/SelectMode/Mode/InfiniteButton");
        UnityEngine.Main.Execute("wait 1");
        UnityEngine.Main.Execute("click MainCanvas/RankCanvas/root/notice/battleButton");
        ModeTests.RunUntil(() => SceneManager.GetActiveScene().name == "mini_endless" && EnemyBornManager.Instance != null, 900);
        UnityEngine.Main.Execute("wait 2");
        ModeTests.FireUntil(() => GameStatistics.GetKillEnemyCount() == 2, 300, true);
        // Crouched at his new place, only the shots at his head reach him.
        ModeTests.RunUntil(() => ModeTests.Board<ReBornManager>() != null, 15000);
        UnityEngine.Main.Execute("send ReBornPresent(Clone)/ReBorn ClickButton 0");
        return ModeTests.Board<SucessBoardManager2>().transform.Find("endCounts/shockWaveCount").GetComponent<Text>().text;
    }

    [Fact]
    public void EndlessRunPostsItsWaveToTheEndlessRankList()
    {
        NoticeBoardData.Instance.InfiniteRankData.Clear();
        string reached = EndlessRunToItsEnd();
        FreshGame.RunFramesUntil(() => NoticeBoardData.Instance.InfiniteRankData.Count == 1);

        // A later run asks for the list at the start; the endless screen shows the posted wave.
        FreshGame.Restart();
        FreshGame.OpenMenu();
        UnityEngine.Main.Execute("click MainCanvas/MainMenu/SelectMode/Mode/InfiniteButton");
        UnityEngine.Main.Execute("wait 1");
        Transform row = GameObject.Find("MainCanvas/RankCanvas/root/notice/scrollrect/grid/rankItem(Clone)").transform;
        Assert.Equal("1", row.Find("rankText").GetComponent<Text>().text);
        Assert.Equal(reached, "本次到达 : 第" + row.Find("scoreText").GetComponent<Text>().text + "波");
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }
}

// Job 31 for the rank commit: the game server stand-in down at the end of an endless run, then up.
public class RankResendTests
{
    [Fact]
    public void FailedEndlessCommitOffersTheResendBoardWhichPostsOnceTheServerIsBack()
    {
        NoticeBoardData.Instance.InfiniteRankData.Clear();
        string reached = PvpTests.EndlessRunToItsEnd();
        FreshGame.RunFramesUntil(() => FreshGame.Exists("CommitScore(Clone)"));
        Assert.True(FreshGame.Exists("CommitScore(Clone)"));
        Assert.False(FreshGame.Exists("LoadingBoard(Clone)"));
        Assert.Empty(NoticeBoardData.Instance.InfiniteRankData);

        using (new GameServerFixture())
        {
            UnityEngine.Main.Execute("click CommitScore(Clone)/Board/CommitButton");
            UnityEngine.Main.RunFrames(1);
            Assert.False(FreshGame.Exists("CommitScore(Clone)"));
            FreshGame.RunFramesUntil(() => NoticeBoardData.Instance.InfiniteRankData.Count == 1);
        }
        Assert.Equal(reached, "本次到达 : 第" + NoticeBoardData.Instance.InfiniteRankData[0].m_netScore + "波");
        Assert.False(FreshGame.Exists("CommitScore(Clone)"));
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }
}

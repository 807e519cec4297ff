using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// PVP against the game server stand-in: naming and registration on the PVP screen, the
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
        // An empty name is refused: the board stays and nothing is registered.
        UnityEngine.Main.Execute("type NikeNameBoard(Clone)/Board/NameInput");
        UnityEngine.Main.Execute("click NikeNameBoard(Clone)/Board/ConfirmButton");
        UnityEngine.Main.RunFrames(1);
        Assert.True(FreshGame.Exists("NikeNameBoard(Clone)"));
        Assert.False(SaveManager.Instance.GetUIDBool());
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
        // Three fighters a side: the player with two partners against three rivals, all in the field.
        Assert.Equal(3, PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.PlayerTeam].Count);
        Assert.Equal(3, PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.EnemyTeam].Count);
        Assert.Equal(5, Object.FindObjectsOfType<EnemyModel>().Count(e => e.Loaded));
        int gold = PlayerDataManager.GetInstance().GoldMoney;
        int honor = CurrencyManager.Instance.GetHonorNum();
        ModeTests.FireUntil(() => Object.FindObjectOfType<pvp_victory>() != null, 3000, true);
        // Won by kills before the clock ran out, the player's own among them.
        Assert.Equal(10, PVPGameStatistics.GetTeamKillNum(EnemyModel.E_PVP_TEAM.Player));
        Assert.True(PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.PlayerTeam][0].m_kill > 0);
        UnityEngine.Main.Execute("wait 3");
        FreshGame.RunFramesUntil(() => PlayerDataManager.GetInstance().GoldMoney > gold);

        // The board: the player's row, the score, and the rewards of the division of the new
        // total (100 points: division 2), fragments of a gun among them.
        pvp_victory board = Object.FindObjectOfType<pvp_victory>();
        Assert.Equal("Hawk", board.transform.Find("victoryBoard/Teammates/TeammatesItem0/name").GetComponent<Text>().text);
        Assert.Equal("10", board.transform.Find("victoryBoard/TeammatesAll/allnumber").GetComponent<Text>().text);
        Assert.True(board.transform.Find("victoryBoard/AwardPanel").gameObject.activeSelf);
        Assert.Equal("积分: +100", board.transform.Find("victoryBoard/Score").GetComponent<Text>().text);
        int goldWon = PlayerDataManager.GetInstance().GoldMoney - gold;
        int honorWon = CurrencyManager.Instance.GetHonorNum() - honor;
        Assert.InRange(goldWon, PVP_points.Instance().getIntById("2", "gold_low"), PVP_points.Instance().getIntById("2", "gold_up") - 1);
        Assert.InRange(honorWon, PVP_points.Instance().getIntById("2", "hornor_low"), PVP_points.Instance().getIntById("2", "hornor_up") - 1);
        Transform award = board.transform.Find("victoryBoard/AwardPanel/grid/pvpAward3");
        string fragment = award.Find("icon").GetComponent<Image>().sprite.name.Split('/').Last();
        Assert.Contains(fragment, new[] { "51102", "51202" });
        Assert.Equal("X5", award.Find("num").GetComponent<Text>().text);
        Assert.Equal(5, (int)WeapoCompositionData.Instance.GetDebris(int.Parse(fragment)));
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);

        // OK goes back to the menu; the PVP screen shows the new gold, score and rank, its honor
        // shop the new honor.
        UnityEngine.Main.Execute("click sceneUI/Canvas/resultSucess/pvp_victoryUi/victoryBoard/determineButton");
        ModeTests.RunUntil(() => SceneManager.GetActiveScene().name == "MenuScene", 900);
        UnityEngine.Main.RunFrames(5);
        UnityEngine.Main.Execute("click MainCanvas/MainMenu/SelectMode/Mode/pvpEntranceButton");
        UnityEngine.Main.Execute("wait 1");
        FreshGame.RunFramesUntil(() => Text(Pvp + "InfoPanel/Rank/Rank") == "1");
        Assert.Equal("100/" + PVP_points.Instance().getById("3", "total_point"), Text(Pvp + "InfoPanel/DivisionPanel/DivisionExperience"));
        Assert.Equal((gold + goldWon).ToString(), Text("TopCanvas/PanelTop/Gold/TextGold"));
        UnityEngine.Main.Execute("click " + Pvp + "InfoPanel/HonorShop");
        Assert.Equal((honor + honorWon).ToString(), Text("MainCanvas/PVPCanvas/HonorShopUI/Middile/HonorNum"));

        // A later run: the save keeps the rewards, still registered, and the score moved the division.
        FreshGame.Restart();
        Assert.Equal(gold + goldWon, PlayerDataManager.GetInstance().GoldMoney);
        Assert.Equal(honor + honorWon, CurrencyManager.Instance.GetHonorNum());
        Assert.Equal(5, (int)WeapoCompositionData.Instance.GetDebris(int.Parse(fragment)));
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

        // The activity the save names (1) has closed: the next start's menu shows its reward board,
        // whose get button grants the rewards once (pvp_rank_reward: 500 gold, 20 diamonds).
        string settings = System.IO.Path.Combine(System.AppContext.BaseDirectory, "server", "activities.txt");
        string running = System.IO.File.ReadAllText(settings);
        System.IO.File.WriteAllText(settings, running.Replace("pvp_rank_state=1", "pvp_rank_state=3"));
        try
        {
            FreshGame.Restart();
            // The title asks for the activity; its answer comes while the warning screen shows.
            FreshGame.RunFramesUntil(() => PvpRankActivityManager.PvpActivity.state == 3);
            FreshGame.OpenMenu();
            FreshGame.RunFramesUntil(() => FreshGame.Exists("PvpActiveRewardBoard(Clone)"));
            Assert.Equal("1", Text("PvpActiveRewardBoard(Clone)/Board/RankText"));
            Assert.Equal("X500", Text("PvpActiveRewardBoard(Clone)/Board/Grid/Reward1/numText"));
            int before = PlayerDataManager.GetInstance().GoldMoney;
            UnityEngine.Main.Execute("click PvpActiveRewardBoard(Clone)/Board/GetButton");
            Assert.False(FreshGame.Exists("PvpActiveRewardBoard(Clone)"));
            Assert.Equal(before + 500, PlayerDataManager.GetInstance().GoldMoney);
            FreshGame.Restart();
            FreshGame.OpenMenu();
            UnityEngine.Main.Execute("wait 2");
            Assert.False(FreshGame.Exists("PvpActiveRewardBoard(Clone)"));
        }
        finally
        {
            System.IO.File.WriteAllText(settings, running);
        }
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
        UnityEngine.Main.Execute("click ReBornPresent(Clone)/ReBorn/PanelBg/ImageBg/CloseButton");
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

// The rank commit: the game server stand-in down at the end of an endless run, then up.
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

/*
 * Drives a fresh game through FreshGame and scripted UI commands to check event tasks,
 * endless-wave rewards, a paid gift offer and chapter star chests. The tests assert on the
 * managers, the save and on-screen objects. The power-stage test writes a preference and then
 * calls Restart so the managers reload it. The UI steps find objects by their scene path, so
 * renaming an object in the hierarchy breaks them. Most tests end by requiring that no exception
 * was logged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The lottery's draw board, server-configured events (UDActMgr from the act data),
// chapter star chests, rank power-stage rewards, gift offers.
public class ActivityTests
{
    /// <summary>
    /// Path of an instantiated row in the wave-reward list; "(Clone)" is the suffix Unity gives to
    /// copies of a prefab.
    /// </summary>
    private const string PowerStageRow = "MainCanvas/RankCanvas/root/powerStage/scrollrect/grid/powerStageItem(Clone)";
    /// <summary>
    /// The chest and its detail page are siblings under the adventure menu's background, which is
    /// why the test can also reach the page through the chest's parent.
    /// </summary>
    private const string Chest = "MainCanvas/AdventureMenu/background/StarAward";
    private const string Page = "MainCanvas/AdventureMenu/background/StarAwardPg";

    [Fact]
    public void ActDataOpensTheEventAndItsTaskFollowsTheSave()
    {
        FreshGame.Start();
        // Mode 1 must resolve to act 1 with two tasks, the first starting in state 1, and the act
        // data must also place notice 2 on the open-notice list.
        UDAct act = UDActMgr.GetActByMode(1);
        Assert.NotNull(act);
        Assert.Equal(1, act.m_id);
        Assert.Equal(2, act.m_mission.m_tasks.Length);
        Assert.Equal(1, (int)act.m_mission.m_tasksStates[0]);
        Assert.Contains(UDActMgr.Instance.m_openNoticeList, n => n.m_id == 2);

        // Task 1 asks for adventure level 5 to be open.
        SaveManager.Instance.SetModeLevel(EN_MODETYPE.E_Adventure, 5, 2);
        // CheckActData re-evaluates the act against the save, then RefreshTaskState runs. The
        // expected outcome is that task 0 moves from 1 to 2, task 1 becomes 1, and 2 is written to
        // act 1's saved taskStates entry 0.
        UDActMgr.CheckActData(act);
        UDActMgr.Instance.RefreshTaskState();

        Assert.Equal(2, (int)act.m_mission.m_tasksStates[0]);
        Assert.Equal(1, (int)act.m_mission.m_tasksStates[1]);
        Assert.Equal(2, DefaultSave.Inst.AppendKey(1).AppendKey("taskStates").AppendKey(0).GetInt(0));
    }

    [Fact]
    public void PowerStageRewardIsGrantedOnceForAWaveReached()
    {
        FreshGame.Start();
        // An endless battle of an earlier run reached wave 7 (EnemyBornManager saves it).
        PlayerPrefs.SetInt("maxInfinite", 7);
        // Restart makes the managers read the preference written above; with 7 as the best wave,
        // stage 0 becomes claimable and stage 1 does not.
        FreshGame.Restart();
        Assert.Equal((int)EN_AWARDSTATE.e_CanGet, (int)RankManager.Instance.PowerStages[0].m_state);
        Assert.Equal((int)EN_AWARDSTATE.e_CanNotGet, (int)RankManager.Instance.PowerStages[1].m_state);

        // The endless board's wave rewards: the first row's get button, pressed twice.
        FreshGame.OpenMenu();
        UnityEngine.Main.Execute("click MainCanvas/MainMenu/SelectMode/Mode/InfiniteButton");
        UnityEngine.Main.Execute("wait 1");
        UnityEngine.Main.Execute("click MainCanvas/RankCanvas/root/powerStageButton");
        UnityEngine.Main.Execute("click " + PowerStageRow + "/GetButton");
        // The second press must not pay again: the fresh save ends with 500 gold, a single reward,
        // stage 0 saved as taken and stage 1 still out of reach.
        UnityEngine.Main.Execute("click " + PowerStageRow + "/GetButton");

        Assert.Equal(500, PlayerDataManager.GetInstance().GoldMoney);
        Assert.Equal((int)EN_AWARDSTATE.e_AlreadyGet, (int)SaveManager.Instance.LoadPowerStage()[0].m_state);
        Assert.Equal((int)EN_AWARDSTATE.e_CanNotGet, (int)SaveManager.Instance.LoadPowerStage()[1].m_state);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void NewbieGiftIsOfferedUntilItIsBoughtThroughThePaidSdkAnswer()
    {
        FreshGame.Start();
        // A fresh save is offered the newbie gift; after the paid purchase the same call returns
        // false.
        Assert.True(PopGiftManager.PopSingleGift(BuyManager.EN_KindType.e_NewBiePre, DataReportManager.EN_ITEMSOURCE.ITEM_MAINGIFT));

        // Makes the payment SDK answer as paid; it is switched back right after, so later
        // purchases in the same process are not paid automatically.
        AndroidJavaObject.AnswerPaidForTest(true);
        BuyManager.GetInstance().GoodBuy(BuyManager.EN_KindType.e_NewBiePre, DataReportManager.EN_ITEMSOURCE.ITEM_MAINGIFT);
        // Three frames let the paid answer arrive and the rewards land: 60 diamonds, 5000 gold and
        // three of item 401.
        UnityEngine.Main.RunFrames(3);
        AndroidJavaObject.AnswerPaidForTest(false);

        Assert.Equal(60, PlayerDataManager.GetInstance().Diamonds);
        Assert.Equal(5000, PlayerDataManager.GetInstance().GoldMoney);
        Assert.Equal(3, ItemManager.instance.getItemNumById(401));
        Assert.False(PopGiftManager.PopSingleGift(BuyManager.EN_KindType.e_NewBiePre, DataReportManager.EN_ITEMSOURCE.ITEM_MAINGIFT));
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void ChapterStarChestOpensAtFifteenStarsAndPaysItsDiamondsOnce()
    {
        FreshGame.Start();
        // Five levels with three stars each give the chapter 15 stars, which is the count the
        // chest needs.
        for (int level = 1; level <= 5; level++)
        {
            SaveManager.Instance.SetModeLevel(EN_MODETYPE.E_Adventure, level, 2);
            SaveManager.Instance.SetModeStar(EN_MODETYPE.E_Adventure, level, 3);
        }
        FreshGame.OpenMenu();
        UnityEngine.Main.Execute("click MainCanvas/MainMenu/SelectMode/Mode/SceneButton");
        UnityEngine.Main.Execute("wait 1");
        // The chest takes the chapter the map shows from the next refresh: the difficulty tab's.
        UnityEngine.Main.Execute("click MainCanvas/AdventureMenu/background/difficultyManager/simple");
        Transform chest = GameObject.Find(Chest).transform;
        GameObject page = chest.parent.Find("StarAwardPg").gameObject;
        Transform pageBoard = page.transform.Find("StarAwardPg");

        Assert.Equal("15/15", chest.Find("StarCount").GetComponent<Text>().text);
        // The chest's flag reads 1 before the claim and 2 after it. The receive button is pressed
        // twice yet diamonds stop at 20, so the reward is paid once.
        Assert.Equal(1, SaveManager.Instance.GetChapterDimandFlag(1));

        UnityEngine.Main.Execute("click " + Chest + "/Box");
        Assert.True(page.activeSelf);
        Assert.True(pageBoard.Find("BtnStatus/BeReceive").gameObject.activeSelf);
        UnityEngine.Main.Execute("click " + Page + "/StarAwardPg/BtnStatus/BeReceive");
        UnityEngine.Main.Execute("click " + Page + "/StarAwardPg/BtnStatus/BeReceive");

        Assert.Equal(20, PlayerDataManager.GetInstance().Diamonds);
        Assert.Equal(2, SaveManager.Instance.GetChapterDimandFlag(1));
        Assert.False(pageBoard.Find("BtnStatus/BeReceive").gameObject.activeSelf);
        // After the claim both the receive button and the chest's glow effect are off, and closing
        // the page must not switch the glow back on.
        Assert.False(chest.Find("Box/ef_baoxiang_texiao").gameObject.activeSelf);

        UnityEngine.Main.Execute("click " + Page + "/StarAwardPg/CloseButton");
        Assert.False(page.activeSelf);
        Assert.False(chest.Find("Box/ef_baoxiang_texiao").gameObject.activeSelf);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }
}

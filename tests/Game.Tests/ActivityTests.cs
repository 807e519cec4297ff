using UnityEngine;
using Xunit;

// Jobs 25-27: server-configured events (UDActMgr from the act data), rank power-stage rewards, gift
// offers and pushes.
public class ActivityTests
{
    [Fact]
    public void ActDataOpensTheEventAndItsTaskFollowsTheSave()
    {
        FreshGame.Start();
        UDAct act = UDActMgr.GetActByMode(1);
        Assert.NotNull(act);
        Assert.Equal(1, act.m_id);
        Assert.Equal(2, act.m_mission.m_tasks.Length);
        Assert.Equal(1, (int)act.m_mission.m_tasksStates[0]);
        Assert.Contains(UDActMgr.Instance.m_openNoticeList, n => n.m_id == 2);

        // Task 1 asks for adventure level 5 to be open.
        SaveManager.Instance.SetModeLevel(EN_MODETYPE.E_Adventure, 5, 2);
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
        FreshGame.Restart();
        Assert.Equal((int)EN_AWARDSTATE.e_CanGet, (int)RankManager.Instance.PowerStages[0].m_state);
        Assert.Equal((int)EN_AWARDSTATE.e_CanNotGet, (int)RankManager.Instance.PowerStages[1].m_state);

        PowerStageItem stage = new GameObject("Stage1").AddComponent<PowerStageItem>();
        stage.UpdateUI(RankManager.Instance.GetReward((int)RankManager.Instance.PowerStages[0].m_rewardID), 0);
        UnityEngine.Main.Execute("click Stage1/GetButton");
        UnityEngine.Main.Execute("click Stage1/GetButton");

        Assert.Equal(500, PlayerDataManager.GetInstance().GoldMoney);
        Assert.Equal((int)EN_AWARDSTATE.e_AlreadyGet, (int)SaveManager.Instance.LoadPowerStage()[0].m_state);
        Assert.Equal((int)EN_AWARDSTATE.e_CanNotGet, (int)SaveManager.Instance.LoadPowerStage()[1].m_state);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void NewbieGiftIsOfferedUntilItIsBoughtThroughThePaidSdkAnswer()
    {
        FreshGame.Start();
        Assert.True(PopGiftManager.PopSingleGift(BuyManager.EN_KindType.e_NewBiePre, DataReportManager.EN_ITEMSOURCE.ITEM_MAINGIFT));

        AndroidJavaObject.AnswerPaidForTest(true);
        BuyManager.GetInstance().GoodBuy(BuyManager.EN_KindType.e_NewBiePre, DataReportManager.EN_ITEMSOURCE.ITEM_MAINGIFT);
        UnityEngine.Main.RunFrames(3);
        AndroidJavaObject.AnswerPaidForTest(false);

        Assert.Equal(60, PlayerDataManager.GetInstance().Diamonds);
        Assert.Equal(5000, PlayerDataManager.GetInstance().GoldMoney);
        Assert.Equal(3, ItemManager.instance.getItemNumById(401));
        Assert.False(PopGiftManager.PopSingleGift(BuyManager.EN_KindType.e_NewBiePre, DataReportManager.EN_ITEMSOURCE.ITEM_MAINGIFT));
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }
}

/*
 * Lazily created singleton holding the player's ranking record and the wave-milestone award
 * stages, which are loaded and saved through SaveManager. PlayerRankData and PowerStages are null
 * until Load runs, so Init or Load must come first. A stage becomes collectable once the saved
 * maxInfinite value reaches its wave, is then adjusted against which weapons the player owns, and
 * is marked collected by GetPowerStage. Both the threshold refresh and GetPowerStage save the
 * stages at once. Random nicknames are built from surname and given-name tables, with the length
 * chosen by weight.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;

public class RankManager
{
    private static RankManager m_instance;
    private static readonly object lockHelper = new object();
    public static RankManager Instance
    {
         get
         {
             if (m_instance == null)
             {
                 // Double-checked locking: the second null test inside the lock stops two threads
                 // from each creating an instance.
                 lock (lockHelper)
                 {
                     if (m_instance == null)
                        m_instance = new RankManager();
                 }
             }
             return m_instance;
         }
    }

    private int[] m_arrayMinScore;
    private int[] m_arrayMaxScore;

    public RankData PlayerRankData;
    public List<RankData> EnemyRankDatas;
    public ST_POWERSTAGE[] PowerStages;

    public List<ST_NETRANKAWARD> m_netRankAwards;

    #region base function
    /// <summary>
    /// Load has to come first, because RandomBuildName writes into the PlayerRankData that Load
    /// creates. Save then stores any generated name.
    /// </summary>
    public void Init()
    {
        Load();
        RandomBuildName();
        Save();
    }
    public void Load()
    {
        PlayerRankData = SaveManager.Instance.LoadRankData();
        EnemyRankDatas = new List<RankData>();
        PowerStages = SaveManager.Instance.LoadPowerStage();
        // Starts empty, so GetRewardByID returns null after Load until entries are added.
        m_netRankAwards = new List<ST_NETRANKAWARD>();
        RefreshPowerStage(SaveManager.Instance.GetMaxScrollLevel("maxInfinite"));
    }
    public void CommitScore()
    {
        SaveManager.Instance.SaveMaxScrollLevelScore("maxInfinite", true);
    }
    public void UploadScore()
    {
        SaveManager.Instance.SaveMaxScrollLevelScore("maxInfinite", true);
    }

    public void PopSignName()
    {
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NikeName, true);
    }
    public void PopConnenctionFailure()
    {
        PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "网络连接错误！", false, 0, null);
    }
	public void RandomBuildName()
	{
        // Keeps an existing name and only generates one when none is stored; BuildAnotherName
        // below always replaces it.
        if(string.IsNullOrEmpty(PlayerRankData.m_nikeName))
        {
            PlayerRankData.m_nikeName = ComposeName().ToString();
        }
	}
	public void BuildAnotherName()
	{
        PlayerRankData.m_nikeName = ComposeName().ToString();
	}
    public void Save()
    {
        SaveManager.Instance.SaveRankData(PlayerRankData);
        SaveManager.Instance.SavePowerStage(PowerStages);
    }

    public void Reset()
    {
        Save();
    }
    #endregion

	#region 姓名生成
	/// <summary>
	/// Weighted pick of name length. The weights 30/40/30 total 100. A roll of 55 fails 55 &lt; 30,
	/// drops to 25, then passes 25 &lt; 40, which returns 3. Random.value can be exactly 1, giving
	/// a roll of 100 that passes no test and reaches the final return of 4.
	/// </summary>
	public int RandomNameCount()
	{
		int[] arrayKey = new int[]{ 2,3,4};
        float[] arrayRate = new float[]{ 30f, 40f, 30f };
		float rateTotal = 0;
		int i = 0;
		for (i = 0; i < arrayRate.Length; i++)
		{
			rateTotal += arrayRate[i];
		}
		float record = UnityEngine.Random.value * rateTotal;
		for(int j = 0; j < arrayRate.Length; j++)
		{
			if (record < arrayRate[j])
			{
				return arrayKey[j];
			}
			record -= arrayRate[j];
		}
		return arrayKey[arrayKey.Length -1];
	}
    public void GetSingleSurname(StringBuilder builder)
    {
        // The integer form of Random.Range excludes its maximum, so the id runs from 1 to num() -
        // 2.
        int random=(int)UnityEngine.Random.Range(1, name.Instance().num() - 1);
        builder.Append(name.Instance().getById(random.ToString(), "surname_single"));
    }
    public void GetDoubleSurname(StringBuilder builder)
    {
        int random = (int)UnityEngine.Random.Range(1, name.Instance().num() - 1);
        builder.Append(name.Instance().getById(random.ToString(), "surname_double"));
    }
	public bool RandomPassHalf()
    {
		return UnityEngine.Random.value >= 0.5f;
    }
    public void GetManName(StringBuilder builder)
    {
        int random = (int)UnityEngine.Random.Range(1, name.Instance().num() - 1);
        builder.Append(name.Instance().getById(random.ToString(), "name_man"));
    }
    public void GetWomanName(StringBuilder builder)
    {
        int random = (int)UnityEngine.Random.Range(1, name.Instance().num() - 1);
        builder.Append(name.Instance().getById(random.ToString(), "name_woman"));
    }
    public StringBuilder ComposeName()
    {
        int count = RandomNameCount();
        StringBuilder builder = new StringBuilder();
        // Length 2 builds a single surname plus one given part. Length 3 builds either a double
        // surname plus one part or a single surname plus two parts. Length 4 builds a double
        // surname plus two parts. Both given parts always come from the same gendered table.
        switch (count)
        {
            case 2:
                {
                    GetSingleSurname(builder);
                    if (RandomPassHalf())
                    {//男子名
                        GetManName(builder);
                    }
                    else
                    {//女子名
                        GetWomanName(builder);
                    }
                }
                break;
            case 3:
                {
                    if (RandomPassHalf())
                    {//姓:单 2，双 1
                        GetDoubleSurname(builder);
                        if (RandomPassHalf())
                        {//男子名
                            GetManName(builder);
                        }
                        else
                        {//女子名
                            GetWomanName(builder);
                        }
                    }
                    else
                    {
                        GetSingleSurname(builder);
                        if (RandomPassHalf())
                        {//男子名
                            GetManName(builder);
                            GetManName(builder);
                        }
                        else
                        {//女子名
                            GetWomanName(builder);
                            GetWomanName(builder);
                        }
                    }
                }
                break;
            case 4:
                {
                    GetDoubleSurname(builder);
                    if (RandomPassHalf())
                    {//男子名
                        GetManName(builder);
                        GetManName(builder);
                    }
                    else
                    {//女子名
                        GetWomanName(builder);
                        GetWomanName(builder);
                    }
                }
                break;
        }
        return builder;
    }

    #endregion

    #region reward
    public GameDefine.ObjectInfo[] GetReward(int confID)
    {
        return RewardManager.GetReward(confID);
    }
    
    public List<GameDefine.ObjectInfo> GetRewardByID(int id)
    {
        // Range check: a negative id, or one past the list end, returns null instead of throwing.
        if (id < m_netRankAwards.Count && id >= 0)
        {
            return m_netRankAwards[id].awards;
        }
        return null;
    }
    #endregion

    #region PowerStage
    public void ResetPowerStage()
    {
        for (int i = 0; i < PowerStages.Length; i++)
        {
            PowerStages[i].m_state = (int)EN_AWARDSTATE.e_CanNotGet;
            // Row ids in endless_reward are 1-based, so stage i reads row i + 1.
            int startIndex = endless_reward.Instance().getIntById((i + 1).ToString(), "reward_ID1");
            if (startIndex == -1)
            {
                PowerStages[i].m_rewardID = -1;
            }
            else
            {
                int endIndex = endless_reward.Instance().getIntById((i + 1).ToString(), "reward_ID2");
                // The integer Random.Range excludes its maximum, so the + 1 lets reward_ID2 itself
                // be picked. Bounds of 101 and 105 give any id from 101 to 105.
                PowerStages[i].m_rewardID = UnityEngine.Random.Range(startIndex, endIndex + 1);
            }
        }
    }
    //刷新奖励的状态
    public void RefreshPowerStage(int wave)
    {
        for (int i = 0; i < PowerStages.Length; i++)
        {
            // Only stages that have not been touched move up. Stages that are already collectable
            // or collected keep their state.
            if (PowerStages[i].m_wave <= wave)
            {
                if ((int)PowerStages[i].m_state == (int)EN_AWARDSTATE.e_CanNotGet)
                {
                    PowerStages[i].m_state = (int)EN_AWARDSTATE.e_CanGet;
                }
            }
        }
		// The weapon check runs before the save, so its state and reward changes are stored
		// together with the threshold changes.
		SpecialProccess ();
        SaveManager.Instance.SavePowerStage(PowerStages);
    }
    //以当前last最后一个奖励id
    public int GetIndex(int wave)
    {
        // Counts every stage whose wave is at or below the given one. Stage waves [5, 10, 20] with
        // wave 12 give 2.
        int last = 0;
        for (int i = 0; i < PowerStages.Length; i++)
        {
            if (PowerStages[i].m_wave <= wave)
            {
                last += 1;
            }
        }
        return last;
    }
	public void SpecialProccess()
	{
		for (int i = 0; i < PowerStages.Length; i++)
		{
			// A collected stage whose reward holds a weapon the player lacks becomes collectable
			// again.
			if((int)PowerStages[i].m_state == (int)EN_AWARDSTATE.e_AlreadyGet)
			{
				GameDefine.ObjectInfo[] temp = GetReward(PowerStages[i].m_rewardID);
				for(int j = 0;j<temp.Length;j++)
				{
					if(temp[j].objectType == GameDefine.EN_ObjectType.ObjectWeapen)
					{
						if(WeaponDataManager.instance.IsNoHaveGunById(temp[j].objectId))
						{
							PowerStages[i].m_state = (int)EN_AWARDSTATE.e_CanGet;
						}
					}
				}
			}else if((int)PowerStages[i].m_state != (int)EN_AWARDSTATE.e_AlreadyGet)
			{
				GameDefine.ObjectInfo[] temp = GetReward(PowerStages[i].m_rewardID);
				for(int j = 0;j<temp.Length;j++)
				{
					if(temp[j].objectType == GameDefine.EN_ObjectType.ObjectWeapen)
					{
						if(!WeaponDataManager.instance.IsNoHaveGunById(temp[j].objectId))
						{
							int id = endless_level_reward.Instance().getIntById(PowerStages[i].m_id.ToString(), "reward_ID2");
							if(id>0)
							{
								PowerStages[i].m_rewardID = id;
							}
						}
					}
				}					
			}
		}
	}

    public void GetPowerStage(int id)
    {
        for (int i = 0; i < PowerStages.Length; i++)
        {
            // Stages are matched by wave threshold, not by m_id. Only a collectable stage becomes
            // collected, but the save runs even when nothing matched.
            if (PowerStages[i].m_wave == id)
            {
                if ((int)PowerStages[i].m_state == (int)EN_AWARDSTATE.e_CanGet)
                {
                    PowerStages[i].m_state = (int)EN_AWARDSTATE.e_AlreadyGet;
                }
            }
        }
        SaveManager.Instance.SavePowerStage(PowerStages);
    }
    #endregion
}

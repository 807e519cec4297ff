/*
 * Holds the guide's condition state: three int flags persisted through GuideSaveManager, a bool
 * for mode selection kept only in memory, and three per-level name lists that record which scene
 * events have fired. GameStartInit loads the flags. Each setter sets one flag to state_true and
 * immediately saves all three. Query methods answer either from the lists or by asking the gun,
 * purchase, weapon, event and cover managers.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideStateManager
{
    protected static GuideStateManager m_Instance=null;
    /// <summary>
    /// These lists may hold duplicate names, since lookups only test for presence;
    /// LevelStartClearState empties all three.
    /// </summary>
    private List<string> JerricanBomb = new List<string>();
    private List<string> BillboardCanDrop = new List<string>();
    private List<string> EnemyDie = new List<string>();
    public int isLevelUpWpn { get; set; }       //是否开启武器升级
    public int isYetSendDiamond1 { get; set; }  //是否已经赠送钻石
    public int isLevelUpEquip { get; set; }
    public bool isSelectModeOver{ get; set;}     //是否已选择模式

    public static GuideStateManager Instance()
    {
        if (m_Instance == null)
        {
            m_Instance = new GuideStateManager();
        }
        return m_Instance;
    }

    public void GameStartInit() {
        GuideSaveManager.Instance().loadStateData();
    }

    public void setLevelUpWpnTrue() {
        isLevelUpWpn = GuideConst.state_true;
        // saveStateData writes all three flags, not just the one changed here.
        GuideSaveManager.Instance().saveStateData();
    }
    
    public void setYetSendDiamond1()
    {
        isYetSendDiamond1 = GuideConst.state_true;
        GuideSaveManager.Instance().saveStateData();
    }

    public void setLevelUpEquip()
    {
        isLevelUpEquip = GuideConst.state_true;
        GuideSaveManager.Instance().saveStateData();
    }



    public bool isHaveYellowAK() {
        if (GunDataManager.Instance.GetSameGun(1107) >= 1)
        {
            return true;
        }
        return false;
    }

    public bool isHaveYellowM82A1()
    {
		if (GunDataManager.Instance.GetSameGun(1208) >= 1)
		{
			return true;
		}
        return false;
    }

		public bool isHaveFQGift()
		{
			if (BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_FQGift))
			{
				return true;
			}
			return false;
		}

		public bool isHaveDRAGON()
		{
			if (BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_DRAGON))
			{
				return true;
			}
			return false;
		}

    public bool getIsWpnStar()
    {
        // Returns the negation of IsFirstStarAdvance.
        if (!WeaponDataManager.instance.IsFirstStarAdvance()) {
            return true;
        }
        return false;
    }

    public bool getIsHaveSnipe()
    {
        if (GunDataManager.Instance.IsHaveGunByType(GuideConst.wpn_snipe_type)) {
            return true;
        }
        return false;
    }

    //开始关卡，清空状态记录
    public void LevelStartClearState() {
        // Clearing at level start keeps names recorded in an earlier level from satisfying
        // conditions in this one; the method also resets GuideSystem.m_isNoFight to false.
        JerricanBomb.Clear();
        BillboardCanDrop.Clear();
        EnemyDie.Clear();
        GuideSystem.m_isNoFight = false;
    }

    //爆炸桶将要爆炸
    public void AddJerricanBomb(string name)
    {
        JerricanBomb.Add(name);
    }
    public bool isJerricanBomb(string name)
    {
        // A linear scan using string ==, which is ordinal and case sensitive; a null name matches
        // only a null entry.
        for (int i = 0; i < JerricanBomb.Count; i++)
        {
            if (JerricanBomb[i] == name)
            {
                return true;
            }
        }
        return false;
    }

    //广告牌将要掉下
    public void AddBillboardCanDrop(string name)
    {
        BillboardCanDrop.Add(name);
    }
    public bool isBillboardCanDrop(string name)
    {
        for (int i = 0; i < BillboardCanDrop.Count; i++)
        {
            if (BillboardCanDrop[i] == name)
            {
                return true;
            }
        }
        return false;
    }

    //敌人死光
    public void AddEnemyDie(string name)
    {
        EnemyDie.Add(name);
    }
    public bool isEnemyDie(string name) {
        for (int i = 0; i < EnemyDie.Count; i++)
        {
            if (EnemyDie[i] == name)
            {
                return true;
            }
        }
        return false;
    }

    //查询大招是否CD.  true=大招不可用，false=大招可用
    public bool isSkillCD() {
        // A returned 2.5 gives false and 0 gives true, so any positive value maps to false.
        if (vp_GlobalEventReturn<float>.Send(EventName.SKILL_CD) > 0f)
        {
            return false;
        }
        return true;
    }

    /**第一个掩体， 不能左移*/
    public bool canLeftCoverMove() {
		// curIndex 0 returns false; any other index, including an out-of-range one, returns true.
		return CoversManager.Instance.curIndex == 0 ? false : true;
	}

    public bool canRightCoverMove() {
		// With a list count of 5, index 4 returns false and indexes 0 to 3 return true. With a
		// count of 0 the last index is -1, so index 0 returns true.
		return CoversManager.Instance.curIndex == (CoversManager.Instance.GetPosListCount() - 1) ? false : true;
	}
}

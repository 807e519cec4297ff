/*
 * Decides and announces what a killed enemy drops. A SET_DROP_ITEM event reads the enemy's level
 * row to choose a drop table id, then rolls one item from up to ten weighted slots into EDropItem.
 * A NOTIFY_DROP event then sends that item, plus a kill or headshot reward, as DROPITEM global
 * events; in golden levels it only credits the item count under id 99999. SET_DROP_ITEM must
 * arrive before NOTIFY_DROP, because NotifyDrop reads m_eDropItem.
 */
using UnityEngine;

public class DropHand : MonoBehaviour
{
    private DropItem m_killItem;
    private DropItem m_headItem;
    private string drop_ID;
    private DropItem m_eDropItem;
    private DropItem m_eDropLuckyBag;

    private EnemyModel m_enemy;

    /// <summary>
    /// 怪物掉落ID
    /// </summary>
    public string Drop_ID
    {
        get { return drop_ID; }
        set { drop_ID = value; }
    }
    /// <summary>
    /// 敌人死亡掉落道具
    /// </summary>
    public DropItem EDropItem
    {
        set { m_eDropItem = value; }
        get { return m_eDropItem; }
    }
    /// <summary>
    /// 福袋掉落
    /// </summary>
    public DropItem EDropLuckyBag
    {
        set { m_eDropLuckyBag = value; }
        get { return m_eDropLuckyBag; }
    }
	// Use this for initialization
	void Awake () 
    {
        // Fixed one-unit items, ids 5001 and 5002, which NotifyDrop sends as the kill and headshot
        // drops.
        m_killItem = new DropItem();
        m_killItem.itemId = 5001;
        m_killItem.itemCount = 1;

        m_headItem = new DropItem();
        m_headItem.itemId = 5002;
        m_headItem.itemCount = 1;

        m_enemy = GetComponent<EnemyModel>();

        // Both events are keyed to the EnemyModel component fetched just above, and OnDestroy
        // unregisters them with that same target.
        vp_TargetEvent.Register(m_enemy, EventName.SET_DROP_ITEM, SetDropHand);
        vp_TargetEvent<int, DamageInfo>.Register(m_enemy, EventName.NOTIFY_DROP, NotifyDrop);
	}

    void OnDestroy()
    {
        vp_TargetEvent.Unregister(m_enemy, EventName.SET_DROP_ITEM, SetDropHand);
        vp_TargetEvent<int, DamageInfo>.Unregister(m_enemy, EventName.NOTIFY_DROP, NotifyDrop);
    }
    private void SetDropHand()
    {
        SetDropItem();
    }
    //设置掉落ID
    private void SetDropItem()
    {
        CSVReader LevelData = EnemyBornManager.Instance.LevelData;
        string levelId = m_enemy.Level_ID;
        // Golden levels whose saved version calls for the old config read drop_id_old. The
        // activity check below can still override either choice.
        if (GlobalLevelData.Instance.IsGolden() &&  SaveManager.Instance.UseOldVersionCfg(SaveManager.Instance.LoadOldVersion()))
        {
            drop_ID = LevelData.getById(levelId, "drop_id_old");
        }
        else
        {
            drop_ID = LevelData.getById(levelId, "drop_id");
        }

        //收集活动开启时使用活动掉落
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure && GlobalData.m_collectionActivityIsOpen
            && SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock(10))
        {
            // In adventure mode, with the collection activity open and level 10 of mode group 1
            // unlocked, the activity column replaces the id chosen above.
            drop_ID = LevelData.getById(levelId, "drop_id_active");            
        }

        m_eDropItem = new DropItem();

        // An id of "-1" stores item 9999 with count 0 and skips the roll, so NotifyDrop still has
        // an item to send.
        if (drop_ID == "-1")
        {
            m_eDropItem.itemId = 9999;
            m_eDropItem.itemCount = 0;
            return;
        }

        float dwTotalWeight = 0;

        // Sums drop_weight1 to drop_weight10, stopping at the first -1, which ends the list of
        // slots in use.
        for (int i = 1; i <= 10; i++)
        {
            float dwWeight = drop.Instance().getFloatById(drop_ID, "drop_weight" + i);

            if (dwWeight == -1.0f) break;

            dwTotalWeight += dwWeight;
        }

        float dwRand = UnityEngine.Random.Range(0.0f, 1.0f);

        float dwRandTemp = 0;
        for (int i = 1; i <= 10; i++)
        {
            float dwWeight = drop.Instance().getFloatById(drop_ID, "drop_weight" + i);

            if (dwWeight == -1.0f) 
                break;

            // Walks cumulative ranges. Weights 2, 3 and 5 give a total of 10 and the ranges [0,
            // 0.2), [0.2, 0.5) and [0.5, 1.0), so a roll of 0.37 picks slot 2 and reads drop_ID2
            // and drop_nub2.
            if (dwRand >= dwRandTemp / dwTotalWeight && dwRand < (dwRandTemp + dwWeight) / dwTotalWeight)
            {
                m_eDropItem.itemId = drop.Instance().getIntById(drop_ID, "drop_ID" + i);
                m_eDropItem.itemCount = drop.Instance().getIntById(drop_ID, "drop_nub" + i);

                // A negative count from the table is stored as 0.
                if ((int)m_eDropItem.itemCount <= -1)
                {
                    m_eDropItem.itemCount = 0;
                }
                break;
            }

            dwRandTemp += dwWeight;
        }
    }
    //设置福袋掉落
    private void SetDropLuckyBag()
    {
        // Same weighted roll as SetDropItem, but over the drop_bless table, using the drop_ID from
        // the enemy's row. The bag is first preset from row "1", slot 1, and keeps that item if no
        // slot matches.
        m_eDropLuckyBag = new DropItem();
        m_eDropLuckyBag.itemId = drop_bless.Instance().getIntById("1", "drop_ID" + 1);
        m_eDropLuckyBag.itemCount = drop_bless.Instance().getIntById("1", "drop_nub" + 1);
        string drop_bless_ID = enemy.Instance().getById(m_enemy.enemy_ID, "drop_ID");
        if (drop_bless_ID == "-1")
        {
            m_eDropLuckyBag = new DropItem();
            m_eDropLuckyBag.itemId = 9999;
            m_eDropLuckyBag.itemCount = 0;
            return;
        }

        float dwTotalWeight = 0;

        for (int i = 1; i <= 10; i++)
        {
            float dwWeight = drop_bless.Instance().getFloatById(drop_bless_ID, "drop_weight" + i);

            if (dwWeight == -1.0f) break;

            dwTotalWeight += dwWeight;
        }

        float dwRand = UnityEngine.Random.Range(0.0f, 1.0f);

        float dwRandTemp = 0;
        for (int i = 1; i <= 10; i++)
        {
            float dwWeight = drop_bless.Instance().getFloatById(drop_bless_ID, "drop_weight" + i);

            if (dwWeight == -1.0f) 
                break;

            if (dwRand >= dwRandTemp / dwTotalWeight && dwRand < (dwRandTemp + dwWeight) / dwTotalWeight)
            {
                m_eDropLuckyBag.itemId = drop_bless.Instance().getIntById(drop_bless_ID, "drop_ID" + i);
                m_eDropLuckyBag.itemCount = drop_bless.Instance().getIntById(drop_bless_ID, "drop_nub" + i);

                if ((int)m_eDropLuckyBag.itemCount <= -1)
                    m_eDropLuckyBag.itemCount = 0;
                break;
            }

            dwRandTemp += dwWeight;
        }
    }

    private void NotifyDrop(int iscrit, DamageInfo damage)
    {
        //黄金怪物死亡 特殊处理(不要掉落道具)
        if (GlobalLevelData.Instance.IsGolden())
        {
            // Golden levels only credit the rolled count and send GOLDEFFECTCREATE; no DROPITEM,
            // kill or headshot event follows.
            DropItemDataManger.Instance.AddDropRealItemNumByType(99999, 
                (int)m_eDropItem.itemCount);
            vp_TargetEvent<int>.Send(gameObject, EventName.GOLDEFFECTCREATE, (int)m_eDropItem.itemCount, vp_TargetEventOptions.DontRequireReceiver);
            return;
        }
		
        DamageInfo.DamageType type = damage.Type;
        // Items in the collection id range are credited under the save's collect drop id instead
        // of being dropped as themselves.
        if (CollectionManager.Instance.InDropIDRange(m_eDropItem.itemId))
        {
            vp_TargetEvent<int>.Send(gameObject, EventName.COLLECTITEMEFFECTCREATE, (int)m_eDropItem.itemCount, vp_TargetEventOptions.DontRequireReceiver);
            DropItemDataManger.Instance.AddDropRealItemNumByType(SaveManager.Instance.GetCollectDropID(), (int)m_eDropItem.itemCount);
        }
        else
        {
            vp_GlobalEvent<DropItem>.Send(EventName.DROPITEM, m_eDropItem);    //掉落道具
        }

        // Crit codes 2 and 3 take the headshot branch. Enemy types 8, 10 and 11 get neither the
        // kill item nor the headshot item on either branch.
        if ((iscrit == 3 || iscrit == 2) && m_enemy.enemy_type != 8 && m_enemy.enemy_type != 10 && m_enemy.enemy_type != 11)             //暴击
        {
            // An explosion kill with a crit code still yields the kill item, not the headshot
            // item.
            if (type == DamageInfo.DamageType.OilExplosion ||
                type == DamageInfo.DamageType.PlayerExplosion)
            {
                vp_GlobalEvent<DropItem>.Send(EventName.DROPITEM, m_killItem);     //击杀
            }
            else
            {
                vp_GlobalEvent<DropItem>.Send(EventName.DROPITEM, m_headItem);     //爆头
            }
        }
        else
        {
            //击杀
            //人质不掉落击杀金币
            if (m_enemy.enemy_type != 8 && m_enemy.enemy_type != 10 && m_enemy.enemy_type != 11)
            {
                vp_GlobalEvent<DropItem>.Send(EventName.DROPITEM, m_killItem);    
            }
        }
    }
}

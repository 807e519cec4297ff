/*
 * End screen for one endless-mode stage. Start finds the labels, bumps the scroll level count and
 * fills the score, headshot, combo, coin, diamond and stage texts. It then grants and lists the
 * rewards for the current EndlessNum and adds this run's kills and headshots to the saved and
 * daily data. Finally it saves, stops the music and reports the level. Timers call
 * InfiniteLevelEnd after 1.5 s and NextScene after 3 s. NextScene advances and saves EndlessNum,
 * resets the scroll count and loads the "loading" scene in Infinite mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;


public class EndlessSuccess : MonoBehaviour {
    private Text m_coinValue;
    private Text m_diamondValue;
    private Text m_currentScene;
    private Transform m_success_ScrollZ;
    private Text m_allCountT;
    private Text m_headCountT;
    private Text m_comboMaxT;

	// Use this for initialization
	void Start ()
    {
        m_allCountT = transform.Find("endCounts/allCount").GetComponent<Text>();
        m_headCountT = transform.Find("endCounts/headCount").GetComponent<Text>();
        m_comboMaxT = transform.Find("endCounts/comboMax").GetComponent<Text>();
       
        m_coinValue = transform.Find("passImg/goldImg/coin_value").GetComponent<Text>();
        m_diamondValue = transform.Find("passImg/diamondImg/diamond_value").GetComponent<Text>();
        m_currentScene = transform.Find("CurrentScene").GetComponent<Text>();
        m_success_ScrollZ = transform.Find("sucess_ScrollP/sucess_ScrollZ");

        //连续关卡数目始终加1
        GlobalLevelData.Instance.SetScrollLevelCount((ObscuredInt)((int)GlobalLevelData.Instance.GetScrollLevelCount() + 1));
        
        // Writes the diamond text from the e_diamond counter. ShowDropItem may overwrite it with
        // the reward entry for key 8888.
        showMoney();   

        showSucessBoard();
        //击杀数 和  爆头数 缓存获取  统一存储
        PlayerDataManager.GetInstance().P_gameData.m_KillNum += GameStatistics.GetKillEnemyCount();
        PlayerDataManager.GetInstance().P_gameData.m_HeadShootNum += GameStatistics.GetHitHeadCount();

        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_killNum, GameStatistics.GetKillEnemyCount());
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_headShoot, GameStatistics.GetHitHeadCount());

        SaveManager.Instance.SaveGameData(PlayerDataManager.GetInstance().P_gameData);
        vp_GlobalEvent<bool>.Send(EventName.MUSICSTOP, true);

        DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 
                                                5//关卡结束状态
                                               );
    }

    private void showMoney()
    {
           m_allCountT.text = string.Format("{0}",GlobalLevelData.Instance.GetEndLessScore());
           SaveManager.Instance.SaveMaxScrollLevelScore("maxInfinite",false);
           m_headCountT.text = string.Format("爆头 : {0}", EndlessCalculation.Instance.HeadCount);
           m_comboMaxT.text = string.Format("连杀 : {0}", EndlessCalculation.Instance.ComboMax);
           m_coinValue.text = GlobalLevelData.Instance.GetEndlessCoin().ToString();
        m_diamondValue.text = DropItemDataManger.Instance.GetDropItemNumByType(DropItemDataManger.EN_DropItemType.e_diamond).ToString();
        m_currentScene.text = GlobalLevelData.Instance.GetScrollLevelCount().ToString();
    }
    private void showSucessBoard()
    {
        ShowDropItem();
        // The 1.5 s and 3 s delays both count from now, so LevelEnd runs 1.5 s before NextScene.
        TimerUtil.In(1.5f,LevelEnd);
       
        TimerUtil.In(3f, NextScene);

    }

    private void LevelEnd()
    {
        GlobalLevelData.Instance.InfiniteLevelEnd();
    }

    private void NextScene()
    {
        GlobalData.LoadingImageId = LoadingImage.Background.Endless;
        // EndlessNum is incremented and saved before loading, so the next stage's ShowDropItem
        // reads the next reward row.
        GlobalLevelData.Instance.EndlessNum += 1;
        SaveManager.Instance.SaveEndlessNum((int)GlobalLevelData.Instance.EndlessNum);
        // The scroll level count goes back to 0 when leaving the stage.
        GlobalLevelData.Instance.SetScrollLevelCount((ObscuredInt) 0);
        AudioMusicManager.PlayEffectByID("UI_button");
        GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_Infinite);
        Application.LoadLevel("loading");
    }



    /// <summary>
    /// 显示掉落的本关物品
    /// </summary>
    private void ShowDropItem()
    {
        // Once EndlessNum exceeds the reward table's row count, no reward is granted and no item
        // tiles are built. With 10 rows, for example, EndlessNum 11 returns here.
        if ((int)GlobalLevelData.Instance.EndlessNum >  endless_level_reward.Instance().num())
        {
            return;
        }
        // The reward ID comes from the row keyed by EndlessNum as a string, in the "reward_ID"
        // column.
        int itemID = endless_level_reward.Instance().getIntById(GlobalLevelData.Instance.EndlessNum.ToString(),"reward_ID");
        GameDefine.ObjectInfo[] rewards = RankManager.Instance.GetReward(itemID);
        for (int i = 0; i < rewards.Length; i++)
        {
            // Each reward is both tallied in DropItemDataManger for display and granted through
            // AddObjectManager with the argument 12.
            DropItemDataManger.Instance.AddDropRealItemNumByType(rewards[i].objectId, rewards[i].objectNum);
            AddObjectManager.Instance.AddObjectByObjectInfo(rewards[i], 12);
        }

        Dictionary<int, DropItem> item = DropItemDataManger.Instance.GetItems();
        Dictionary<int, DropItem>.KeyCollection  keyCol = item.Keys;

        // Covers every entry in the real-item dictionary, not only the rewards just added.
        foreach (int key in keyCol)
        {
            // Key 8888 updates the diamond label instead of creating a tile.
            if (key == 8888)
            {
                m_diamondValue.text = item[key].itemCount.ToString();
            }
            else
            {
                // The tile prefab is loaded from Resources on each pass and parented under the
                // scroll content. The scale is then reset to one.
                GameObject  itemObject = Instantiate(Resources.Load("common/SucDropItem")) as GameObject;
                itemObject.transform.SetParent(m_success_ScrollZ);
                itemObject.transform.localScale = Vector3.one;
                Sprite icon = IconManager.Instance.GetSpriteOfItemByItemId(key);
                Image image =   itemObject.transform.Find("icon").GetComponent<Image>();
                image.sprite = icon;

                Sprite iconbg = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem,key);
                Image imageBg = itemObject.transform.Find("iconbg").GetComponent<Image>();
                imageBg.sprite = iconbg;

                string name = items.Instance().getById(key.ToString(), "items_name");
                Text text = itemObject.transform.Find("name").GetComponent<Text>();
                text.text = name;

                int num = item[key].itemCount;
                Text iteNum = itemObject.transform.Find("num").GetComponent<Text>();
                iteNum.text = num.ToString();

            }             
        }
        // Content width is 100 per dictionary entry, counting the 8888 entry as well. For example,
        // 3 entries give 300 by 120.
        m_success_ScrollZ.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(100 * (item.Count), 120);
    }

}

/*
 * Button handlers that start an adventure-mode level. StartLoading plays the current level;
 * NextLevelBattle first moves levelNum to nextLevelNum. Both note whether the level was already
 * completed (saved status 2), set the mode and record analytics. They then show the level's story
 * with a callback that loads the "loading" scene, and send guide events. For early levels they
 * also write PlayerPrefs markers so that a first start is reported once.
 */
using UnityEngine;


public class StartBattle : MonoBehaviour {

    #region 开始游戏

    /// <summary>
    /// 开始战斗后的调用
    /// </summary>
	public void StartLoading()
	{
        // 重置"游戏记录数据统计"政策
        GameStatistics.ResetData();

        AudioMusicManager.PlayEffectByID("UI_button");
        int[] tempStatues = SaveManager.Instance.loadLevelStatus();
        // levelNum is one-based, so level 3 reads status index 2.
        if (tempStatues[((int)GlobalLevelData.Instance.levelNum) - 1] == 2)
            GlobalLevelData.Instance.m_isfinishLevel = true;

        GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_Adventure);

        // First-play tracking applies only while this level is 5 or below and the unlocked level
        // is also 5 or below.
        if (GlobalLevelData.Instance.levelNum <= 5 && SaveManager.Instance.ModeGroup[(int)EN_MODETYPE.E_Adventure].GetUnlockLevel() <= 5)
        {
            // A marker of 0 means never started. Starting sets this level to 1 and every earlier
            // level to -1, so going back later is not reported as a first start. Example: a fresh
            // start of level 3 sets markers 1 and 2 to -1 and marker 3 to 1.
            if (PlayerPrefs.GetInt("event_level_record" + GlobalLevelData.Instance.levelNum, 0) == 0)
            {
                for (int i = 1; i <= GlobalLevelData.Instance.levelNum - 1; i++)
                {
                    PlayerPrefs.SetInt("event_level_record" + i, -1);
                }
                PlayerPrefs.SetInt("event_level_record" + GlobalLevelData.Instance.levelNum, 1);
                DataReportManager.instance.GameBeginTime = Time.time;

                // The second levelRecord argument depends on the UI root: 7 under sceneUI, 6
                // otherwise.
                if (transform.root.name == "sceneUI")
                {
                    DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 7);
                
                }
                else
                {
                    DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 6);
                
                }
            }
        }
        else
        {
            if (transform.root.name == "sceneUI")
            {
                DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 7);
            
            }
            else
            {
                DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 6);
            
            }
        }

        // The scene load lives in the story callback; the guide events and dot record below are
        // sent once ShowStory returns, not from that callback.
        SingletonCS<StoryManager>.Instance.ShowStory((int)GlobalLevelData.Instance.levelNum, () => {

            Application.LoadLevel("loading");
        
        });
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", (int)GuideManager.GuideType.GUIDE_NONE);
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "BattleButton");
        DataReportManager.instance.DotPointRecord(1);
    }


    /// <summary>
    /// 点击战斗按钮进入下一关
    /// </summary>
    public void NextLevelBattle()
    {
        DataReportManager.instance.DotPointRecord(5);

        int[] tempStatues = SaveManager.Instance.loadLevelStatus();
        // The finished check uses the next level, the one about to be played.
        int next = GlobalLevelData.Instance.nextLevelNum;
        GlobalLevelData.Instance.m_isfinishLevel = next > 0 && next <= tempStatues.Length && tempStatues[next - 1] == 2;

        // From here the next level is the current one, so the markers, records and story below all
        // use it.
        GlobalLevelData.Instance.levelNum = GlobalLevelData.Instance.nextLevelNum;
        GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_Adventure);
        DataReportManager.instance.LevelAction((int)GlobalLevelData.Instance.nextLevelNum, 1);

        if (GlobalLevelData.Instance.levelNum <= 5 && SaveManager.Instance.ModeGroup[(int)EN_MODETYPE.E_Adventure].GetUnlockLevel() <= 5)
        {
            if (PlayerPrefs.GetInt("event_level_record" + GlobalLevelData.Instance.levelNum, 0) == 0)
            {
                for (int i = 1; i <= GlobalLevelData.Instance.levelNum - 1; i++)
                {
                    PlayerPrefs.SetInt("event_level_record" + i, -1);
                }
                PlayerPrefs.SetInt("event_level_record" + GlobalLevelData.Instance.levelNum, 1);
                DataReportManager.instance.GameBeginTime = Time.time;
                // Unlike StartLoading, this path always reports 7, whatever the UI root.
                DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 7);
            }
        }
        else
        {
            DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 7);
        }


        SingletonCS<StoryManager>.Instance.ShowStory((int)GlobalLevelData.Instance.levelNum, () =>
        {
            Application.LoadLevel("loading");
        });
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", (int)GuideManager.GuideType.GUIDE_NONE);
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "BattleButton");
    }
	#endregion
}

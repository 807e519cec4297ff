/*
 * Fills a level's info board from the level table and save data. RefreshInfo first checks the
 * unlock conditions, then writes the title, the three mission texts and the two award values.
 * Awake caches the widgets by fixed hierarchy paths, so renaming a child under this board breaks
 * the lookups. Unmet unlock conditions are packed into the lock panel's three text slots, and a
 * gift button is shown only when the gift manager allows it. Star icons for the three missions are
 * driven from saved star counts and from per-level flags kept in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class InfoBoardManager : MonoBehaviour
{
    private Text m_infoText;
    private Text m_desText;
    private Text m_targetTextOne;
    private Text m_targetTextTwo;
    private Text m_targetTextThree;
    private Text m_expValue;
    private Text m_coinValue;
    private Image m_infoImage;
    private GameObject m_conditionLock;
    private Button m_mysterious;
    /// <summary>
    /// Mission star icons. Index 0 to 2 pairs with objective columns obj_1 to obj_3 and with the
    /// comma-separated flags saved under Star plus the level number.
    /// </summary>
    private GameObject[] m_targetStar = new GameObject[3] { null, null, null};
    private bool m_MysteriousStatus = true;
    
    void Awake()
    {
        m_conditionLock = transform.Find("levelLockPanel").gameObject;
        m_infoText = transform.Find("Title/info_text").gameObject.GetComponent<Text>();
        m_desText = transform.Find("Des").gameObject.GetComponent<Text>();
        m_targetTextOne = transform.Find("unlockInfo/target/missionOne/missionTextOne").gameObject.GetComponent<Text>();
        m_targetTextTwo = transform.Find("unlockInfo/target/missionTwo/missionTextTwo").gameObject.GetComponent<Text>();
        m_targetTextThree = transform.Find("unlockInfo/target/missionThree/missionTextThree").gameObject.GetComponent<Text>();
        m_expValue = transform.Find("unlockInfo/award/coinBoard/coinNumber").gameObject.GetComponent<Text>();
        m_coinValue = transform.Find("unlockInfo/award/expBoard/expNumber").gameObject.GetComponent<Text>();
        m_infoImage = transform.Find("info/info_image").gameObject.GetComponent<Image>();
        m_targetStar[0] = transform.Find("unlockInfo/target/missionOne/missionIcon").gameObject;
        m_targetStar[1] = transform.Find("unlockInfo/target/missionTwo/missionIcon").gameObject;
        m_targetStar[2] = transform.Find("unlockInfo/target/missionThree/missionIcon").gameObject;
        m_mysterious = transform.Find("unlockInfo/Mysterious").gameObject.GetComponent<Button>();
    }

    void OnEnable()
    {
        // The listener is added on each enable and removed in OnDisable, so repeated enable cycles
        // do not stack click handlers.
        m_mysterious.onClick.AddListener(() => ShowMysterious());
        // Visibility is checked again on every enable, not once in Awake.
        m_mysterious.gameObject.SetActive(PopGiftManager.Combination(PopGiftManager.Mysterious));
    }
    void OnDisable()
    {
        m_mysterious.onClick.RemoveAllListeners();
    }
    
    /// <summary>
    /// 刷新关卡信息
    /// </summary>
    /// <param name="levelNum">关卡数</param>
    public void RefreshInfo(int levelNum)
    {
        // Conditions are checked first. This step clears the lock panel itself, so no separate
        // reset is needed here.
        JudgeConditionFinish(levelNum);
        RefreshTitleInfo(levelNum);
        RefreshTargetInfo(levelNum);
        RefreshAwardInfo(levelNum);
    }

    /// <summary>
    /// 刷新关卡图片
    /// </summary>
    /// <param name="levelNum">关卡关数</param>
    private void RefreshTitleImage(int levelNum)
    {
        // The level table's image column gives a number that is appended to a sprite name. For
        // example, image 5 loads chapter/chapter_5.
        int imageNum = level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId(levelNum),"image");
        m_infoImage.sprite = IconManager.Instance.GetSpriteByImgName("chapter/chapter_"+imageNum);
    }

    /// <summary>
    /// 检查关卡解锁条件
    /// </summary>
    /// <param name="levelNum">关卡数</param>
    private void JudgeConditionFinish(int levelNum)
    {
        // Counts unmet conditions. Each unmet one is written into the next free slot: condition_1,
        // then condition_2, then condition_3.
        int opSegment = 0;
        // Starts hidden and empty, so a level whose conditions are all met shows no text left over
        // from a previous level.
        HideConditionLock();
        // Only table columns condition_2 through condition_4 are read.
        for (int i = 2; i <= 4; ++i)
        {
            // Type -1 ends the scan, so any conditions after the first -1 column are ignored.
            if ( level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId(levelNum), "condition_"+i+"_type") == -1)
                return;
            else if (level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId(levelNum), "condition_" + i + "_type") == 1)
            {
                int resultStatus = SaveManager.Instance.loadLevelStatusForLevel(level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId(levelNum), "condition_" + i + "_param"));
                // Status 2 is the FinishLevel value in LevelData.LevelStatus. Any other status
                // counts as not yet cleared.
                if (resultStatus != 2)
                {
                    opSegment += 1;
                    ShowConditionLock();
                    // The text says to clear that level to unlock it, numbered by slot. For
                    // example, if condition_2 is met and condition_3 is not, condition_3's text
                    // goes into slot 1 with the prefix 1.
                    transform.Find("levelLockPanel/condition_" + opSegment).GetComponent<Text>().text = opSegment + ".通关" + GlobalLevelData.Instance.GetLevel(level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId(levelNum), "condition_" + i + "_param") ) + "解锁";
                }
            }
            else if (level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId(levelNum), "condition_" + i + "_type") == 2)
            {
                int needLevel = level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId(levelNum), "condition_" + i + "_param");
                // Only a player level strictly below the required level locks. Reaching the level
                // exactly counts as met.
                if (PlayerDataManager.GetInstance().GetPlayerLevel() < needLevel)
                {
                    opSegment += 1;
                    ShowConditionLock();
                    transform.Find("levelLockPanel/condition_" + opSegment).GetComponent<Text>().text = opSegment + ".主角等级达到" + level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId(levelNum), "condition_" + i + "_param") + "级";
                }
            }
            else if (level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId(levelNum), "condition_" + i + "_type") == 3)
            {
                int haveStarNum = SaveManager.Instance.GetAllStarCount();
                int needStarNum = level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId(levelNum), "condition_" + i + "_param");
                // Compares the total stars across all levels, not the stars earned on this level.
                if (haveStarNum < needStarNum)
                {
                    opSegment += 1;
                    ShowConditionLock();
                    transform.Find("levelLockPanel/condition_" + opSegment).GetComponent<Text>().text = opSegment + ".获得星星总数达到" + level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId(levelNum), "condition_" + i + "_param") + "颗";
                }
            }
        }
    }

    public void HideConditionLock()
    {
        m_conditionLock.SetActive(false);
        // All three slots are cleared because a level with fewer unmet conditions would otherwise
        // keep older text in the higher slots.
        for (int i = 1;i<=3;++i)
        {
            transform.Find("levelLockPanel/condition_" +i).GetComponent<Text>().text = string.Empty;
        }
    }

    private void ShowConditionLock()
    {
        m_conditionLock.SetActive(true);
    }

    /// <summary>
    /// 刷新关卡标题信息
    /// </summary>
    /// <param name="levelNum">关卡数</param>
    private void RefreshTitleInfo(int levelNum)
    {
        // Broadcasts the chapter page computed for this level on the CURCHAPTER event.
        vp_GlobalEvent<int>.Send(EventName.CURCHAPTER, GlobalLevelData.Instance.GetLevelPageEx(levelNum));//当前章节
        m_infoText.text = level.Instance().getById(GlobalLevelData.GetAdventrureLevelId(levelNum),"name");
        m_desText.text = level.Instance().getById(GlobalLevelData.GetAdventrureLevelId(levelNum), "describe");

    }

    /// <summary>
    /// 刷新关卡目标信息
    /// </summary>
    /// <param name="levelNum">关卡数</param>
    private void RefreshTargetInfo(int levelNum)
    {
        // Mission texts come from MissionInfo by objective index 1 to 3.
        m_targetTextOne.text = MissionInfo.GetMissionInfo(levelNum, 1);
        m_targetTextTwo.text = MissionInfo.GetMissionInfo(levelNum, 2);
        m_targetTextThree.text = MissionInfo.GetMissionInfo(levelNum, 3);
    }

    /// <summary>
    /// 刷新关卡奖励信息
    /// </summary>
    /// <param name="levelNum">关卡数</param>
    private void RefreshAwardInfo(int levelNum)
    {
        // Award index 1 goes to m_expValue and award index 2 goes to m_coinValue.
        m_expValue.text = MissionInfo.GetMissonAward(levelNum, 1).ToString();
        m_coinValue.text = MissionInfo.GetMissonAward(levelNum, 2).ToString();
    }


    /// <summary>
    /// 刷新星星
    /// </summary>
    private void RefreshStar(int levelNum)
    {
        int[] starNum = SaveManager.Instance.loadLevelStar();
        // levelNum is 1-based, so level 1 reads element 0 of the saved star array.
        int haveStarNum = starNum[levelNum - 1];

        // A level that already has all three stars keeps its icons as they are.
        if (haveStarNum != 3)
        {
            int[] objType = new int[3];
            float[] objValue = new float[3];
            for (int i = 0; i < 3; i++)
            {
                // Objective types and thresholds are needed to test the missions again against the
                // latest battle statistics.
                objType[i] = level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId(levelNum), "obj_" + (i + 1) + "_type");
                objValue[i] = level.Instance().getFloatById(GlobalLevelData.GetAdventrureLevelId(levelNum), "obj_" + (i + 1) + "_param");
            }

            //有本关战斗统计数据
            if (GameStatistics.LoadLevelData(levelNum))
            {
                // Saved flags are a comma-separated string such as 1,0,1, with one digit per
                // mission.
                string starData = PlayerPrefs.GetString("Star" + levelNum);
                if (!string.IsNullOrEmpty(starData))
                {
                    List<int> originStar = new List<int>();
                    // Each run of digits becomes one entry, so 1,0,1 parses to [1, 0, 1].
                    foreach (Match m in Regex.Matches(starData, @"\d+"))
                        originStar.Add(int.Parse(m.Value));

                    bool oldResultFinish = true;
                    //判断是否全部完成过
                    for (int i = 0; i < originStar.Count; i++)
                    {
                        if (originStar[i] == 0)
                        {
                            oldResultFinish = false;
                        }
                    }
                    // Every mission was done before, so all icons light without testing again.
                    if (oldResultFinish)
                    {
                        for (int i = 0; i < m_targetStar.Length; i++)
                        {
                            m_targetStar[i].SetActive(true);
                        }
                    }
                    else
                    {
                        // Earned stars are kept: a mission already flagged 1 stays lit and only
                        // the zero entries are tested again. For example, saved 1,0,0 with mission
                        // 2 now met saves 1,1,0.
                        int[] saveStar = new int[3];
                        for (int i = 0; i < originStar.Count; i++)
                        {
                            if (originStar[i] == 0)
                            {
                                m_targetStar[i].SetActive(MissionInfo.isFinishMission(objType[i], objValue[i]));
                            }
                            else
                            {
                                m_targetStar[i].SetActive(true);
                            }
                            // The flag is read back from activeInHierarchy, so it is 1 only while
                            // the icon and all its parents are active.
                            saveStar[i] = m_targetStar[i].activeInHierarchy == false ? 0 : 1;
                        }
                        PlayerPrefs.SetString("Star" + levelNum, saveStar[0] + "," + saveStar[1] + "," + saveStar[2]);
                    }
                }// 第一次保存星星
                else
                {
                    // No saved string exists yet, so all three missions are tested and their first
                    // flags are stored.
                    int[] saveStar = new int[3];
                    for (int i = 0; i < m_targetStar.Length; i++)
                    {
                        m_targetStar[i].SetActive(MissionInfo.isFinishMission(objType[i], objValue[i]));
                        saveStar[i] = m_targetStar[i].activeInHierarchy == false ? 0 : 1;
                    }
                    PlayerPrefs.SetString("Star" + levelNum, saveStar[0] + "," + saveStar[1] + "," + saveStar[2]);
                }
                //清空数据
                GameStatistics.ResetData();
            }
            //直接选关且未通关
            else
            {
                // Without battle statistics, the saved count lights the first icons in order. For
                // example, 2 stars lights icons 0 and 1 and leaves icon 2 off.
                for (int i = 0; i < m_targetStar.Length; i++)
                {
                    m_targetStar[i].SetActive(false);
                }
                for (int i = 0; i < haveStarNum; i++)
                {
                    m_targetStar[i].SetActive(true);
                }
            }
        }
    }
  
    /// <summary>
    /// 显示神秘天降
    /// </summary>
    private void ShowMysterious()
    {
        // Plays the button sound, then pops the Mysterious gift tagged with the level item source.
        AudioMusicManager.PlayEffectByID("UI_button");
        PopGiftManager.PopMultipleGift(PopGiftManager.Mysterious,DataReportManager.EN_ITEMSOURCE.ITEM_LEVEL);
    }
}

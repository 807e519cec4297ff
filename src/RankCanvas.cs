/*
 * Runs the endless-mode ranking screen. It finds its buttons and labels under fixed child paths
 * and shows the player's name and best saved score. It fills a grid with one cloned row for each
 * entry of NoticeBoardData's leaderboard list, and puts the player's own entry into the slot of
 * the first row whose score the player meets or beats. Data is refreshed on every enable and on
 * each player-data-change event. Rows are built once in Start and then reused. The buttons open
 * the rule panel, the award panel or the naming dialog, or load the endless battle.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class RankCanvas : MonoBehaviour 
{
    private const int RankShowCount = 20;

    private UnityEngine.UI.Button m_RuleBut;
    private UnityEngine.UI.Button m_NameButton;
    private UnityEngine.UI.Button m_powerStageButton;
    private UnityEngine.UI.Button m_battleButton;
    private UnityEngine.UI.Button m_continueButton;
    private UnityEngine.UI.Button m_firstBattleButton;

    private UnityEngine.UI.GridLayoutGroup m_verticalGrid;

    private RankItem m_rankItem;
    private GameObject m_powerStage;
    private GameObject m_marchInfo;
    


    private UnityEngine.UI.Text m_ruleDescText;
    private UnityEngine.UI.Text m_scoreText;
    private UnityEngine.UI.Text m_selfscoreText;
    private UnityEngine.UI.Text m_playerNickNameText;

    /// <summary>
    /// Row views, kept in the same index order as EnemyRankDatas so that both can be walked with
    /// one index.
    /// </summary>
    private List<RankItem> m_rankList = new List<RankItem> ();
    private List<RankData> EnemyRankDatas;
   
    /// <summary>
    /// Slot in the list where the player's own entry is shown; -1 when the best score is below
    /// every listed score, and then the player gets no row.
    /// </summary>
    private int m_index = -1;
    private int MaxScore;

    /// <summary>
    /// Player's own row data, rebuilt by RefreshMyRank. When no slot matches, it keeps its previous
    /// value.
    /// </summary>
    private RankData m_myRank = new RankData ();

    /// <summary>
    /// Each Find path must exist in the prefab; a missing child makes GetComponent fail here,
    /// before any listener is wired.
    /// </summary>
    private void Awake()
    {
        m_RuleBut = this.transform.Find("root/RuleBut").GetComponent<UnityEngine.UI.Button>();
        m_NameButton = this.transform.Find("root/name/NameButton").GetComponent<UnityEngine.UI.Button>();
        m_powerStageButton = this.transform.Find("root/powerStageButton").GetComponent<UnityEngine.UI.Button>();
        m_battleButton = this.transform.Find("root/notice/battleButton").GetComponent<UnityEngine.UI.Button>();
        m_continueButton = this.transform.Find("root/notice/continueButton").GetComponent<UnityEngine.UI.Button>();
        m_firstBattleButton = this.transform.Find("root/notice/firstBattleButton").GetComponent<UnityEngine.UI.Button>();

        m_powerStage = this.transform.Find("root/powerStage").gameObject;
        m_marchInfo = this.transform.Find("root/marchInfo").gameObject;

        m_ruleDescText = m_marchInfo.transform.Find("ruleDesc/scrollrect/Text").GetComponent<UnityEngine.UI.Text>();
        m_scoreText = this.transform.Find("root/highestScore/scoreText").GetComponent<UnityEngine.UI.Text>();
        m_selfscoreText = this.transform.Find("root/notice/selfRankItem/scoreText").GetComponent<UnityEngine.UI.Text>();
        m_playerNickNameText = this.transform.Find("root/name/nameText").GetComponent<UnityEngine.UI.Text>();
      
        m_verticalGrid = this.transform.Find("root/notice/scrollrect/grid").GetComponent<UnityEngine.UI.GridLayoutGroup>();
        m_rankItem = m_verticalGrid.transform.Find("rankItem").GetComponent<RankItem>();
        // The template row is hidden and only cloned. Each clone is activated on its own, so the
        // template never shows as an empty row.
        m_rankItem.gameObject.SetActive(false);
    }

	// Use this for initialization
	void Start () 
    {
        m_marchInfo.SetActive(false);
        CreatehRank();
	}
	
	

    /// <summary>
    /// Listeners are added on each enable and all of them are removed in OnDisable, so repeated
    /// show/hide cycles never stack duplicate handlers.
    /// </summary>
    void OnEnable()
    {
        m_RuleBut.onClick.AddListener(OpenMarchInfo);

        m_NameButton.onClick.AddListener(ChangeNickName);
        m_powerStageButton.onClick.AddListener(ShowPowerStage);
        m_battleButton.onClick.AddListener(()=>
            {
                GotoBattle();
            });
        m_continueButton.onClick.AddListener(()=>
            {
            });

        m_firstBattleButton.onClick.AddListener(GotoBattle);
      
        vp_TargetEvent.Register(this.transform, EventName.MAINMENUBACK, OnBackMain);
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, RefreshUI);
        // Sends tag 2 while the screen is active; OnDisable sends -1 to clear it.
        vp_GlobalEvent<int>.Send(EventName.MODEMAINTAG, 2);

        RefreshUI();
    }
    void OnDisable()
    {
        m_RuleBut.onClick.RemoveAllListeners();
        m_NameButton.onClick.RemoveAllListeners();
        m_powerStageButton.onClick.RemoveAllListeners();
        m_battleButton.onClick.RemoveAllListeners();
        m_continueButton.onClick.RemoveAllListeners();
        m_firstBattleButton.onClick.RemoveAllListeners();
        vp_TargetEvent.Unregister(this.transform, EventName.MAINMENUBACK, OnBackMain);
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, RefreshUI);
        vp_GlobalEvent<int>.Send(EventName.MODEMAINTAG, -1);
    }

    /// <summary>
    /// With a known player name this only redraws the label; with no name it asks RankManager to
    /// open the naming popup.
    /// </summary>
    void ChangeNickName()
    {
        if(!string.IsNullOrEmpty(GlobalData.m_playername))
        {
            RefreshName();
        }
        else
        {
            RankManager.Instance.PopSignName();
        }
    }

    void ShowPowerStage()
    {
        m_powerStage.SetActive(true);
    }
    private void OnBackMain()
    {
        MainFunc.back();
    }

    public void OpenMarchInfo()
    {
        DataReportManager.instance.RecordFightButton("赛事规则");
        AudioMusicManager.PlayEffectByID("UI_button");
        m_marchInfo.SetActive(true);
        // The rule text is re-read from PVP_RankManager each time the panel opens.
        m_ruleDescText.text = PVP_RankManager.Instance.m_marchRule;
    }
    void GotoBattle()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_Infinite);
        // Reads the saved maxInfinite value, adds one, passes it to GetEndlessLevel and stores
        // that result minus one. For example, a saved 9 stores GetEndlessLevel(10) - 1.
        GlobalLevelData.Instance.SetScrollLevelCount((int)(GlobalLevelData.Instance.GetEndlessLevel(SaveManager.Instance.GetMaxScrollLevel("maxInfinite") + 1) - 1));

        //大数据统计:无尽模式开启次数统计
        UDActMgr.Instance.StatisticsData(EN_CDTYPE.joinEndless, 1);

        // Scene switch; the battle mode and level count set above must be stored before this call.
        Application.LoadLevel("loading");
    }
    /// <summary>
    /// Order matters. RefreshMyRank copies the player name from the label, so RefreshName goes
    /// first, and it compares against MaxScore, so RefreshLocalScore goes second.
    /// </summary>
    void RefreshUI()
    {
        RefreshName();
        RefreshLocalScore();
        RefreshRank();
    }
    void RefreshLocalScore()
    {
        MaxScore = SaveManager.Instance.GetMaxScrollLevel("maxInfinite");
        m_scoreText.text = MaxScore.ToString();
        m_selfscoreText.text = MaxScore.ToString();
    }
        
    /// <summary>
    /// True as soon as any stage is collectable; an empty stage array gives false.
    /// </summary>
    bool CanGetAward()
    {
        for (int i = 0; i < RankManager.Instance.PowerStages.Length; i++)
        {
            if((int)RankManager.Instance.PowerStages[i].m_state == (int)EN_AWARDSTATE.e_CanGet)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// True only when every stage is already collected; an empty stage array gives true.
    /// </summary>
    bool IsGetAllAwardOver()
    {
        for (int i = 0; i < RankManager.Instance.PowerStages.Length; i++)
        {
            if((int)RankManager.Instance.PowerStages[i].m_state != (int)EN_AWARDSTATE.e_AlreadyGet)
            {
                return false;
            }
        }
        return true;
    }


    void RefreshName()
    {
        if(!string.IsNullOrEmpty(GlobalData.m_playername))
        {
            m_playerNickNameText.text = GlobalData.m_playername;
        }
        else
        {
            m_playerNickNameText.text = "未获取到!";
        }
    }
    /// <summary>
    /// Reuses existing rows by index and feeds each one either the player's entry or the
    /// leaderboard entry at the same position. It expects the list to hold at least as many entries
    /// as there are rows.
    /// </summary>
    void RefreshRank()
    {
        RefreshCurRank();
        for (int i = 0; i < m_rankList.Count; i++)
        {
            if (i == m_index)
            {
                m_rankList[i].UpdateUI(m_myRank);
            }
            else
            {
                m_rankList[i].UpdateUI(EnemyRankDatas[i]);
            }
        }
    }
    /// <summary>
    /// Destroys any earlier rows, then clones one row per leaderboard entry.
    /// </summary>
    void CreatehRank()
    {
       
        if (m_rankList!=null || m_rankList.Count > 0)
        {
            for (int i = 0; i < m_rankList.Count; i++)
            {
                GameObject.Destroy(m_rankList[i].gameObject);
            }
            m_rankList.Clear();
        }

        RefreshCurRank();

        GameObject itemObj = null;
        for (int i = 0; i < EnemyRankDatas.Count; i++)
        {
            itemObj = (GameObject)GameObject.Instantiate(m_rankItem.gameObject);
            itemObj.SetActive(true);
            RankItem item = itemObj.GetComponent<RankItem>();
            // Parenting first and then resetting the local transform keeps each clone at neutral
            // position, rotation and scale, so the grid layout alone decides where it sits.
            itemObj.transform.SetParent(m_verticalGrid.transform);
            itemObj.transform.localPosition = Vector3.zero;
            itemObj.transform.localEulerAngles = Vector3.zero;
            itemObj.transform.localScale = Vector3.one;

            // The player's entry takes the matched slot in place of the leaderboard entry there,
            // so that entry is not shown.
            if (i == m_index)
            {
                item.UpdateUI(m_myRank);
            }
            else
            {
                item.UpdateUI(EnemyRankDatas[i]);
            }
            m_rankList.Add(item);
        }
       
    }
    /// <summary>
    /// Resets the slot before matching, so a failed match leaves -1 rather than an old index. The
    /// list is taken by reference from NoticeBoardData.
    /// </summary>
    void RefreshCurRank()
    {
        m_index = -1;
        EnemyRankDatas = NoticeBoardData.Instance.InfiniteRankData;
        RefreshMyRank();
    }
    /// <summary>
    /// Assumes the list is sorted from the highest score down. With scores [500, 300, 100] and
    /// MaxScore 350, the first score met is 300 at i = 1, so the player gets rank 2 and slot 1. A
    /// tie also counts, because the comparison is &gt;=.
    /// </summary>
    void RefreshMyRank()
    {
        for (int i = 0; i < EnemyRankDatas.Count; i++)
        {
            if(MaxScore >= EnemyRankDatas[i].m_netScore)
            {
                m_myRank = new RankData();
                m_myRank.m_netRank = i + 1;
                m_myRank.m_nikeName = m_playerNickNameText.text;
                m_myRank.m_netScore = MaxScore;
                m_index = i;
                break;
            }
        }
    }
}

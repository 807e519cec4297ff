/*
 * Drives the end-of-match PvP screen: a two-second win or lose banner, then a scoreboard of three
 * rows per side with team totals and an MVP mark, and, for matchmade games, an upload of the
 * result whose reply fills in the score, rewards and promotion panel. Outside code calls Init to
 * set the result and start the timer, while OnEnable works out daily reward eligibility and fills
 * the scoreboard. Update later swaps the banner for the board and calls VictoryOrDefeat, which
 * uploads; OnUploadIntegral then runs GainAward and showAdvanced. UpdateUserInfo must run before
 * the upload, because it sets the MVP flag the request sends. pvp_victoryItem renders one
 * scoreboard row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Network;
using CodeStage.AntiCheat.ObscuredTypes;
using static GameDefine;
using bj;
using DG.Tweening;

/************************************pvp胜利/失败统计界面处理类*************************************/
public class pvp_victory : MonoBehaviour
{
    /// <summary>
    /// Three rows per side, found as TeammatesItem0..2 and EnemyItem0..2; row i always shows
    /// PvpTeamDic[team][i].
    /// </summary>
    private List<pvp_victoryItem> m_Teammates = null;//队友界面
    private List<pvp_victoryItem> m_Enemy = null;//敌人界面

    private Text m_TeammatesAllKill = null;
    private Text m_EnemyAllKill = null;
    private Button m_determineButton = null;
    private Button m_againButton = null;
    private GameObject m_successful = null; // 胜利图标
    private GameObject m_failure = null; //失败图标

    private GameObject m_victoryBoard = null;
    private pvpAdvancedBoard m_pvpAdvanced = null;
    /// <summary>
    /// Set by Init and read both when the board appears and when the server reply arrives.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredBool m_isVictory = false;
    /// <summary>
    /// Computed on every enable by IsisNewToday; GainAward grants nothing while it is false.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredBool m_isNewToday = false;
    /// <summary>
    /// Written only when the MVP row is on the player team, and true only for player row 0; sent
    /// with the upload as is_MVP.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredBool m_playerIsMvp = false;
    /// <summary>
    /// End reason handed from Init to the upload request unchanged.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_why = -1;
    private Image m_bg = null;
    private Text m_test = null;

    private GameObject m_awardGrid = null;//奖励格子
    private PvpVictoryItem[] m_awardItem = null;
    private Text m_scoreT = null;
    /// <summary>
    /// IsisNewToday keeps rewards on while the stored daily win count is at most this value: a
    /// count of 100 still qualifies, 101 does not.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_MaxRewardNum = 100;
    /// <summary>
    /// Total score from the server reply; GainAward uses it to pick the reward division and the
    /// fragment drop row.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_score = 0;

    private GameObject m_endBoard = null;
    private GameObject m_success = null;
    private GameObject m_fail = null;
    /// <summary>
    /// Timer armed by Init and polled by Update; m_countTime holds the start in real seconds.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredBool m_startCount = false;
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat m_countTime = 0;

    /// <summary>
    /// Resolves every widget by fixed child path. Init calls this directly when Awake has not run
    /// yet, which it detects by m_TeammatesAllKill still being null.
    /// </summary>
    void Awake()
    {
        m_Teammates = new List<pvp_victoryItem>();
        m_Enemy = new List<pvp_victoryItem>();
        for (int i = 0; i < 3; ++i)
        {
            pvp_victoryItem item = transform.Find(string.Format("victoryBoard/Teammates/TeammatesItem{0}", i)).GetComponent(typeof(pvp_victoryItem)) as pvp_victoryItem;
            m_Teammates.Add(item);

            item = transform.Find(string.Format("victoryBoard/Enemy/EnemyItem{0}", i)).GetComponent(typeof(pvp_victoryItem)) as pvp_victoryItem;
            m_Enemy.Add(item);
        }

        m_TeammatesAllKill = transform.Find("victoryBoard/TeammatesAll/allnumber").GetComponent(typeof(Text)) as Text;
        m_EnemyAllKill = transform.Find("victoryBoard/EnemyAll/allnumber").GetComponent(typeof(Text)) as Text;
        m_determineButton = transform.Find("victoryBoard/determineButton").GetComponent(typeof(Button)) as Button;
        m_againButton = transform.Find("victoryBoard/againButton").GetComponent(typeof(Button)) as Button;
        m_bg = transform.Find("bg").GetComponent(typeof(Image)) as Image;
        m_successful = transform.Find("victoryBoard/successful").gameObject;                //胜利图标
        m_failure = transform.Find("victoryBoard/failure").gameObject;                      //失败图标
        m_victoryBoard = transform.Find("victoryBoard").gameObject;
        m_pvpAdvanced = transform.Find("pvpAdvanced").GetComponent(typeof(pvpAdvancedBoard)) as pvpAdvancedBoard;
        m_scoreT = transform.Find("victoryBoard/Score").GetComponent(typeof(Text)) as Text;
      

        m_awardGrid = transform.Find("victoryBoard/AwardPanel").gameObject;
        // Slot 0 receives gold and slot 1 honor in GainAward, and slot 2 receives fragments in
        // AddDebris; child names are one-based (pvpAward1..3).
        m_awardItem = new PvpVictoryItem[3];
        for (int i = 0; i < m_awardItem.Length; ++i)
        {
            m_awardItem[i] = m_awardGrid.transform.Find(string.Format("grid/pvpAward{0}", (i + 1))).GetComponent(typeof(PvpVictoryItem)) as PvpVictoryItem;
        }


        


        m_endBoard = transform.Find("EndBoard").gameObject;
        m_success = transform.Find("EndBoard/Success").gameObject;
        m_fail = transform.Find("EndBoard/Fail").gameObject;

        m_successful.SetActive(false);
        m_failure.SetActive(false);
        m_pvpAdvanced.gameObject.SetActive(false);

        // m_test exists only in debug builds, which is why OnEnable checks it for null before
        // calling ShowTestData.
        if (FunctionSwitch.m_isDebug)
        {
            m_test = transform.Find("victoryBoard/test").GetComponent(typeof(Text)) as Text;
            m_test.gameObject.SetActive(true);
        }
        m_bg.color = Color.white;
    }

    // 测试使用的
    void ShowTestData()
    {
        m_test.text = "";
        for (int i = 0; i < 3; ++i)
        {
            // Each line reads "kill,dead:" for player row i, then "kill,dead" for enemy row i.
            m_test.text += (PVPData.Instance.PvpTeamDic[PVP_Define.PlayerTeam][i].m_kill + "," + PVPData.Instance.PvpTeamDic[PVP_Define.PlayerTeam][i].m_dead + ":");
            m_test.text += (PVPData.Instance.PvpTeamDic[PVP_Define.EnemyTeam][i].m_kill + "," + PVPData.Instance.PvpTeamDic[PVP_Define.EnemyTeam][i].m_dead + "\n");
        }
    }

    /// <summary>
    /// Eligibility and the scoreboard are rebuilt on every enable. Listeners are added here and all
    /// removed in OnDisable, so enabling again does not stack duplicate handlers.
    /// </summary>
    void OnEnable()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor && m_test != null)
        {
            ShowTestData();
        }

        IsisNewToday();
        UpdateUserInfo();
        m_againButton.onClick.AddListener(Again);
        m_determineButton.onClick.AddListener(() => vp_GlobalEvent.Send(EventName.END_PVP_BOARD));
    }

    void OnDisable()
    {
        m_againButton.onClick.RemoveAllListeners();
        m_determineButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Shows the EndBoard success or fail banner at once and arms the two-second timer. The result
    /// flags must be set here before Update reaches VictoryOrDefeat.
    /// </summary>
    public void Init(CodeStage.AntiCheat.ObscuredTypes.ObscuredBool _isVictory, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _why)
    {
        if (!m_TeammatesAllKill)
        {
            Awake();
        }
        m_isVictory = _isVictory;
        m_why = _why;
        m_success.SetActive(_isVictory);
        m_fail.SetActive(!_isVictory);
        m_startCount = true;
        // realtimeSinceStartup keeps counting even if Time.timeScale is zero, so a paused game
        // still advances the banner.
        m_countTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        if (m_startCount)
        {
            float _currentTime = Time.realtimeSinceStartup;
            // Example: Init at 10.0 s gives m_countTime 10.0; the first frame at 12.0 s or later
            // hides the banner and shows the board, once only, because m_startCount is cleared.
            if (_currentTime - 2.0f >= m_countTime)
            {
                m_startCount = false;
                m_countTime = 0;
                m_endBoard.SetActive(false);
                m_bg.gameObject.SetActive(true);
                m_victoryBoard.SetActive(true);
                VictoryOrDefeat();
            }
        }
    }


    /// <summary>
    /// 更新界面信息
    /// </summary>
    private void UpdateUserInfo()
    {
        //击杀数
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt killMum = PVPGameStatistics.GetTeamKillNum(EnemyModel.E_PVP_TEAM.Player);
        //"npc击杀数"
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt enemyKillMum = PVPGameStatistics.GetTeamKillNum(EnemyModel.E_PVP_TEAM.Enemy);

        m_TeammatesAllKill.text = killMum.ToString();
        m_EnemyAllKill.text = enemyKillMum.ToString();

        // Row 2 takes the remainder so that each side's three rows add up to the team totals, and
        // this writes back into the shared PVPData. Example: team kills 10 with rows 0 and 1 at 4
        // and 3 gives row 2 three kills. Player deaths come from enemy kills, and enemy deaths
        // from player kills.
        PVPData.Instance.PvpTeamDic[PVP_Define.PlayerTeam][2].m_kill = killMum - PVPData.Instance.PvpTeamDic[PVP_Define.PlayerTeam][0].m_kill - PVPData.Instance.PvpTeamDic[PVP_Define.PlayerTeam][1].m_kill;
        PVPData.Instance.PvpTeamDic[PVP_Define.PlayerTeam][2].m_dead = enemyKillMum - PVPData.Instance.PvpTeamDic[PVP_Define.PlayerTeam][0].m_dead - PVPData.Instance.PvpTeamDic[PVP_Define.PlayerTeam][1].m_dead;
        PVPData.Instance.PvpTeamDic[PVP_Define.EnemyTeam][2].m_kill = enemyKillMum - PVPData.Instance.PvpTeamDic[PVP_Define.EnemyTeam][0].m_kill - PVPData.Instance.PvpTeamDic[PVP_Define.EnemyTeam][1].m_kill;
        PVPData.Instance.PvpTeamDic[PVP_Define.EnemyTeam][2].m_dead = killMum - PVPData.Instance.PvpTeamDic[PVP_Define.EnemyTeam][0].m_dead - PVPData.Instance.PvpTeamDic[PVP_Define.EnemyTeam][1].m_dead;

        // MVP means the highest kills minus deaths, and it must be above 0. If no row is positive,
        // mvpIndex stays -1 and no MVP is marked.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt maxKill = 0;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt kill = 0;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt mvpIndex = -1;
        //0-自己队, 1-敌对队.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt camp = -1;

        // The strict > means the earlier candidate wins ties, and at each index the player row is
        // checked before the enemy row. Example: enemy row 0 at net 3 is taken at i=0, and player
        // row 1 at net 3 does not replace it at i=1.
        for (int i = 0; i < 3; ++i)
        {
            kill = PVPData.Instance.PvpTeamDic[PVP_Define.PlayerTeam][i].m_kill - PVPData.Instance.PvpTeamDic[PVP_Define.PlayerTeam][i].m_dead;

            if (kill > maxKill)
            {
                maxKill = kill;
                mvpIndex = i;
                camp = 0;
            }

            kill = PVPData.Instance.PvpTeamDic[PVP_Define.EnemyTeam][i].m_kill - PVPData.Instance.PvpTeamDic[PVP_Define.EnemyTeam][i].m_dead;

            if (kill > maxKill)
            {
                maxKill = kill;
                mvpIndex = i;
                camp = 1;
            }
        }

        // ShowUpdate hides the MVP mark first, so ShowMvp must come after it for the mark to stay
        // visible.
        for (int i = 0; i < 3; ++i)
        {
            m_Teammates[i].ShowUpdate(PVPData.Instance.PvpTeamDic[PVP_Define.PlayerTeam][i]);
            m_Enemy[i].ShowUpdate(PVPData.Instance.PvpTeamDic[PVP_Define.EnemyTeam][i]);

            if (i == mvpIndex)
            {
                if (camp == 0)
                {
                    m_playerIsMvp = (i == 0);
                    m_Teammates[i].ShowMvp();
                }
                else if(camp == 1)
                {
                    m_Enemy[i].ShowMvp();
                }
            }
        }
    }

    /// <summary>
    /// 胜利或者失败
    /// </summary>
    void VictoryOrDefeat()
    {
        if (m_isVictory)
        {
            m_successful.SetActive(true);
            m_failure.SetActive(false);
            PushManager.Instance.PushPoint("pvpagainst_successPush",SaveManager.Instance.ModeGroup[1].GetUnlockLevel().ToString());
        }
        else
        {
            m_successful.SetActive(false);
            m_failure.SetActive(true);
            PushManager.Instance.PushPoint("pvpagainst_failPush",SaveManager.Instance.ModeGroup[1].GetUnlockLevel().ToString());
        }

        // Only matchmaking talks to the server. Other modes never get OnUploadIntegral, so the
        // score text and rewards stay unfilled.
        if (GlobalData.CurPvpMode == PVP_MODE.P_matching)
        {
            SaveManager.Instance.SavePVPParticipationNum();
            CodeStage.AntiCheat.ObscuredTypes.ObscuredInt player = PVPGameStatistics.GetTeamKillNum(EnemyModel.E_PVP_TEAM.Player);
            CodeStage.AntiCheat.ObscuredTypes.ObscuredInt enemy = PVPGameStatistics.GetTeamKillNum(EnemyModel.E_PVP_TEAM.Enemy);
            // The score string is "player kills : enemy kills", for example "7 : 5".
            UploadIntegral(m_isVictory, m_why, (player + " : " + enemy));
        }

        // The award grid shows early for matchmade wins. It is hidden again if the reply fails or
        // the daily reward is not granted.
        m_awardGrid.SetActive(GlobalData.CurPvpMode == PVP_MODE.P_matching && m_isVictory);
        m_scoreT.gameObject.SetActive(GlobalData.CurPvpMode == PVP_MODE.P_matching);
        // The first-completion flag for robot mode is written only once, on the first finished
        // robot match of either result.
        if (GlobalData.CurPvpMode == PVP_MODE.p_robot && !SaveManager.Instance.IsPassFirstPvpRobotMode())
        {
            SaveManager.Instance.SetPassFirstPvpRobotMode();
        }
    }

    /// <summary>
    /// Compares calendar dates only: both times are formatted as yyyy/MM/dd and parsed back,
    /// dropping the time of day. A later date saves the current time and makes the player eligible.
    /// On the same date, eligibility depends on the daily win count.
    /// </summary>
    void IsisNewToday()
    {
        DateTime _lastTime = SaveManager.Instance.GetForTheLastTime(EN_MODETYPE.E_PVP);
        System.DateTime _curTime = System.DateTime.Now;
        // When GlobalData.isCurrentTime is set, GlobalData.CurrentTime replaces the device clock.
        if (GlobalData.isCurrentTime)
        {
            _curTime = GlobalData.CurrentTime;
        }
        if (System.Convert.ToDateTime(_curTime.ToString("yyyy/MM/dd"))
        .CompareTo(System.Convert.ToDateTime(_lastTime.ToString("yyyy/MM/dd")))
        >= 1)
        {
            SaveManager.Instance.SaveForTheLastTime(EN_MODETYPE.E_PVP, _curTime.ToString());
            m_isNewToday = true;
        }
        else
        {
            if (SaveManager.Instance.GetTodayVictoryNum() <= m_MaxRewardNum)
            {
                m_isNewToday = true;
            }
            else
            {
                m_isNewToday = false;
            }
        }
    }
    /// <summary>
    /// Grants the win rewards. Gold and honor are drawn from the PVP_points row for the division of
    /// m_score, and fragments from that score's drop group. The daily win counter goes up by one
    /// before anything is granted.
    /// </summary>
    void GainAward()
    {
        if (m_isNewToday)
        {
            SaveManager.Instance.SaveTodayVictoryNum(SaveManager.Instance.GetTodayVictoryNum() + 1);
            CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _curDivision = PVP_PublicMethod.GetDivision(m_score);
            CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _goldNum = PVP_points.Instance().getIntById(_curDivision.ToString(), "gold_low");
            CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _goldUp = PVP_points.Instance().getIntById(_curDivision.ToString(), "gold_up");
            // The int overload of Random.Range excludes the upper bound: gold_low 100 and gold_up
            // 200 yields 100..199, and equal bounds yield that value.
            CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _goldRandNum = UnityEngine.Random.Range(_goldNum, _goldUp);
            ObjectInfo _goldData = new ObjectInfo();
            _goldData.objectType = EN_ObjectType.ObjectGold;
            _goldData.objectNum = _goldRandNum;
            AddObjectManager.Instance.AddObjectByObjectInfo(_goldData, 54);
            m_awardItem[0].init(9999, _goldData.objectNum);

            CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _honorNum = PVP_points.Instance().getIntById(_curDivision.ToString(), "hornor_low");
            CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _honorUp = PVP_points.Instance().getIntById(_curDivision.ToString(), "hornor_up");
            CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _honorRandNum = UnityEngine.Random.Range(_honorNum, _honorUp);
            ObjectInfo _honorData = new ObjectInfo();
            _honorData.objectType = EN_ObjectType.ObjectHonor;
            _honorData.objectNum = _honorRandNum;
            AddObjectManager.Instance.AddObjectByObjectInfo(_honorData, 54);
            m_awardItem[1].init(5555, _honorData.objectNum);

            //碎片奖励，当前掉落根据掉落ID来的
            CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _dropID = PVP_PublicMethod.GetPvpDrop(m_score);
            AddDebris(_dropID);
        }
        else
        {
            m_awardGrid.SetActive(false);
        }
    }
 
    /// <summary>
    /// In matchmaking, this clears the matched AI data and uploads cheat info without loading a
    /// scene. In other modes it resets all PvP data and statistics, seeds fresh data, sets the
    /// level mode and reloads the "loading_PVP" scene.
    /// </summary>
    void Again()
    {
        if (GlobalData.CurPvpMode == PVP_MODE.P_matching)
        {
            GlobalData.CurPvpMode = PVP_MODE.P_matching;
            GlobalData.CurPvpType = PVP_TYPE.P_3V3;
            PVPData.Instance.ClearMatchAIData();
            PVPData.Instance.UploadCheatInfo();
        }
        else
        {
            GlobalData.CurPvpType = PVP_TYPE.P_3V3;
            PVPData.Instance.ClearData();
            PVPGameStatistics.ClearData();
            PVPData.Instance.AddInitialData();
           AudioMusicManager.PlayEffectByID("UI_button");
            
            GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_PVP);
            GlobalLevelData.Instance.SetScrollLevelCount(0);
            SceneManager.LoadScene("loading_PVP");
            }
    }

    /// <summary>
    /// 发送积分
    /// </summary>
    /// <param name="state">true-胜利, false-失败</param>
    /// <param name="why">结束原因</param>
    /// <param name="score">String 击杀:被击杀，例如 2 : 3 </param>
    void UploadIntegral(bool _state, int _why, string _score)
    {
        uint version = 1013u;

        CSEndFightReq req = new CSEndFightReq();
        req.is_victory = _state;
        req.reason = _why;
        req.score = _score;
        req.is_MVP = m_playerIsMvp;
        req.enemy_ai_id.Clear();
        req.friend_ai_id.Clear();
        req.scene_name = Application.loadedLevelName;
        // LevelData rows with enemy_team 2 add their AI id to the enemy list, and every other
        // value goes to the friendly list.
        for (int i = 0; i < PVPData.Instance.LevelData.num(); i++)
        {
            if (PVPData.Instance.LevelData.getInt(i, "enemy_team") == 2)
            {
                req.enemy_ai_id.Add(PVPData.Instance.LevelData.getInt(i, "AI"));
            }
            else
            {
                req.friend_ai_id.Add(PVPData.Instance.LevelData.getInt(i, "AI"));
            }
        }
            // The reply is handled asynchronously by OnUploadIntegral.
            HttpUtility.Instance.HttpRequest(2, false, true, version, req, OnUploadIntegral);
    }
    /// <summary>
    /// 发送积分返回
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="content"></param>
    void OnUploadIntegral(uint cmd, byte[] content)
    {
        // RetCode 0 is the only success. A reply that fails to decode is reported to ShowNetError
        // as -2.
        CSEndFightRes res = PackCodec.Deserialize<CSEndFightRes>(content);
        if(res != null && res.RetCode == 0)
        {
            // This must be stored before GainAward, because the division and drop group are
            // derived from it.
            m_score = res.total_score;
            if (m_isVictory)
            {
                GainAward();
                showAdvanced(res.total_score);
                // On a win, total_score also drives the promotion check, while res.score is shown
                // as the gain.
                m_scoreT.text = string.Format("积分: +{0}", res.score);
            }else
            {
                m_scoreT.text = string.Format("积分: {0}", res.score);
                // On a loss the award grid stays hidden, so the score text moves to a fixed spot.
                m_scoreT.rectTransform.anchoredPosition = new Vector2(2, -185);
            }
        }
        else
        {
            m_awardGrid.SetActive(false);
            PopUiManager.GetInstance().ShowNetError((res == null) ? -2 : res.RetCode);
        }
    }
    /// <summary>
    /// 跳至段位的晋级界面
    /// </summary>
    /// <param name="win_num"></param>
    void showAdvanced(int win_num)
    {
        // Shows the promotion panel at most once per division above 1: the saved marker for that
        // division is set to 11 before showing, so a later win in the same division skips it.
        int _newDivision = PVP_PublicMethod.GetDivision(win_num);
        if (_newDivision > 1 && 11 != SaveManager.Instance.GetDanReward(_newDivision))
        {
            SaveManager.Instance.SaveDanReward(_newDivision, 11);
            m_pvpAdvanced.InitScore(win_num, 0);
        }
    }

    /// <summary>
    /// 抽碎片
    /// </summary>
    void AddDebris(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _dropID)
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _debrisID = 0;            //碎片ID
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _dropNum = 0;     //碎片数量
        float _totalWeight = 0;
        for (int i = 1; i <= 10; ++i)       //最大10组概率
        {
            float _objWeight = drop.Instance().getFloatById(_dropID.ToString(), "drop_weight" + i);
            if(_objWeight == -1)
            {
                break;
            }
            _totalWeight += _objWeight;
        }

        float _random = UnityEngine.Random.Range(0.0f, 1.0f);
        float _weight = 0;
        for (int i = 1; i <= 10; ++i)
        {
            float _objWeight = drop.Instance().getFloatById(_dropID.ToString(), "drop_weight" + i);
            if (_objWeight == -1)
            {
                break;
            }

            if (_random >= _weight / _totalWeight && _random < (_weight + _objWeight) / _totalWeight)
            {
                _debrisID = drop.Instance().getIntById(_dropID.ToString(), "drop_ID" + i);
                _dropNum = drop.Instance().getIntById(_dropID.ToString(), "drop_nub" + i);
                // Negative counts are clamped to 0, so the fragment is added with zero quantity.
                if(_dropNum <= -1)
                {
                    _dropNum = 0;
                }
                break;
            }
            _weight += _objWeight;
        }
        WeapoCompositionData.Instance.AddDebris(WeapoCompositionData.Instance.GetDebrisID(_debrisID), _dropNum, 73);
        m_awardItem[2].init(WeapoCompositionData.Instance.GetDebrisID(_debrisID), _dropNum);
    }
}

/// <summary>
/// One scoreboard row showing name, kills, deaths, weapon icon and an MVP mark; pvp_victory fills
/// it through ShowUpdate and ShowMvp.
/// </summary>
public class pvp_victoryItem : MonoBehaviour
{
    private Text m_name = null;
    private Text m_Kill = null;
    private Text m_Death = null;
    private Image m_weaponsico = null;
    private GameObject m_mvp = null;

    void Awake()
    {
        m_name = transform.Find("name").GetComponent<Text>();
        m_Kill = transform.Find("Kill").GetComponent<Text>();
        m_Death = transform.Find("Death").GetComponent<Text>();
        m_weaponsico = transform.Find("weaponsico").GetComponent<Image>();
        m_mvp = transform.Find("mvp").gameObject;
    }

    //更新界面
    public void ShowUpdate(PvpRoleData _userInfo)
    {
        // ShowUpdate can be called before this row's own Awake has run, so it resolves the widgets
        // itself when needed.
        if (m_name == null)
        {
            Awake();
        }
        m_mvp.SetActive(false);
        m_name.text = _userInfo.m_name;
        m_Kill.text = _userInfo.m_kill.ToString();
        m_Death.text = _userInfo.m_dead.ToString();

        // The icon lookup first resolves m_weaponID through WeaponData. If that yields -1,
        // m_weaponID is parsed as a numeric config id, and int.Parse throws FormatException if it
        // is not a number.
        WeaponData weaponData = new WeaponData();
        weaponData.LoadDataById((string)_userInfo.m_weaponID);
        int weaponConfigID = (int)weaponData.wpn_ID;
        if (weaponConfigID == -1)
        {
            string _str = (string)_userInfo.m_weaponID;
            weaponConfigID = int.Parse(_str);
        }
        string _weaponImgName = wpnConfig.Instance().getById(weaponConfigID.ToString(), "wpn_config");
        // A "-1" result means no config entry, so the previous sprite stays and the ids are logged
        // instead.
        if (_weaponImgName != "-1")
        {
           m_weaponsico.sprite = IconManager.Instance.GetSpriteByImgName(_weaponImgName);
        }
        else
        {
            Debug.Log((string)_userInfo.m_weaponID + "  " + weaponData.wpn_ID);
        }
    }

    public void ShowMvp()
    {
        m_mvp.SetActive(true);
    }
}

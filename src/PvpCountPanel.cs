/*
 * In-match PVP HUD: it shows both teams' kill counts, the kill target and a countdown, and it
 * sends PVP_OVER when a team reaches the kill target or the clock reaches zero. Counts are read
 * fresh from PVPGameStatistics each time the properties are read, and they are redrawn on
 * CHANGE_PVP_COUNT while the panel is enabled. Timer values are held in the anti-cheat library's
 * obscured types.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class PvpCountPanel : MonoBehaviour {

    private Text m_enemyCountT;
    private Text m_playerCountT;
    private Text m_timeT;
    private Text m_victoryNum;
    /// <summary>
    /// Time.time of the last counted second. It moves forward by exactly 1 per tick, so a long
    /// frame is caught up one second per frame instead of being skipped.
    /// </summary>
    private ObscuredFloat m_time;
    private ObscuredInt maxTime, minute, second;

    private ObscuredInt m_enemyCount = 0;
    private ObscuredInt m_playerCount = 0;
    /// <summary>
    /// The getter always reloads the enemy team's kill count, so a value assigned through the
    /// setter is replaced on the next read.
    /// </summary>
    public ObscuredInt EnemyCount
    {
        get
        {
            m_enemyCount = PVPGameStatistics.GetTeamKillNum(EnemyModel.E_PVP_TEAM.Enemy);
            return m_enemyCount;
        }

        set
        {
            m_enemyCount = value;
        }
    }

    public ObscuredInt PlayerCount
    {
        get
        {
            m_playerCount = PVPGameStatistics.GetTeamKillNum(EnemyModel.E_PVP_TEAM.Player);
            return m_playerCount;
        }

        set
        {
            m_playerCount = value;
        }
    }

    void Awake()
    {
        m_enemyCountT = this.transform.Find("EnemyCount").GetComponent(typeof(Text)) as Text;
        m_playerCountT = this.transform.Find("PlayerCount").GetComponent(typeof(Text)) as Text;
        m_timeT = this.transform.Find("countTimeText").GetComponent(typeof(Text)) as Text;
        m_victoryNum = this.transform.Find("victoryNum").GetComponent(typeof(Text)) as Text;
        changeCount();
    }

    void Start()
    {
        m_time = Time.time;
        // The match length in seconds comes from the PVP_mode row for the current PVP type; 300
        // starts at "5 : 00" and 65 at "1 : 05".
        maxTime = (ObscuredInt)PVP_mode.Instance().getIntById(((int)GlobalData.CurPvpType).ToString(), "PVP_time");
        minute = (ObscuredInt)(maxTime / 60);
        second = (ObscuredInt)(maxTime% 60);
        showTime();
    }

    void LateUpdate()
    {            
        if (Time.time < m_time + 1)
        {
            return;
        }

        m_time += 1;
        timeCount();
    }

    /// <summary>
    /// Counts down one second, wrapping from 0 to 59 and taking one off the minute, so 1:00 becomes
    /// 0:59.
    /// </summary>
    void timeCount()
    {
        if (second == 0)
        {
            second = 59;
            minute--;
        }
        else
        {
            second--;
        }
        showTime();
    }

    void showTime()
    {
        // Seconds below 10 get a leading zero, so 0 minutes and 5 seconds show "0 : 05".
        if (second < 10)
        {
            m_timeT.text = minute.ToString() + " : 0" + second.ToString();
        }
        else
        {
            m_timeT.text = minute.ToString() + " : " + second.ToString();
        }
        // When time runs out, a tie or a player lead sends a win (true) and an enemy lead a loss,
        // each with 1 as the second argument. The kill-limit path sends 0 there instead.
        if (minute == 0 && second == 0)
        {
            if (EnemyCount == PlayerCount)
            {
                vp_GlobalEvent<ObscuredBool, ObscuredInt>.Send(EventName.PVP_OVER, true, 1);
            }
            else if (EnemyCount < PlayerCount)
            {
                vp_GlobalEvent<ObscuredBool, ObscuredInt>.Send(EventName.PVP_OVER, true, 1);
            }
            else
            {
                vp_GlobalEvent<ObscuredBool, ObscuredInt>.Send(EventName.PVP_OVER, false, 1);
            }
        }
    }

    void OnEnable()
    {
        vp_GlobalEvent.Register(EventName.CHANGE_PVP_COUNT, new vp_GlobalCallback(changeCount));
    }

    void OnDisable()
    {
        vp_GlobalEvent.Unregister(EventName.CHANGE_PVP_COUNT, new vp_GlobalCallback(changeCount));
    }

    /// <summary>
    /// The enemy count is checked first, so if both teams have reached the PVP_kill target, the
    /// loss event is sent.
    /// </summary>
    void changeCount()
    {
        m_enemyCountT.text = EnemyCount.ToString();
        m_playerCountT.text = PlayerCount.ToString();
        m_victoryNum.text = PVP_mode.Instance().getIntById(((int)GlobalData.CurPvpType).ToString(), "PVP_kill").ToString();
        if (EnemyCount >= PVP_mode.Instance().getIntById(((int)GlobalData.CurPvpType).ToString(), "PVP_kill"))
        {
            vp_GlobalEvent<ObscuredBool, ObscuredInt>.Send(EventName.PVP_OVER, false, 0);
        }
        else if (PlayerCount >= PVP_mode.Instance().getIntById(((int)GlobalData.CurPvpType).ToString(), "PVP_kill"))
        {

            vp_GlobalEvent<ObscuredBool, ObscuredInt>.Send(EventName.PVP_OVER, true, 0);
        }
    }
}

using System.Collections.Generic;

/// <summary>
/// One operating activity (event, notice or rebate) as the activity server describes it, with
/// its reward groups (1..m_rewardNum) and, for event activities, its tasks.
/// </summary>
public class UDAct
{
    public int m_id;
    public int m_status;
    public int m_classify;
    public int m_priority;
    public int m_mark;
    public int m_mode;
    public string m_name;
    public string m_title;
    public string m_description;
    public string m_pic;
    public string m_tips;
    /// <summary>Start and end as the server writes them (Convert.ToDateTime reads them).</summary>
    public string m_beginTime;
    public string m_endTime;
    public float m_dropRatio = 1f;
    public float m_expRatio = 1f;
    public int m_rewardNum;
    public Dictionary<int, List<GameDefine.ObjectInfo>> m_rewards = new Dictionary<int, List<GameDefine.ObjectInfo>>();
    /// <summary>Rebate activities: the rebate of each pay point, paired by index.</summary>
    public List<float> m_rebates = new List<float>();
    public List<int> m_payPoints = new List<int>();
    public UDActMission m_mission;
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Notices to show on entering the main menu (one notice board each, the boards registering their
/// transforms in NoticeBoardList in the same order), and the endless-mode leaderboard.
/// </summary>
public class NoticeBoardData
{
    /// <summary>A notice (the boards are sent it with UPDATE_NOTICE).</summary>
    public class NoticeData
    {
    }

    private static NoticeBoardData m_instance;

    public static NoticeBoardData Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new NoticeBoardData();
            }
            return m_instance;
        }
    }

    public List<NoticeData> NoticeList = new List<NoticeData>();
    public List<Transform> NoticeBoardList = new List<Transform>();
    /// <summary>Endless-mode leaderboard, best score first.</summary>
    public List<RankData> InfiniteRankData = new List<RankData>();

    /// <summary>
    /// Puts the leaderboard back in order (best score first) and numbers the places from 1.
    /// </summary>
    public void RefreshInfiniteRank()
    {
        InfiniteRankData.Sort((left, right) => right.m_netScore.CompareTo(left.m_netScore));
        for (int i = 0; i < InfiniteRankData.Count; i++)
        {
            InfiniteRankData[i].m_netRank = i + 1;
        }
    }
}

/*
 * Plain holder of one leaderboard row's name, score and rank, read by PVP_RankItem.
 */
using UnityEngine;

public class PVP_RankData  {


    public string m_name;
    public int m_score;
    public int m_rank;
}

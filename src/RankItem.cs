/*
 * Displays one leaderboard row. Awake finds the rank, name and score labels under the row's
 * transform, and UpdateUI copies one RankData into them.
 */
using UnityEngine;

public class RankItem : MonoBehaviour
{
    private Transform m_trans;
    private GameObject m_playerBg;
    private UnityEngine.UI.Text m_rankText;
    public UnityEngine.UI.Text  m_nameText;
    private UnityEngine.UI.Text m_scoreText;

    private EN_AWARDSTATE m_state;

    private void Awake()
    {
        m_trans = this.transform;
       
        m_rankText = m_trans.Find("rankText").GetComponent<UnityEngine.UI.Text>();
        m_nameText = m_trans.Find("nameText").GetComponent<UnityEngine.UI.Text>();
        m_scoreText = m_trans.Find("scoreText").GetComponent<UnityEngine.UI.Text>();
    }

    public void UpdateUI(RankData data)
    {
        // Any negative rank, including the -1 default of a fresh RankData, shows placeholder text
        // instead of a number.
        m_rankText.text = data.m_netRank >= 0 ? data.m_netRank.ToString() : "未上榜";
        m_nameText.text = data.m_nikeName;
        m_scoreText.text = data.m_netScore.ToString();
    }
}

/*
 * Fills one leaderboard row from a PVP_RankData: name, score, rank, a division title derived from
 * the score, a background on odd ranks, and a colored suffix badge for ranks 1 to 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class PVP_RankItem : MonoBehaviour {

    private Text m_name;
    private Text m_wins;
    private Text m_rank;
    
    private Text m_rankIcon;
    private Text m_titleText;
    private GameObject m_playerBG;

    void Awake()
    {
    
        m_name = transform.Find("nameText").GetComponent<Text>();
        m_wins = transform.Find("winsText").GetComponent<Text>();
        m_rank = transform.Find("rank/rank/rankText").GetComponent<Text>();

        m_rankIcon = transform.Find("rank/meita/meitaText").GetComponent<Text>();
        m_titleText = transform.Find("titleText").GetComponent<Text>();

        m_playerBG = transform.Find("bg").gameObject;
        // The badge and background start hidden. ShowUpdate only ever turns the badge on, so for
        // ranks above 3 it stays as earlier calls left it.
        m_rankIcon.transform.parent.gameObject.SetActive(false);
        m_playerBG.SetActive(false);

    }

    #region 界面刷新
    public void ShowUpdate(PVP_RankData data)
    {
        m_name.text = data.m_name;
        m_wins.text = data.m_score.ToString();
        m_rank.text = data.m_rank.ToString();
        // The division is derived from the score, and its title is looked up in PVP_points by the
        // division number as text under the field name Division.
        int divison = PVP_PublicMethod.GetDivision(data.m_score);
        m_titleText.text = PVP_points.Instance().getById(divison.ToString(), "Division");
        m_playerBG.SetActive(data.m_rank % 2 == 1);
        string start = string.Empty;
        string end = "</color>";
        if (data.m_rank < 4)
        {
            if (data.m_rank == 1)
            {
                start = "<color=#f3d741>";
                m_rankIcon.transform.parent.gameObject.SetActive(true);
                m_rankIcon.text = start + "st" + end;
                // The second assignment wraps the already-colored text again, so rank 1 ends as
                // the suffix st inside two nested tags of the same color.
                m_rankIcon.text = start + m_rankIcon.text + end;
            }
            else if (data.m_rank == 2)
            {
                start = "<color=#dbd9f4>";
                m_rankIcon.transform.parent.gameObject.SetActive(true);
                m_rankIcon.text = start + "nd" + end;
                m_rankIcon.text = start + m_rankIcon.text + end;
            }
            else if (data.m_rank == 3)
            {
                start = "<color=#f0a123>";
                m_rankIcon.transform.parent.gameObject.SetActive(true);
                m_rankIcon.text = start + "rd" + end;
                m_rankIcon.text = start + m_rankIcon.text + end;
            }
        }
      

    }


    #endregion


}

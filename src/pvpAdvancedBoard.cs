using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The PVP division board: after a win that reaches a new division (type 0, from pvp_victory) or
/// as the day's division greeting on the PVP screen (type 1, from PVP_UI) it shows the division of
/// the score (PVP_points "Division") until closed.
/// </summary>
public class pvpAdvancedBoard : MonoBehaviour
{
    private Text m_titleText;
    private Text m_divisionText;
    private Text m_scoreText;
    private Button m_closeButton;

    void Awake()
    {
        m_titleText = transform.Find("TitleText").GetComponent<Text>();
        m_divisionText = transform.Find("DivisionText").GetComponent<Text>();
        m_scoreText = transform.Find("ScoreText").GetComponent<Text>();
        m_closeButton = transform.Find("CloseButton").GetComponent<Button>();
        m_closeButton.onClick.RemoveListener(Close);
        m_closeButton.onClick.AddListener(Close);
    }

    public void InitScore(int _score, int _type)
    {
        if (m_titleText == null)
        {
            Awake();
        }
        int division = PVP_PublicMethod.GetDivision(_score);
        m_titleText.text = _type == 0 ? "晋级" : "今日段位";
        m_divisionText.text = PVP_points.Instance().getById(division.ToString(), "Division");
        m_scoreText.text = _score.ToString();
        gameObject.SetActive(true);
    }

    private void Close()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        gameObject.SetActive(false);
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level board of the adventure map ("background/infoBoard" of AdventureUI): the chosen level's
/// chapter, number, name and description (level table), and whether it is still locked.
/// </summary>
public class AdventureInfoUI : MonoBehaviour
{
    private Text m_chapterText;
    private Text m_levelText;
    private Text m_nameText;
    private Text m_desText;
    private GameObject m_lockImage;

    void Awake()
    {
        m_chapterText = transform.Find("chapterText").GetComponent<Text>();
        m_levelText = transform.Find("levelText").GetComponent<Text>();
        m_nameText = transform.Find("nameText").GetComponent<Text>();
        m_desText = transform.Find("desText").GetComponent<Text>();
        m_lockImage = transform.Find("lockImage").gameObject;
    }

    /// <summary>
    /// _levelNum is 1-based; _chapter is the 1-based chapter of the page shown.
    /// </summary>
    public void RefreshInfo(int _levelNum, bool _isLock, int _chapter)
    {
        string id = GlobalLevelData.GetAdventrureLevelId(_levelNum);
        m_chapterText.text = "第" + _chapter + "章";
        m_levelText.text = _levelNum.ToString();
        m_nameText.text = level.Instance().getById(id, "name");
        m_desText.text = level.Instance().getById(id, "describe");
        m_lockImage.SetActive(_isLock);
    }
}

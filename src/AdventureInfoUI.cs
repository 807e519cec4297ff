using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The level board of the adventure map ("background/infoBoard" of AdventureUI): the chosen level's
/// chapter, number, name and description (level table), and whether it is still locked. A level
/// picked on the map (REFRESH_LEVEL from AdventureMapLevel) is shown here too.
/// </summary>
public class AdventureInfoUI : MonoBehaviour
{
    private Text m_chapterText;
    private Text m_levelText;
    private Text m_nameText;
    private Text m_desText;
    private GameObject m_lockImage;

    /// <summary>
    /// AdventureUI refreshes this board from its own OnEnable, before this child's Awake has run,
    /// so the lookups are also made on first use.
    /// </summary>
    void Awake()
    {
        if (m_levelText != null)
        {
            return;
        }
        m_chapterText = transform.Find("chapterText").GetComponent<Text>();
        m_levelText = transform.Find("levelText").GetComponent<Text>();
        m_nameText = transform.Find("nameText").GetComponent<Text>();
        m_desText = transform.Find("desText").GetComponent<Text>();
        m_lockImage = transform.Find("lockImage").gameObject;
    }

    void OnEnable()
    {
        vp_GlobalEvent<ObscuredInt>.Register(EventName.REFRESH_LEVEL, OnChooseLevel);
    }

    void OnDisable()
    {
        vp_GlobalEvent<ObscuredInt>.Unregister(EventName.REFRESH_LEVEL, OnChooseLevel);
    }

    /// <summary>
    /// A level button is clickable only when unlocked; _levelNum is 1-based, 5 levels a chapter
    /// (chapters counted on through the three difficulties, as AdventureUIManager.GetChapterIndex).
    /// </summary>
    private void OnChooseLevel(ObscuredInt _levelNum)
    {
        int chapter = (_levelNum - 1) / AdventureUIManager.c_maxLevelNumPerPage + 1;
        RefreshInfo(_levelNum, false, chapter);
    }

    /// <summary>
    /// _levelNum is 1-based; _chapter is the 1-based chapter of the page shown.
    /// </summary>
    public void RefreshInfo(int _levelNum, bool _isLock, int _chapter)
    {
        Awake();
        string id = GlobalLevelData.GetAdventrureLevelId(_levelNum);
        m_chapterText.text = "第" + _chapter + "章";
        m_levelText.text = _levelNum.ToString();
        m_nameText.text = level.Instance().getById(id, "name");
        m_desText.text = level.Instance().getById(id, "describe");
        m_lockImage.SetActive(_isLock);
    }
}

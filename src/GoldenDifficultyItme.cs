/*
 * One difficulty button inside a golden mode board. init sets its level label and its lock from
 * the player's level. A click selects the item and reports its difficulty to the parent
 * GoldenModelBoard. A click on the lock overlay, or on a locked item, shows a not-unlocked hint
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GoldenDifficultyItme : MonoBehaviour
{
    private ObscuredInt m_Difficulty;
    private Button m_Button;
    private Button m_lock;
    private Image m_selected;
    private Text m_levelock;
    private GoldenModelBoard m_GoldenMode;
    private bool m_isInti = false;
    /// <summary>
    /// Works as a lazy Awake: init and OnEnable each call it if it has not run yet, so init works
    /// even when it is called before the object is enabled.
    /// </summary>
    void zAwake()
    {
        m_isInti = true;
        m_Button = transform.GetComponent<Button>();
        m_lock = transform.Find("lock").GetComponent<Button>();
        m_selected = transform.Find("selected").GetComponent<Image>();
        m_levelock = transform.Find("levelock").GetComponent<Text>();
        m_GoldenMode = transform.parent.parent.GetComponent<GoldenModelBoard>();
    }

    public void init(int _Difficulty, ModeData.GoldenModeLock _checkpoint, bool _isSelected)
    {
        if (!m_isInti)
        {
            zAwake();
        }
        int lockLevel = 0;
        m_Difficulty = _Difficulty;
        // Only 0, 1 and 2 pick a lock level. Any other value keeps lockLevel at 0 and leaves the
        // label unchanged, so the item stays unlocked. Example: m_simple of 10 with a player level
        // of 9 shows the lock.
        switch (_Difficulty)
        {
            case 0:
                m_levelock.text = "Lv." + _checkpoint.m_easy;
                lockLevel = (int)_checkpoint.m_easy;
                break;
            case 1:
                m_levelock.text = "Lv." + _checkpoint.m_simple;
                lockLevel = (int)_checkpoint.m_simple;
                break;
            case 2:
                m_levelock.text = "Lv." + _checkpoint.m_difficult;
                lockLevel = (int)_checkpoint.m_difficult;
                break;
        }
        if (PlayerDataManager.GetInstance().GetPlayerLevel() >= lockLevel)
        {
            m_lock.gameObject.SetActive(false);
        }
        else
        {
            m_lock.gameObject.SetActive(true);
        }
        SetSelectedmy(_isSelected);
    }
    void Start()
    {

    }
    void OnEnable()
    {
        if (!m_isInti)
        {
            zAwake();
        }
        m_lock.onClick.AddListener(InvalidClicks);
        m_Button.onClick.AddListener(() =>
        {
            SetSelectedmy(true);
        });
    }
    void OnDisable()
    {
        m_lock.onClick.RemoveAllListeners();
        m_Button.onClick.RemoveAllListeners();
    }
    /// <summary>
    /// When isParent is set, only the highlight changes; there is no hint and no parent callback.
    /// Selecting a locked item shows the hint and removes the highlight again. Deselecting only
    /// hides the highlight.
    /// </summary>
    public void SetSelectedmy(bool _type, bool isParent = false)
    {
        m_selected.gameObject.SetActive(_type);
        if (isParent)
        {
            return;
        }
        if (m_lock.gameObject.activeSelf && _type != false)
        {
            InvalidClicks();
            m_selected.gameObject.SetActive(false);
        }
        else if (_type)
        {
            m_GoldenMode.setSelectedDifficulty(m_Difficulty);
        }
    }

    private void InvalidClicks()
    {
        PopUiManager.GetInstance().CreateGameHint(transform.root, "暂未解锁", 1f);
    }
    ///测试模式打开
    public void DebugBuildset()
    {
        // Hides the lock only in the Windows or macOS editor or in a debug build; on other
        // platforms the lock keeps its state.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Debug.isDebugBuild)
        {
            m_lock.gameObject.SetActive(false);
        }
    }
}

/*
 * Drives one golden-mode entry in a mode list, with a lock overlay and three difficulty buttons.
 * refresh decides whether the entry is playable from the mode-group unlock state and the remaining
 * tries. If it is playable, refresh makes it the current mode, then updates the selection mark and
 * picks the highest difficulty the player level reaches. Clicking the entry or a difficulty writes
 * its mode into GlobalData.CurGoldenMode and asks the root GoldenCanvas to update the selection,
 * while clicking the lock only shows a hint. Child lookups run lazily on first use, so refresh may
 * come before the object is enabled.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class GoldenModelBoard : MonoBehaviour {

    private    Button          m_Button    ;
    private    Button          m_Lock      ;
    private    Image           m_LockImage ;
    private    Image           m_selected  ;
    private    Text            m_Text      ;
    private    Text            m_LockText  ;
    private GameDefine.GOLDEN_MODE m_goledenMode;
    private GoldenDifficultyItme[]   m_DifficultyItme;
    private GoldenCanvas       m_GoldenCanvas;
    /// <summary>
    /// Holds the index of the chosen difficulty button, 0 to 2, or -99 when none is chosen;
    /// setSelectedDifficulty only deselects an old button when this is 0 or more.
    /// </summary>
    public ObscuredInt     m_Selected = -99;
    /// <summary>
    /// True only when the entry is playable (unlocked with tries left) or forced open by
    /// DebugBuildset; setSelectedmy shows the selection mark only while it is true.
    /// </summary>
    private bool m_islock;


    private bool isInit;

    /// <summary>
    /// Looks up children once, from whichever of OnEnable, refresh or setSelectedmy runs first,
    /// guarded by isInit.
    /// </summary>
    void zAwake() {
        isInit = true;
        m_DifficultyItme = new GoldenDifficultyItme[3];
        m_DifficultyItme[0] = transform.Find("difficulty/easyButton").GetComponent<GoldenDifficultyItme>();
        m_DifficultyItme[1] = transform.Find("difficulty/simpleButton").GetComponent<GoldenDifficultyItme>();
        m_DifficultyItme[2] = transform.Find("difficulty/difficultButton").GetComponent<GoldenDifficultyItme>();
        m_GoldenCanvas = transform.root.GetComponent<GoldenCanvas>();


        m_Button    =   transform.GetComponent<Button>();
        m_Lock      =   transform.Find("Lock").GetComponent<Button>();
        m_LockImage = transform.Find("Lock/Image").GetComponent<Image>();
        m_selected  =   transform.Find("selected").GetComponent<Image>();
        m_Text      =   transform.Find("Text").GetComponent<Text>();
        m_LockText  =   transform.Find("Lock/DesText").GetComponent<Text>();
    }

    void Start () {
    }

    void OnEnable() {
        if(!isInit) {
            zAwake();
        }
        // Listeners are added on every enable and all removed on disable, so toggling the object
        // never stacks duplicate handlers.
        m_Button.onClick.AddListener(EnterInitInif);
        m_Lock  .onClick.AddListener(InvalidClicks);
    }

    void OnDisable() {
        m_Button.onClick.RemoveAllListeners();
        m_Lock  .onClick.RemoveAllListeners();
    }

    public void refresh(ModeData.GoldenModeLock _checkpoint, GameDefine.GOLDEN_MODE _goledenMode, bool _isAddNum, string _LockText) {
        if (!isInit) {
            zAwake();
        }
        // Cleared first so a board refreshed from playable to locked stops showing the selection
        // mark.
        m_islock = false;
        m_goledenMode = _goledenMode;
        if (_goledenMode != GameDefine.GOLDEN_MODE.GOLDEN_NONE) {
            // The unlock check tests the level id in m_ModeLock against mode group 1; while that
            // level is locked, the lock text shows its name instead.
            if (SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock((int)_checkpoint.m_ModeLock)) {
                if (SaveManager.Instance.LoadGoldenTime((int)_goledenMode) >= 1) {
                    m_Button.interactable = true;
                    m_Text.gameObject.SetActive(true);
                    m_Lock.gameObject.SetActive(false);
                    m_Text.text = "剩余挑战次数：" + SaveManager.Instance.LoadGoldenTime((int)_goledenMode).ToString();
                    m_islock = true;
                    // Each playable board that is refreshed claims the current mode, so after a
                    // list refresh the last playable entry is current until the player picks
                    // another.
                    GlobalData.CurGoldenMode = _goledenMode;
                }
                else {
                    m_Button.interactable = false;
                    m_Text.gameObject.SetActive(false);
                    m_Lock.gameObject.SetActive(true);
                    m_LockImage.gameObject.SetActive(false);
                    m_LockText.text = "挑战次数已经用完!";
                }
            } else {
                m_LockImage.gameObject.SetActive(true);
                m_Button.interactable = false;
                m_Text.gameObject.SetActive(false);
                m_Lock.gameObject.SetActive(true);
                m_LockText.text = ModeData.getCheckpointsName((int)_checkpoint.m_ModeLock);
            }
        } else {
            m_LockImage.gameObject.SetActive(true);
            m_Button.interactable = false;
            m_Text.gameObject.SetActive(false);
            m_Lock.gameObject.SetActive(true);
            m_LockText.text = "敬请期待!";
        }
        // Must run after m_islock and CurGoldenMode are set above; refreshDifficulty must follow
        // the interactable change because it reads it.
        setSelectedmy();
        refreshDifficulty(_checkpoint);
    }


    private void refreshDifficulty(ModeData.GoldenModeLock _checkpoint) {
        int temp = -99;
        // Picks the highest tier the player level reaches: with easy 5, simple 15, difficult 30
        // and level 20, temp becomes 2, m_Selected becomes 1, and only the middle button starts
        // selected.
        if (PlayerDataManager.GetInstance().GetPlayerLevel() >= (int)_checkpoint.m_difficult) {
            temp = 3;
        }
        else if (PlayerDataManager.GetInstance().GetPlayerLevel() >= (int)_checkpoint.m_simple) {
            temp = 2;
        }
        else if (PlayerDataManager.GetInstance().GetPlayerLevel() >= (int)_checkpoint.m_easy) {
            temp = 1;
        }

        // A locked or exhausted entry selects no difficulty even when the level would allow one.
        if(temp > 0 && m_Button.interactable) {
            this.m_Selected = temp - 1;
        }
        else {
            temp = -99;
            this.m_Selected = -99;
        }

       m_DifficultyItme[0].init(0, _checkpoint, temp == 1);
       m_DifficultyItme[1].init(1, _checkpoint, temp == 2);
       m_DifficultyItme[2].init(2, _checkpoint, temp == 3);
    }

    private void EnterInitInif() {
        if (m_goledenMode != GameDefine.GOLDEN_MODE.GOLDEN_NONE) {
            GlobalData.CurGoldenMode = m_goledenMode;
        }
        m_GoldenCanvas.setSelecteModel();
    }

    private void InvalidClicks() {
        PopUiManager.GetInstance().CreateGameHint(transform.root.transform, "暂未解锁", 1);
    }

    public void DebugBuildset() {
        if (Application.platform == RuntimePlatform.OSXEditor ||
           Application.platform == RuntimePlatform.WindowsEditor || Debug.isDebugBuild) {
            m_islock = true;
            m_Button.interactable = true;
            m_Text.gameObject.SetActive(true);
            m_Lock.gameObject.SetActive(false);
            m_Text.text = "测试状态";
            m_DifficultyItme[0].DebugBuildset();
            m_DifficultyItme[1].DebugBuildset();
            m_DifficultyItme[2].DebugBuildset();
        }
    }

    public void setSelectedDifficulty(int _Difficulty) {
        if (m_Selected >= 0) {
            // Re-selecting the same index leaves its button as it is; only a different, previously
            // chosen button is turned off.
            if (m_Selected != _Difficulty) {
                m_DifficultyItme[(int)m_Selected].SetSelectedmy(false, true);
            }
        }
        // The placeholder mode never becomes the current mode, though m_Selected is still updated
        // below.
        if (m_goledenMode != GameDefine.GOLDEN_MODE.GOLDEN_NONE) {
            GlobalData.CurGoldenMode = m_goledenMode;
            m_GoldenCanvas.setSelecteModel();
        }
        m_Selected = _Difficulty;
    }

    public void setSelectedmy() {
        if(!isInit) {
            zAwake();
        }
        if (GlobalData.CurGoldenMode == m_goledenMode && m_islock) {
            m_selected.gameObject.SetActive(true);
        }
        else {
            m_selected.gameObject.SetActive(false);
        }
    }
}

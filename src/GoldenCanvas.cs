/*
 * Golden-mode selection screen. On enable it clears the chosen golden mode, refreshes the three
 * mode boards with their unlock rules, hooks the start and buy buttons and broadcasts MODEMAINTAG
 * 105. On disable it removes those hooks and sends -1. GoGolden turns the chosen mode and its
 * board's selected difficulty into GlobalData settings. GotoBattle then loads the loading scene
 * for E_Golden5 when that mode is not locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldenCanvas : MonoBehaviour {
    private Button m_GoGoldenButton;
    private Button m_AddGoldenButton;
    private GoldenBuyBoard m_GoldenBuyBoard;
    private Transform m_trans;

    private GoldenModelBoard m_GoldModel;
    private GoldenModelBoard m_CrackModel;
    private GoldenModelBoard m_ZombieModel;
    private EN_MODETYPE curType;

    private void Awake()
    {
        m_trans = transform;
        m_GoldModel = m_trans.Find("scrall/Root/GoldButton").GetComponent<GoldenModelBoard>();
        m_CrackModel = m_trans.Find("scrall/Root/CrackButton").GetComponent<GoldenModelBoard>();
        m_ZombieModel = m_trans.Find("scrall/Root/ZombieButton").GetComponent<GoldenModelBoard>();
        m_GoGoldenButton = m_trans.Find("GoGoldenButton").GetComponent<Button>();
        m_AddGoldenButton = m_trans.Find("AddGoldenButton").GetComponent<Button>();
        m_GoldenBuyBoard = m_trans.Find("GoldenBuyBoard").GetComponent<GoldenBuyBoard>();
    }

    private void OnEnable()
    {
        refresh();
        vp_TargetEvent.Register(m_trans, EventName.MAINMENUBACK, OnBackMain);
        m_GoGoldenButton.onClick.AddListener(GoGolden);
        m_AddGoldenButton.onClick.AddListener(AddGoldenNum);
        vp_GlobalEvent<int>.Send(EventName.MODEMAINTAG, 105);
    }

    private void OnDisable()
    {
        m_GoGoldenButton.onClick.RemoveAllListeners();
        m_AddGoldenButton.onClick.RemoveAllListeners();
        vp_TargetEvent.Unregister(m_trans, EventName.MAINMENUBACK, OnBackMain);
        vp_GlobalEvent<int>.Send(EventName.MODEMAINTAG, -1);
    }

    private void OnBackMain()
    {
        MainFunc.back();
    }

    private void AddGoldenNum()
    {
        // The screen plays E_Golden5 (its MODEMAINTAG 105), whose attempts the board sells.
        m_GoldenBuyBoard.gameObject.SetActive(true);
        m_GoldenBuyBoard.Refresh(EN_MODETYPE.E_Golden5);
    }

    /// <summary>
    /// CurGoldenMode is cleared first, so GoGolden rejects a start until a mode is chosen again.
    /// Each board receives a lock value, its mode, a condition taken from saved progress, and a
    /// hint text. The zombie board is given g_null as its mode.
    /// </summary>
    private void refresh()
    {
        GlobalData.CurGoldenMode = GameDefine.GOLDEN_MODE.g_null;
        m_GoldModel.refresh(ModeData.GoldLockInt, GameDefine.GOLDEN_MODE.g_ballon,
            (SaveManager.Instance.GetMaxLevel() - 1 <= 60), "剧情模式每胜利5次增加1次挑战次数");
        m_CrackModel.refresh(ModeData.CrackLockInt, GameDefine.GOLDEN_MODE.g_parachute,
            (SaveManager.Instance.loadEquipUpNum() <= 200), "装备强化10次增加1次挑战次数");
        m_ZombieModel.refresh(ModeData.ZombieLockInt, GameDefine.GOLDEN_MODE.g_null,
            (SaveManager.Instance.loadWeaponUpNum() <= 400), "武器强化10次增加1次挑战次数");
        setSelecteModel();
    }

    public void setSelecteModel()
    {
        m_GoldModel.setSelectedmy();
        m_CrackModel.setSelectedmy();
        m_ZombieModel.setSelectedmy();
    }

    /// <summary>
    /// Only g_ballon and g_parachute map to a difficulty; any other mode leaves -1 and shows the
    /// no-mode hint. Example: g_ballon with m_Selected 1 gives difficulty value 2. The mode's
    /// golden time is saved as -1 before the scene loads.
    /// </summary>
    public void GoGolden()
    {
        int gameChackpoint = -1;
        switch (GlobalData.CurGoldenMode)
        {
            case GameDefine.GOLDEN_MODE.g_ballon:
                gameChackpoint = (int)m_GoldModel.m_Selected + 1;
                break;
            case GameDefine.GOLDEN_MODE.g_parachute:
                gameChackpoint = (int)m_CrackModel.m_Selected + 1;
                break;
        }
        if ((int)GlobalData.CurGoldenMode != 0 && gameChackpoint > 0)
        {
            GlobalData.CurGoldenModeDifficulty = (GameDefine.GOLDEN_MODE_DIFFICULTY)gameChackpoint;
            SaveManager.Instance.SaveGoldenTime((int)GlobalData.CurGoldenMode, -1);
            EnterGoledn(EN_MODETYPE.E_Golden5);
        }
        else
        {
            PopUiManager.GetInstance().CreateGameHint(transform.root, "没有选择模式!", 1f);
        }
    }

    private void EnterGoledn(EN_MODETYPE type)
    {
        GotoBattle(type);
    }

    /// <summary>
    /// A LockState of -1 makes the call do nothing and shows no message. Otherwise the level scroll
    /// count is reset to 0 before loading.
    /// </summary>
    public void GotoBattle(EN_MODETYPE type)
    {
        if (SaveManager.Instance.ModeGroup[(int)type].LockState != -1)
        {
            AudioMusicManager.PlayEffectByID("UI_button");
            
            GlobalLevelData.Instance.SetModeType(type);
            GlobalLevelData.Instance.SetScrollLevelCount(0);

            Application.LoadLevel("loading");
        }
    }

}

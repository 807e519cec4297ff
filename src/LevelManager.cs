/*
 * Drives a level-select screen. It loads each level's lock status from SaveManager and splits the
 * level list into three equal ranges, one per difficulty mode. Levels are shown five to a page on
 * three reused map panels, which hold the current, next and previous page. Awake builds the panels
 * and picks a starting page. OnEnable schedules DelayRefresh, which resolves the mode through
 * SetDifficulty, recomputes the page and redraws through RefreshMap; RefreshMap then selects the
 * highest unlocked level on the page and hands its absolute id to GlobalLevelData and the info
 * board. The methods share m_mode, m_difficultyNum (index of the mode's first level) and
 * m_pageNum, so whichever one changes the mode must also update the other two before RefreshMap
 * runs.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Values are cast directly from the int stored by SaveManager.GetLevelMode, so their order
    /// must match that stored number.
    /// </summary>
    public enum LEVEL_MODE
    { 
        Simple = 0,
        Difficult,
        Hell
    }

    private Transform m_pressAnimation;

    private InfoBoardManager m_infoBoardManager;
    private DirectionButtonEvent m_directButton;

    private GameObject m_lockInfo;
    private GameObject m_unLockInfo;
    private GameObject m_lockButton;

    private Text m_infoText;
    private Text m_desText;
    private GameObject m_infoLockTips;
    private Image m_infoImage;

    private Button m_startButton;
    /// <summary>
    /// Zero-based index in m_levelstatus of the first level of the active mode; RefreshLevelStatus
    /// compares it against the three range starts to tell which mode is active.
    /// </summary>
    private int m_difficultyNum = 0;
    /// <summary>
    /// Per-level status indexed from 0 by absolute level; 0 means locked and is the only value the
    /// display treats differently, while Awake writes 1 for the newly opened level and 2 for levels
    /// it marks as passed.
    /// </summary>
    private int[] m_levelstatus;
    private int[] m_levelStar;

    private int m_maxlevelCount;
    /// <summary>
    /// Start indices of the three equal mode ranges; with m_maxlevelCount 90 they are 0, 30 and 60.
    /// </summary>
    private int m_maxSimpleNum;
    private int m_maxDifficultyNum;
    private int m_maxHellNum;
    private GameObject m_levelInfoBoard;
    private int m_IsFirstClick;
    private LEVEL_MODE m_mode = LEVEL_MODE.Simple;

    private Image m_simpleImage;
    private Image m_difficultImage;
    private Image m_hellImage;

    /// <summary>
    /// While true, Update fades m_mask out; ShowMask sets it back to true.
    /// </summary>
    private bool fade = true;
    /// <summary>
    /// Three panels that are scrolled and recycled; each one's MapPanelData.m_pos (0, 1 or -1)
    /// tells which slot it currently fills, not its array index.
    /// </summary>
    private GameObject[] m_MapObj = new GameObject[3];

    /// <summary>
    /// Horizontal distance between neighbouring panels, used once when placing the forward and
    /// backward panels.
    /// </summary>
    private Vector3 m_mapWidth = new Vector3(1280, 0, 0);

    private GameObject m_scrollNode;

    [HideInInspector]
    public int m_pageNum = 0;
    public GameObject mapPanel;

    /// <summary>
    /// Refilled by BindButton from whichever panel is in the present slot.
    /// </summary>
    private Button[] m_levelButton = new Button[5];



    private Sprite m_lockIcon;
    private Sprite m_unlockIcon;

    private Sprite m_normalIcon;
    private Sprite m_trainIcon;
    private Sprite m_bustIcon;
    private Sprite m_hostageIcon;
    private Sprite m_surviveIcon;
    private Sprite m_sniperIcon;
    private Sprite m_bossIcon;

    private Sprite m_normalLockIcon;
    private Sprite m_trainLockIcon;
    private Sprite m_bustLockIcon;
    private Sprite m_hostageLockIcon;
    private Sprite m_surviveLockIcon;
    private Sprite m_sniperLockIcon;
    private Sprite m_bossLockIcon;

    private CanvasGroup m_mask;

	private void Awake()
	{

        // Integer division drops any remainder, so with a count that is not a multiple of three
        // the last levels fall outside every mode range.
        m_maxlevelCount = (int)SaveManager.Instance.m_maxLevelCount;
        m_maxSimpleNum = 0 * (m_maxlevelCount / 3);
        m_maxDifficultyNum = 1 * (m_maxlevelCount / 3);
        m_maxHellNum = 2 * (m_maxlevelCount / 3);

        m_difficultyNum = m_maxSimpleNum;


        m_infoBoardManager = GameObject.Find("infoBoard").GetComponent<InfoBoardManager>();

        m_levelstatus = SaveManager.Instance.loadLevelStatus();
        m_levelStar = SaveManager.Instance.loadLevelStar();
        // When the initial_info table sets level_no above 1, the first level_no levels are forced
        // to the passed state with three stars, and the level right after them is opened if it was
        // still locked.
        if (initial_info.Instance().getIntById("1", "level_no") > 1)
        {
            int currentCanPlay = initial_info.Instance().getIntById("1", "level_no");
            for (int i = 0; i < currentCanPlay; i++)
            {
                if (m_levelstatus[i] != 2)
                {
                    m_levelstatus[i] = 2;
                    // Only the star count is saved here; the status value 2 is written to the
                    // in-memory array alone.
                    SaveManager.Instance.saveLevelStar(i + 1, 3);

                }
            }
            // The bounds check keeps the unlock step from indexing past the last level when
            // level_no covers every level.
            if (currentCanPlay < m_levelstatus.Length)
            {
                if (m_levelstatus[currentCanPlay] == 0)
                {
                    m_levelstatus[currentCanPlay] = 1;
                    SaveManager.Instance.saveLevelStatus(currentCanPlay, 1);
                }
            }
        }

        m_unLockInfo = (m_infoBoardManager.transform.Find("unlockInfo")).gameObject;
        m_lockInfo = (m_infoBoardManager.transform.Find("lockInfo")).gameObject;
        m_lockButton = (m_infoBoardManager.transform.Find("ImageLock")).gameObject;
        m_infoText = (m_infoBoardManager.transform.Find("Title/info_text")).gameObject.GetComponent<Text>();

        m_desText = (m_infoBoardManager.transform.Find("Des")).gameObject.GetComponent<Text>();
        m_infoLockTips = (m_infoBoardManager.transform.Find("lockInfo/lock_tips")).gameObject;
        m_infoImage = (m_infoBoardManager.transform.Find("info/info_image")).gameObject.GetComponent<Image>();
        m_directButton = transform.Find("background/directionButton").GetComponent<DirectionButtonEvent>();
        m_startButton = (m_infoBoardManager.transform.Find("battleStart")).gameObject.GetComponent<Button>();

        m_simpleImage = transform.Find("background/difficultyManager/simple/ImageSimple").GetComponent<Image>();
        m_difficultImage = transform.Find("background/difficultyManager/hard/ImageHard").GetComponent<Image>();
        m_hellImage = transform.Find("background/difficultyManager/hell/ImageHell").GetComponent<Image>();
        m_mask = transform.Find("background/Mask").GetComponent<CanvasGroup>();
      
        // RefreshMap is also called from outside through this global event; OnDestroy unregisters
        // it.
        vp_GlobalEvent.Register(EventName.REFRESH_LEVELUI, RefreshMap);
        m_startButton.onClick.AddListener(OpenInfoBoard);

        m_scrollNode = transform.Find("background/scollNode").gameObject;
        m_lockIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_lock");
        m_unlockIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_unlock");

        m_normalIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_killIcon_unlock");
        m_trainIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_trainIcon_unlock");
        m_bustIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_bustIcon_unlock");
        m_hostageIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_hostageIcon_unlock");
        m_surviveIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_iconSurvive_unlock");
        m_sniperIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_iconSniper_unlock");
        m_bossIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_bossIcon_unlock");

        m_normalLockIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_killIcon_lock");
        m_trainLockIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_trainIcon_lock");
        m_bustLockIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_bustIcon_lock");
        m_hostageLockIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_hostageIcon_lock");
        m_surviveLockIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_iconSurvive_lock");
        m_sniperLockIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_iconSniper_lock");
        m_bossLockIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_bossIcon_lock");
        m_levelInfoBoard = transform.Find("background/LevelInfoBoard").gameObject;
        // Panels must exist before the page number is used to fill them below.
        AddMapPanel();

        // Awake runs before any mode has been loaded, so m_mode is still Simple here and the page
        // comes from the Simple range unless a finished level says otherwise.
        m_pageNum = ReturnCurrentLevelPage();

        m_MapObj[0].GetComponent<MapPanelData>().InitiateMap();
        m_MapObj[0].GetComponent<MapPanelData>().RefreshMapData(m_pageNum);

        m_MapObj[1].GetComponent<MapPanelData>().InitiateMap();
        m_MapObj[1].GetComponent<MapPanelData>().RefreshMapData(m_pageNum + 1);

        m_MapObj[2].GetComponent<MapPanelData>().InitiateMap();
        m_MapObj[2].GetComponent<MapPanelData>().RefreshMapData(m_pageNum - 1);

        // Only the panel in the present slot gets click listeners; the neighbours are rebound when
        // they scroll into view and RefreshMap runs.
        BindButton(presentMap(m_MapObj[0], m_MapObj[1], m_MapObj[2]));

        // m_IsFirstClick is only reset here and is not read anywhere in the shown class.
        m_IsFirstClick = 0;
    }

    /// <summary>
    /// 添加的地图区域
    /// </summary>
    private void AddMapPanel()
    {
        // Each panel is created at the scroll node, reparented under it, then given an anchored
        // offset of 0, +1280 or -1280 on x and unit scale, with m_pos matching that offset.
        m_MapObj[0] = (GameObject)Instantiate(mapPanel, m_scrollNode.transform.position, Quaternion.identity);
        m_MapObj[0].transform.SetParent(m_scrollNode.transform);
        m_MapObj[0].GetComponent<MapPanelData>().m_pos = 0;
        m_MapObj[0].SetActive(true);
        m_MapObj[0].transform.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        m_MapObj[0].transform.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        m_MapObj[1] = (GameObject)Instantiate(mapPanel, m_scrollNode.transform.position, Quaternion.identity);
        m_MapObj[1].transform.SetParent(m_scrollNode.transform);
        m_MapObj[1].GetComponent<MapPanelData>().m_pos = 1;
        m_MapObj[1].SetActive(true);
        m_MapObj[1].transform.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero + m_mapWidth;
        m_MapObj[1].transform.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        m_MapObj[2] = (GameObject)Instantiate(mapPanel, m_scrollNode.transform.position, Quaternion.identity);
        m_MapObj[2].transform.SetParent(m_scrollNode.transform);
        m_MapObj[2].GetComponent<MapPanelData>().m_pos = -1;
        m_MapObj[2].SetActive(true);
        m_MapObj[2].transform.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero - m_mapWidth;
        m_MapObj[2].transform.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// 现在显示的地图
    /// </summary>
    /// <param name="_map1"></param>
    /// <param name="_map2"></param>
    /// <param name="_map3"></param>
    /// <returns></returns>
    private GameObject presentMap(GameObject _map1, GameObject _map2, GameObject _map3)
    {
        if (_map1.GetComponent<MapPanelData>().m_pos == 0)
        {
            return _map1;
        }
        else if (_map2.GetComponent<MapPanelData>().m_pos == 0)
        {
            return _map2;
        }
        else
        {
            return _map3;
        }
    }

    /// <summary>
    /// 正方向位置的地图
    /// </summary>
    /// <param name="_map1"></param>
    /// <param name="_map2"></param>
    /// <param name="_map3"></param>
    /// <returns></returns>
    private GameObject forwardMap(GameObject _map1, GameObject _map2, GameObject _map3)
    {
        if (_map1.GetComponent<MapPanelData>().m_pos == 1)
        {
            return _map1;
        }
        else if (_map2.GetComponent<MapPanelData>().m_pos == 1)
        {
            return _map2;
        }
        else
        {
            return _map3;
        }
    }

    /// <summary>
    /// 反方向位置的地图
    /// </summary>
    /// <param name="_map1"></param>
    /// <param name="_map2"></param>
    /// <param name="_map3"></param>
    /// <returns></returns>
    private GameObject backwardMap(GameObject _map1, GameObject _map2, GameObject _map3)
    {
        if (_map1.GetComponent<MapPanelData>().m_pos == -1)
        {
            return _map1;
        }
        else if (_map2.GetComponent<MapPanelData>().m_pos == -1)
        {
            return _map2;
        }
        else
        {
            return _map3;
        }
    }

    /// <summary>
    /// 向左移动
    /// </summary>
    public void MoveLeft()
    {
        GameObject map = presentMap(m_MapObj[0], m_MapObj[1], m_MapObj[2]);
        // Resets the mask to fully opaque so it fades out over the page change.
        ShowMask();
        m_pageNum--;
        m_MapObj[0].GetComponent<MapPanelData>().MoveLeft();
        m_MapObj[1].GetComponent<MapPanelData>().MoveLeft();
        m_MapObj[2].GetComponent<MapPanelData>().MoveLeft();
    }

    /// <summary>
    /// 向右移动
    /// </summary>
    public void MoveRight()
    {
        GameObject map = presentMap(m_MapObj[0], m_MapObj[1], m_MapObj[2]);
        ShowMask();
        m_pageNum++;
        m_MapObj[0].GetComponent<MapPanelData>().MoveRight();
        m_MapObj[1].GetComponent<MapPanelData>().MoveRight();
        m_MapObj[2].GetComponent<MapPanelData>().MoveRight();
    }

    /// <summary>
    /// 刷新监听
    /// </summary>
    private void RefreshMap()
    {
        GameObject present = presentMap(m_MapObj[0], m_MapObj[1], m_MapObj[2]);
        GameObject forward = forwardMap(m_MapObj[0], m_MapObj[1], m_MapObj[2]);
        GameObject backward = backwardMap(m_MapObj[0], m_MapObj[1], m_MapObj[2]);

        present.GetComponent<MapPanelData>().RefreshMapData(m_pageNum);
        forward.GetComponent<MapPanelData>().RefreshMapData(m_pageNum + 1);
        backward.GetComponent<MapPanelData>().RefreshMapData(m_pageNum - 1);

        // The present panel is updated first and the neighbours after it. Each RefreshStatus call
        // ends by re-selecting a level on m_pageNum, so the info board shows the last call's
        // result.
        RefreshStatus(present, m_pageNum);
        // Neighbour status is skipped past the last page (5) and before page 0, because
        // RefreshStatus would otherwise read outside the mode's part of m_levelstatus.
        if (m_pageNum < 5)
        {
            RefreshStatus(forward, m_pageNum + 1);
        }
        if (m_pageNum > 0)
        {
            RefreshStatus(backward, m_pageNum - 1);
        }
        BindButton(present);

        m_directButton.updateButtonStatus();
        // Tells the forward panel, if it listens, to hide its map effect; DontRequireReceiver
        // keeps the send from failing when nothing handles it.
        vp_TargetEvent<bool>.Send(forward, EventName.HIDE_MAP_EFFECT, false, vp_TargetEventOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Looks up the five buttons level/level_1 to level/level_5 on the given panel and gives each
    /// one a ChooseLevel call with its 1-based slot and that panel.
    /// </summary>
    private void BindButton(GameObject _presentMap)
    {
        // bind press event to each level

        for (int i = 0; i < 5; ++i)
        {
            m_levelButton[i] = _presentMap.transform.Find("level/level_" + (i + 1)).GetComponent<Button>();
            m_levelButton[i].onClick.RemoveAllListeners();
        }

        // Earlier runtime listeners are cleared above, so a panel bound more than once still calls
        // ChooseLevel once per click.
        m_levelButton[0].onClick.AddListener(()=> { ChooseLevel(1, _presentMap); });
        m_levelButton[1].onClick.AddListener(()=> { ChooseLevel(2, _presentMap); });
        m_levelButton[2].onClick.AddListener(()=> { ChooseLevel(3, _presentMap); });
        m_levelButton[3].onClick.AddListener(()=> { ChooseLevel(4, _presentMap); });
        m_levelButton[4].onClick.AddListener(()=> { ChooseLevel(5, _presentMap); });
    }

    private void OnEnable()
    {
        // The refresh is delayed by 0.01 s, so the screen is redrawn just after being enabled
        // rather than inside OnEnable itself.
        ShowMask();
        Invoke("DelayRefresh", 0.01f);

        // Touch input stays blocked for 0.8 s, until DelayEnterLevelChoose unblocks it and tells
        // the guide system the level-choose UI is open.
        GuideSystem.ShieldTouch();
        Invoke("DelayEnterLevelChoose", 0.8f);
    }

    private void OnDestroy()
    {
        m_startButton.onClick.RemoveAllListeners();
        vp_GlobalEvent.Unregister(EventName.REFRESH_LEVELUI, RefreshMap);
    }

	private void DelayRefresh()
    {
        // Highest level reached, per SaveManager; the mode lookup below uses the level after it.
        int lastLevel = SaveManager.Instance.getLineLevelMaxLevel();
        // After a finished level, the mode comes from the level just played; otherwise it comes
        // from the next unplayed level. The GetLevelMode return value is discarded, and
        // SetDifficulty reads the mode back from SaveManager.
        if (GlobalLevelData.Instance.m_isfinishLevel)
        {
            GlobalLevelData.Instance.GetLevelMode(GlobalLevelData.Instance.levelNum);
            SetDifficulty();
        }
        else
        {
            GlobalLevelData.Instance.GetLevelMode(lastLevel + 1);
            SetDifficulty();
        }
        // Must be cleared only after SetDifficulty, because ReturnCurrentLevelPage and
        // RefreshStatus inside it branch on this flag to select the finished level's page.
        GlobalLevelData.Instance.m_isfinishLevel = false;
    }

    private void DelayEnterLevelChoose()
    {
        GuideSystem.NoShieldTouch();
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "EnterUI", "LevelChoose");
    }

    /// <summary>
    /// 设置难度系数
    /// </summary>
    public void SetDifficulty()
    {
        // Reads the saved mode, sets the level offset, the visible mode image and
        // GlobalLevelData.m_isSimple. It then recomputes the page and redraws.
        transform.GetComponent<LevelCanvasManager>().ItemChooseReturn();
        m_mode = (LEVEL_MODE)SaveManager.Instance.GetLevelMode();
        switch (m_mode)
        {
            case LEVEL_MODE.Simple:
                {
                    m_difficultyNum = m_maxSimpleNum;
                    m_simpleImage.gameObject.SetActive(true);
                    m_difficultImage.gameObject.SetActive(false);
                    m_hellImage.gameObject.SetActive(false);
                    GlobalLevelData.Instance.m_isSimple = true;
                    break;
                }
            case LEVEL_MODE.Difficult:
                {
                    m_difficultyNum = m_maxDifficultyNum;
                    // Difficult and Hell both report guide step 47 as finished; Simple does not.
                    vp_GlobalEvent<int>.Send("GUIDE_FINISH", 47);
                    m_simpleImage.gameObject.SetActive(false);
                    m_difficultImage.gameObject.SetActive(true);
                    m_hellImage.gameObject.SetActive(false);
                    GlobalLevelData.Instance.m_isSimple = false;
                    break;
                }
            case LEVEL_MODE.Hell:
                {
                    m_difficultyNum = m_maxHellNum;
                    vp_GlobalEvent<int>.Send("GUIDE_FINISH", 47);
                    m_simpleImage.gameObject.SetActive(false);
                    m_difficultImage.gameObject.SetActive(false);
                    m_hellImage.gameObject.SetActive(true);
                    GlobalLevelData.Instance.m_isSimple = false;
                    break;
                }
        }
        m_directButton.updateDefaultPageStatus();
        // ReturnCurrentLevelPage can overwrite m_difficultyNum and the mode images that the switch
        // above set, according to which range the chosen level falls in.
        m_pageNum = ReturnCurrentLevelPage();
        RefreshMap();
    }

    /// <summary>
    /// 刷新章节状态
    /// </summary>
    /// <param name="_mapObj"></param>
    /// <param name="_curPageNum"></param>
    private void RefreshStatus(GameObject _mapObj, int _curPageNum)
    {
        // First level index of the page. For example, in Difficult with m_maxDifficultyNum 30 and
        // page 2, levelNum = 2 * 5 + 30 = 40, covering levels 41 to 45.
        int levelNum = 0;
        switch (m_mode)
        {
            case LEVEL_MODE.Simple:
                {
                    levelNum = _curPageNum * 5;
                    break;
                }
            case LEVEL_MODE.Difficult:
                {
                    levelNum = _curPageNum * 5 + m_maxDifficultyNum;
                    break;
                }
            case LEVEL_MODE.Hell:
                {
                    levelNum = _curPageNum * 5 + m_maxHellNum;
                    break;
                }
        }

        // i walks absolute indices in m_levelstatus while j walks the panel's five level slots.
        for (int i = levelNum, j = 0; i < levelNum + 5; ++i, ++j)
        {
            int statusNum = m_levelstatus[i];
            var levelObj = _mapObj.GetComponent<MapPanelData>().m_level[j];
            var statusImage = levelObj.transform.Find("Status").GetComponent<Image>();
            var levelIcon = levelObj.transform.Find("Icon/Image").GetComponent<Image>();
            var levelText = levelObj.transform.Find("Name").GetComponent<Text>();
            var levelButton = levelObj.GetComponent<Button>();
            var ani =  levelObj.GetComponent<Animator>();
            // clear all animation first
            ani.Play(0, -1, 0f);
            ani.Update(0f);
            ani.enabled = false;

            // The game-mode id is looked up with the 1-based level number.
            GameModeManager.E_MODE type = (GameModeManager.E_MODE)AdventureUIManager.GetLevelModeById(i + 1);
           
            // unlock status
            if (statusNum == 0)
            {
                statusImage.sprite = m_lockIcon;
                switch (type)
                {
                    case GameModeManager.E_MODE.BUST:levelIcon.sprite = m_bustLockIcon; levelText.text = "爆破"; break;
                    case GameModeManager.E_MODE.SAVE_PEOPLE: levelIcon.sprite = m_hostageLockIcon; levelText.text = "人质"; break;
                    case GameModeManager.E_MODE.BOSS: levelIcon.sprite = m_bossLockIcon; levelText.text = "BOSS"; break;
                    case GameModeManager.E_MODE.PARKOUR: levelIcon.sprite = m_trainLockIcon; levelText.text = "列车"; break;
                    case GameModeManager.E_MODE.SURVIVE: levelIcon.sprite = m_surviveLockIcon; levelText.text = "生存"; break;
                    case GameModeManager.E_MODE.SNIPER: levelIcon.sprite = m_sniperLockIcon; levelText.text = "狙击"; break;
                    // PVP levels reuse the boss icon and the BOSS label.
                    case GameModeManager.E_MODE.PVP: levelIcon.sprite = m_bossLockIcon; levelText.text = "BOSS"; break;
                    default: levelIcon.sprite = m_normalLockIcon; levelText.text = "杀戮"; break;
                }
            }
            else
            {
                statusImage.sprite = m_unlockIcon;
                switch (type)
                {
                    case GameModeManager.E_MODE.BUST: levelIcon.sprite = m_bustIcon; levelText.text = "爆破"; break;
                    case GameModeManager.E_MODE.SAVE_PEOPLE: levelIcon.sprite = m_hostageIcon; levelText.text = "人质"; break;
                    case GameModeManager.E_MODE.BOSS: levelIcon.sprite = m_bossIcon; levelText.text = "BOSS"; break;
                    case GameModeManager.E_MODE.PARKOUR: levelIcon.sprite = m_trainIcon; levelText.text = "列车"; break;
                    case GameModeManager.E_MODE.SURVIVE: levelIcon.sprite = m_surviveIcon; levelText.text = "生存"; break;
                    case GameModeManager.E_MODE.SNIPER: levelIcon.sprite = m_sniperIcon; levelText.text = "狙击"; break;
                    case GameModeManager.E_MODE.PVP: levelIcon.sprite = m_bossIcon; levelText.text = "BOSS"; break;
                    default: levelIcon.sprite = m_normalIcon; levelText.text = "杀戮"; break;
                }
            }
            // Locked levels cannot be clicked, so ChooseLevel only runs for unlocked levels.
            levelButton.interactable = statusNum != 0;

            statusImage.SetNativeSize();
            levelIcon.SetNativeSize();
        }

       

        // The panel's lock overlay depends only on the page's first level: it is shown when that
        // level is still locked.
        if (m_levelstatus[levelNum] != 0)
        {
            _mapObj.GetComponent<MapPanelData>().m_lockImage.SetActive(false);
        }
        else
        {
            _mapObj.GetComponent<MapPanelData>().m_lockImage.SetActive(true);
        }

        // Selection uses m_pageNum, the page in view, whichever panel was just filled.
        if (GlobalLevelData.Instance.m_isfinishLevel)
        {
            ChoosFinishPageLevel(_mapObj, m_pageNum);
        }
        else
        {
            ChoosPageLevel(_mapObj, m_pageNum);
        }
    }

    /// <summary>
    /// Reads the level_mode column of the row whose id is the level number followed by "_1";
    /// RefreshStatus gets its mode from AdventureUIManager.GetLevelModeById instead.
    /// </summary>
    private int GetLevelModeById(int id)
    {
        int levelMode = 0;
        CSVReader levelCSV = level.Instance();

        levelMode = levelCSV.getIntById(id.ToString() + "_1", "level_mode");
        return levelMode;
    }

    /// <summary>
    /// Shows or hides the three star holders starUnderboard_1 to starUnderboard_3.
    /// </summary>
    private void AllStarControl(Transform levelObject, bool isShow)
    {
        for (int j = 1; j <= 3; j++)
        {
            levelObject.Find("starUnderboard_" + j).gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// Hides all three stars, then shows the first starCount of them; starCount is expected to be 0
    /// to 3, as only those holders exist.
    /// </summary>
    private void showAllStarCount(Transform levelObject, int starCount)
    {
        for (int j = 1; j <= 3; j++)
        {
            levelObject.Find("starUnderboard_" + j + "/star_" + j).gameObject.SetActive(false);
        }

        for (int n = 1; n <= starCount; n++)
        {
            levelObject.Find("starUnderboard_" + n + "/star_" + n).gameObject.SetActive(true);
        }


    }

    /// <summary>
    /// 判读是否解锁
    /// </summary>
    /// <param name="_mapObj"></param>
    /// <param name="pageNum"></param>
    private void ChoosFinishPageLevel(GameObject _mapObj, int pageNum)
    {
        // Only pages 0 to 5 match; any other page number leaves the selection and lock panels
        // untouched.
        for (int x = 0; x < 6; x++)
        {
            if (pageNum == x)
            {
                bool isLock = true;

                // Scans the page from its last level down to its first, so the highest unlocked
                // level wins. For example, page 1 with offset 30 scans indices 39 to 35; if 37 is
                // the highest unlocked one, level 38 is selected.
                for (int i = 4 + x * 5 + m_difficultyNum; i >= x * 5 + m_difficultyNum; i--)
                {
                    if (m_levelstatus[i] != 0)
                    {
                        RefreshLevelStatus(pageNum, i + 1, _mapObj);
                        isLock = false;
                        break;
                    }
                }


                // Chapter numbers start at 1, so page 0 is chapter 1; a fully locked page switches
                // the info board to its lock view.
                isLockChapterEffect(_mapObj, pageNum + 1, isLock);

                break;
            }
        }
    }

    /// <summary>
    /// 判读是否解锁
    /// </summary>
    /// <param name="_mapObj"></param>
    /// <param name="pageNum"></param>
    public void ChoosPageLevel(GameObject _mapObj, int pageNum)
    {
        // Same selection as ChoosFinishPageLevel, but first clears the info board's condition-lock
        // display.
        m_infoBoardManager.HideConditionLock();
        for (int x = 0; x < 6; x++)
        {
            if (pageNum == x)
            {
                bool isLock = true;

                for (int i = 4 + x * 5 + m_difficultyNum; i >= x * 5 + m_difficultyNum; i--)
                {
                    if (m_levelstatus[i] != 0)
                    {
                        RefreshLevelStatus(pageNum, i + 1, _mapObj);
                        isLock = false;
                        break;
                    }
                }
                isLockChapterEffect(_mapObj, pageNum + 1, isLock);

                break;
            }
        }
    }

    /// <summary>
    /// Toggles the lock and unlock views. For a locked chapter it also broadcasts the chapter id
    /// and fills its title and unlock tips from the level_title table.
    /// </summary>
    private void isLockChapterEffect(GameObject _mapObj, int chapterIndex, bool isLock)
    {
        m_lockInfo.SetActive(isLock);
        m_lockButton.SetActive(isLock);
        m_unLockInfo.SetActive(!isLock);

        if (isLock)
        {
            switch (m_mode)
            {
                case LEVEL_MODE.Simple:
                    vp_GlobalEvent<int>.Send(EventName.CURCHAPTER, chapterIndex);
                    m_infoText.text = level_title.Instance().getById(chapterIndex.ToString(), "level_name");
                    // Chapter ids are shared across modes: Simple uses 1 to 6, Difficult adds 6
                    // and Hell adds 12, so Hell page 2 reads row 15. Any "d%" in the tip text
                    // becomes a line break.
                    m_infoLockTips.GetComponent<Text>().text = level_title.Instance().getById(chapterIndex.ToString(), "level_unlock").Replace("d%", "\n");
                    break;
                case LEVEL_MODE.Difficult:
                    vp_GlobalEvent<int>.Send(EventName.CURCHAPTER, chapterIndex + 6);
                    m_infoText.text = level_title.Instance().getById((chapterIndex + 6).ToString(), "level_name");
                    m_infoLockTips.GetComponent<Text>().text = level_title.Instance().getById((chapterIndex + 6).ToString(), "level_unlock").Replace("d%", "\n");
                    break;
                case LEVEL_MODE.Hell:
                    vp_GlobalEvent<int>.Send(EventName.CURCHAPTER, chapterIndex + 12);
                    m_infoText.text = level_title.Instance().getById((chapterIndex + 12).ToString(), "level_name");
                    m_infoLockTips.GetComponent<Text>().text = level_title.Instance().getById((chapterIndex + 12).ToString(), "level_unlock").Replace("d%", "\n");
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the page to show within the chosen level's mode. It may switch m_difficultyNum and
    /// the mode images to Difficult or Hell when the chosen level lies in those ranges.
    /// </summary>
    public int ReturnCurrentLevelPage()
    {
        int start = 0;
        int end = 0;


        // Sets the scan range, from the mode's last index down to its first; for Hell with a count
        // of 90 that is 89 down to 60.
        switch (m_mode)
        {
            case LEVEL_MODE.Simple:
                {
                    start = m_maxDifficultyNum - 1;
                    end = 0;
                    break;
                }
            case LEVEL_MODE.Difficult:
                {
                    start = m_maxHellNum - 1;
                    end = m_maxDifficultyNum;
                    break;
                }
            case LEVEL_MODE.Hell:
                {
                    start = m_maxlevelCount - 1;
                    end = m_maxHellNum;
                    break;
                }
        }

        if (GlobalLevelData.Instance.m_isfinishLevel)
        {
            // The finished level decides the range. The -12 and -6 page offsets equal
            // m_maxHellNum/5 and m_maxDifficultyNum/5 only when each mode holds 30 levels. For
            // example, level 67 gives (67 - 1) / 5 - 12 = 1, the second Hell page.
            if (GlobalLevelData.Instance.levelNum - 1 > m_maxHellNum - 1)
            {
                m_difficultyNum = m_maxHellNum;
                m_simpleImage.gameObject.SetActive(false);
                m_difficultImage.gameObject.SetActive(false);
                m_hellImage.gameObject.SetActive(true);

                return (GlobalLevelData.Instance.levelNum - 1) / 5 - 12;

            }
            else if (GlobalLevelData.Instance.levelNum - 1 > m_maxDifficultyNum - 1)
            {
                m_difficultyNum = m_maxDifficultyNum;
                m_simpleImage.gameObject.SetActive(false);
                m_difficultImage.gameObject.SetActive(true);
                m_hellImage.gameObject.SetActive(false);

                return (GlobalLevelData.Instance.levelNum - 1) / 5 - 6;
            }
            else
            {
                // A finished Simple level leaves m_difficultyNum and the mode images as they were.
                return (GlobalLevelData.Instance.levelNum - 1) / 5;
            }
        }
        else
        {
            // The highest unlocked level in the current mode's range sets the page. For example,
            // in Difficult, if index 47 is the top unlocked one, the page is 47 / 5 - 6 = 3.
            for (int i = start; i >= end; i--)
            {
                if (m_levelstatus[i] != 0)
                {
                    if (i > m_maxHellNum - 1)
                    {
                        m_difficultyNum = m_maxHellNum;
                        m_simpleImage.gameObject.SetActive(false);
                        m_difficultImage.gameObject.SetActive(false);
                        m_hellImage.gameObject.SetActive(true);

                        return i / 5 - 12;

                    }
                    else if (i > m_maxDifficultyNum - 1)
                    {
                        m_difficultyNum = m_maxDifficultyNum;
                        m_simpleImage.gameObject.SetActive(false);
                        m_difficultImage.gameObject.SetActive(true);
                        m_hellImage.gameObject.SetActive(false);

                        return i / 5 - 6;
                    }
                    else {
                        return i / 5;
                    }
                }
            }
            // When no level in the range is unlocked, the first page is shown.
            return 0;
        }
    }


    /// <summary>
    /// 选择关卡
    /// </summary>
    /// <param name="_levelNum"></param>
    /// <param name="_mapObj"></param>
    public void ChooseLevel(int _levelNum, GameObject _mapObj)
    {

        // Level number inside the current mode, 1-based. For example, page 1, slot 3 gives 8; with
        // Difficult's offset of 30 the absolute level below becomes 38.
        int levelNum = m_pageNum * 5 + _levelNum;

        AudioMusicManager.PlayEffectByID("UI_button");

        transform.GetComponent<LevelCanvasManager>().ItemChooseReturn();

        // Guide steps are checked against the in-mode number, so the first seven slots of any mode
        // report them.
        if (levelNum == 1)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 3);
            vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "MapPanel1/level/level_1");
        }


        if (levelNum == 2)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 15);
        }

        if (levelNum == 3)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 16);
        }

        if (levelNum == 4)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 17);
        }

        if (levelNum == 5)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 18);
        }

        if (levelNum == 6)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 19);
        }
        if (levelNum == 7)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 20);
        }
        // When the click comes from the panel in view, every slot's animator is reset and stopped,
        // and only the clicked slot's animator is enabled again.
        if (_mapObj == presentMap(m_MapObj[0], m_MapObj[1], m_MapObj[2]))
        {
            for (int i = 0; i < 5; i++)
            {
                Animator ani = _mapObj.GetComponent<MapPanelData>().m_level[i].GetComponent<Animator>();
                ani.Play(0, -1, 0f);
                ani.Update(0f);
                ani.enabled = false;
            }
            if (!_mapObj.GetComponent<MapPanelData>().m_level[_levelNum - 1].GetComponent<Animator>().enabled)
            {
                _mapObj.GetComponent<MapPanelData>().m_level[_levelNum - 1].GetComponent<Animator>().enabled = true;
            }
        }
        //refresh mission infoboard field
        GlobalLevelData.Instance.levelNum = levelNum + m_difficultyNum;
        RefreshMissionInfo(levelNum + m_difficultyNum);
    }

    /// <summary>
    /// 外部调用显示指定关卡（开始游戏时使用）
    /// </summary>
    public void ChooseLevelFromOutSide(int _levelNum)
    {
        // Splits an in-mode level number into page and 1-based slot. For example, 13 gives page 2
        // and slot 3; the page 0 branch yields the same slot the general formula would.
        m_pageNum = (_levelNum - 1) / 5;

        int levelNum;
        if (m_pageNum == 0)
        {
            levelNum = _levelNum;

        }
        else {
            levelNum = _levelNum - 5 * m_pageNum;
        }

        // m_mode is not changed here. When the call comes through gotoLevel, m_mode has already
        // been set from the target level.
        switch (m_mode)
        {
            case LEVEL_MODE.Simple:
                {
                    m_difficultyNum = m_maxSimpleNum;
                    m_simpleImage.gameObject.SetActive(true);
                    m_difficultImage.gameObject.SetActive(false);
                    m_hellImage.gameObject.SetActive(false);
                    GlobalLevelData.Instance.m_isSimple = true;
                    break;
                }
            case LEVEL_MODE.Difficult:
                {
                    m_difficultyNum = m_maxDifficultyNum;
                    vp_GlobalEvent<int>.Send("GUIDE_FINISH", 47);
                    m_simpleImage.gameObject.SetActive(false);
                    m_difficultImage.gameObject.SetActive(true);
                    m_hellImage.gameObject.SetActive(false);
                    GlobalLevelData.Instance.m_isSimple = false;
                    break;
                }
            case LEVEL_MODE.Hell:
                {
                    m_difficultyNum = m_maxHellNum;
                    vp_GlobalEvent<int>.Send("GUIDE_FINISH", 47);
                    m_simpleImage.gameObject.SetActive(false);
                    m_difficultImage.gameObject.SetActive(false);
                    m_hellImage.gameObject.SetActive(true);
                    GlobalLevelData.Instance.m_isSimple = false;
                    break;
                }
        }



        // Redraws with the new page and offset first. Its own automatic selection is then
        // overridden by the level chosen below.
        RefreshMap();

        AudioMusicManager.PlayEffectByID("UI_button");

        transform.GetComponent<LevelCanvasManager>().ItemChooseReturn();

        if (_levelNum == 1)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 3);
        }


        if (_levelNum == 2)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 15);
        }

        if (_levelNum == 3)
        {

            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 16);
        }

        if (_levelNum == 4)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 17);
        }

        if (_levelNum == 5)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 18);
        }

        if (_levelNum == 6)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 19);
        }
        if (_levelNum == 7)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 20);
        }

        // Enables the animation of the chosen slot on the present panel; the other slots were
        // stopped by RefreshStatus.
        presentMap(m_MapObj[0], m_MapObj[1], m_MapObj[2]).GetComponent<MapPanelData>().m_level[levelNum - 1].GetComponent<Animator>().enabled = true;

        //refresh mission infoboard field
        GlobalLevelData.Instance.levelNum = _levelNum + m_difficultyNum;
        RefreshMissionInfo(_levelNum + m_difficultyNum);
    }


    /// <summary>
    /// 刷新章节进度
    /// </summary>
    /// <param name="_curPageNum"></param>
    /// <param name="levelNum"></param>
    /// <param name="_mapObj"></param>
    public void RefreshLevelStatus(int _curPageNum, int levelNum, GameObject _mapObj)
    {
        transform.GetComponent<LevelCanvasManager>().ItemChooseReturn();

        int level;
        if (m_difficultyNum == m_maxSimpleNum)
        {
            level = levelNum - 5 * _curPageNum;

        }
        else if (m_difficultyNum == m_maxDifficultyNum)
        {
            level = levelNum - m_maxDifficultyNum - 5 * _curPageNum;
        }
        else {
            level = levelNum - m_maxHellNum - 5 * _curPageNum;
        }

        if (_mapObj == presentMap(m_MapObj[0], m_MapObj[1], m_MapObj[2]))
        {
            _mapObj.GetComponent<MapPanelData>().m_level[level - 1].GetComponent<Animator>().enabled = true;
        }

        //refresh mission infoboard field
        GlobalLevelData.Instance.levelNum = levelNum;
        RefreshMissionInfo(levelNum);
    }

    /// <summary>
    /// Looks up the level's table id, reads its image column and shows the sprite named
    /// chapter/chapter_ followed by that number.
    /// </summary>
    private void RefreshInfoImage(int levelNum)
    {
        var levelId = GlobalLevelData.GetAdventrureLevelId(levelNum);
        int imageId = level.Instance().getIntById(levelId, "image");
        m_infoImage.sprite = IconManager.Instance.GetSpriteByImgName("chapter/chapter_" + imageId);
    }

    private void RefreshMissionInfo(int levelNum)
    {
        m_infoBoardManager.RefreshInfo(levelNum);
    }

    /// <summary>
    /// Takes an absolute level, gets its mode from GlobalLevelData and moves the direction buttons
    /// to its page. It then converts the level to an in-mode number before choosing it; for
    /// example, a Difficult level 45 becomes 15 when the offset is 30.
    /// </summary>
    public void gotoLevel(int level)
    {
        m_mode = (LEVEL_MODE)GlobalLevelData.Instance.GetLevelMode(level);
        m_directButton.updateDefaultPageStatus();
        m_directButton.setPageStatus(GlobalLevelData.Instance.GetLevelPage(level), level);
        if (m_mode == LEVEL_MODE.Difficult)
        {
            level -= m_maxDifficultyNum;
        }
        else if (m_mode == LEVEL_MODE.Hell)
        {
            level -= m_maxHellNum;
        }
        ChooseLevelFromOutSide(level);
    }


    private void ShowMask()
    {
        // The mask is made fully opaque and Update then lowers its alpha by the frame time, so it
        // clears in about one second.
        m_mask.alpha = 1;
        fade = true;
    }

    private void Update()
    {
        if (fade)
        {
            m_mask.alpha -= Time.deltaTime;
            // The fade stops once alpha reaches zero or below, so Update does no further work
            // until ShowMask runs again.
            if (m_mask.alpha <= 0)
            {
                fade = false;
            }
        }
    }

    /// <summary>
    /// Handler for the start button: it opens the level info board and sends it the currently
    /// selected absolute level and the panel in view.
    /// </summary>
    private void OpenInfoBoard()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "battleStart");
        m_levelInfoBoard.SetActive(true);
        var node = this.presentMap(m_MapObj[0], m_MapObj[1], m_MapObj[2]);
        vp_GlobalEvent<int, GameObject>.Send(EventName.REFRESH_LEVEL_INFOBOARD, GlobalLevelData.Instance.levelNum, node);
        // Sets the canvas's camera plane distance to 10 while the info board is open.
        GetComponent<Canvas>().planeDistance = 10;
    }
}

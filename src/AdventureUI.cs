/*
 * Drives the adventure level-select screen: three difficulty tabs, left and right paging across a
 * carousel of three map panels, and an info board for the chosen level. On enable it loads level
 * status, stars and the line level from SaveManager, derives the mode and page from them, then
 * redraws the tabs, the centred map and the arrow buttons. Tab switches, paging and outside level
 * choices all end in the same ShowMode, RefreshMap and RefreshButton sequence. Levels are 0-based
 * indices here but 1-based when handed to GlobalLevelData and the info board. Listeners are added
 * on enable and removed on disable, and a mask overlay fades out after each change.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class AdventureUI : MonoBehaviour
{
    private Button m_simpleButton;
    private Button m_hardButton;
    private Button m_hellButton;
    private Button m_leftButton;
    private Button m_rightButton;
    private Button m_startFight;

    private Image m_simpleImage;
    private Image m_hardImage;
    private Image m_hellImage;

    /// <summary>
    /// True while Update is fading the mask; ShowMask sets it together with alpha 1.
    /// </summary>
    private ObscuredBool m_maskFade = true;

    /// <summary>
    /// The three carousel panels; the one whose m_pos is 0 is treated as the shown map.
    /// </summary>
    private AdventureMapData[] m_MapObj;

    private AdventureInfoUI m_infoBoard;
    private LevelPointManager m_levelPointManager;

    private GameObject m_mapNode;
    private GameObject m_presentMap;
    private GameObject m_prepareBoard;
    private Canvas m_self;

    private CanvasGroup m_mask;


    private AdventureUIManager.MapMode m_mode;
    private ObscuredInt m_currentLevel = 0;
    /// <summary>
    /// Page within the current mode, 0 to MaxPageNum, with five levels per page.
    /// </summary>
    private ObscuredInt m_pageNum = 0;
    /// <summary>
    /// 0-based level to select on the next refresh; -1 means use m_currentLevel, and
    /// ShowCurrentLevel puts it back to -1 after each use.
    /// </summary>
    private ObscuredInt m_showLevel = -1;
    /// <summary>
    /// Indexed by 0-based level; a value of 0 means locked.
    /// </summary>
    private int[] m_levelstatus;
    private int[] m_levelStar;
    //手指策划道具手指
    private GameObject m_handObj;
    private ObscuredBool m_isShowHand = false;

    private void Awake()
    {
        m_simpleButton = transform.Find("background/difficultyManager/simple").GetComponent(typeof(Button)) as Button;
        m_hardButton = transform.Find("background/difficultyManager/hard").GetComponent(typeof(Button)) as Button;
        m_hellButton = transform.Find("background/difficultyManager/hell").GetComponent(typeof(Button)) as Button;

        m_leftButton = transform.Find("background/directionButton/leftButton").GetComponent(typeof(Button)) as Button;
        m_rightButton = transform.Find("background/directionButton/rightButton").GetComponent(typeof(Button)) as Button;

        m_startFight = transform.Find("background/infoBoard/battleStart").GetComponent(typeof(Button)) as Button;


        m_simpleImage = transform.Find("background/difficultyManager/simple").GetComponent(typeof(Image)) as Image;
        m_hardImage = transform.Find("background/difficultyManager/hard").GetComponent(typeof(Image)) as Image;
        m_hellImage = transform.Find("background/difficultyManager/hell").GetComponent(typeof(Image)) as Image;

        m_mapNode = transform.Find("background/scollNode").gameObject;
        m_infoBoard = transform.Find("background/infoBoard").GetComponent(typeof(AdventureInfoUI)) as AdventureInfoUI;

        m_prepareBoard = transform.Find("background/LevelInfoBoard").gameObject;

        m_levelPointManager = transform.Find("background/chapterPoint").GetComponent(typeof(LevelPointManager)) as LevelPointManager;
        m_self = transform.GetComponent(typeof(Canvas)) as Canvas;
        m_mask = transform.Find("background/Mask").GetComponent(typeof(CanvasGroup)) as CanvasGroup;
        m_handObj = transform.Find("background/infoBoard/battleStart/battleHand").gameObject;
        // Panel i is looked up as MapPanel{i + 1}, so the child names count from 1.
        m_MapObj = new AdventureMapData[3];
        string _path = string.Empty;
        for (int i = 0; i < m_MapObj.Length; i++)
        {
             _path = string.Format("background/scollNode/MapPanel{0}", i + 1);
             m_MapObj[i] = transform.Find(_path).GetComponent(typeof(AdventureMapData)) as AdventureMapData;
        }

        // Awake runs before the first OnEnable, so these edits to saved progress happen before
        // GetData loads it.
        GetInitialInfo();
        AddMapPanel();
    }

    private void OnEnable()
    {
        ShowMask();
        vp_GlobalEvent<int>.Send(EventName.MODEMAINTAG, 1);
        // Both callbacks fire half a second later, after the synchronous refresh below has
        // finished.
        TimerUtil.In(0.5f, () =>
        {
            DelayEnterLevelChoose();
        });
        TimerUtil.In(0.5f, () =>
        {
            showHand002();
        });
        // GetData must come first, since ShowMode, RefreshMap and RefreshButton all read the mode,
        // page and status it loads.
        GetData();
        ShowMode(m_mode);
        RefreshMap();
        RefreshButton();
        RegisterAllMessages();
    }

    private void OnDisable()
    {
        vp_GlobalEvent<int>.Send(EventName.MODEMAINTAG, -1);
        UnregisterAllMessages();
    }

    private void RegisterAllMessages()
    {
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, OnBackMain);
        vp_TargetEvent.Register(transform, EventName.REFRESH_LEVELUI, RefreshMap);
        vp_TargetEvent<ObscuredBool>.Register(transform, EventName.UNLOCK_BUTTON, UnlockButton);
        vp_GlobalEvent<bool>.Register(EventName.SET_HAND, setShowHand);

        // Listeners are added on every enable; UnregisterAllMessages removes them with
        // RemoveAllListeners, so re-enabling does not stack duplicates.
        m_simpleButton.onClick.AddListener(() => { SwitchMode(AdventureUIManager.MapMode.simple); });
        m_hardButton.onClick.AddListener(() => { SwitchMode(AdventureUIManager.MapMode.hard); });
        m_hellButton.onClick.AddListener(() => { SwitchMode(AdventureUIManager.MapMode.hell); });

        m_leftButton.onClick.AddListener(() => { Move(true); });
        m_rightButton.onClick.AddListener(() => { Move(false); });

        m_startFight.onClick.AddListener(OpenInfoBoard);
    }

    

    private void UnregisterAllMessages()
    {
        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, OnBackMain);
        vp_TargetEvent.Unregister(transform, EventName.REFRESH_LEVELUI, RefreshMap);
        vp_TargetEvent<ObscuredBool>.Unregister(transform, EventName.UNLOCK_BUTTON, UnlockButton);
        vp_GlobalEvent<bool>.Unregister(EventName.SET_HAND, setShowHand);

        m_simpleButton.onClick.RemoveAllListeners();
        m_hardButton.onClick.RemoveAllListeners();
        m_hellButton.onClick.RemoveAllListeners();

        m_leftButton.onClick.RemoveAllListeners();
        m_rightButton.onClick.RemoveAllListeners();

        m_startFight.onClick.RemoveAllListeners();
    }

    void DelayEnterLevelChoose()
    {
        GuideSystem.NoShieldTouch();
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "EnterUI", "LevelChoose");
    }

    private void ShowMode(AdventureUIManager.MapMode _mode)
    {
        switch (_mode)
        {
            case AdventureUIManager.MapMode.simple:
                m_simpleImage.sprite = AdventureUIManager.SimpleLight;
                m_hardImage.sprite = AdventureUIManager.HardDark;
                m_hellImage.sprite = AdventureUIManager.HellDark;
                break;
            case AdventureUIManager.MapMode.hard:
                m_simpleImage.sprite = AdventureUIManager.SimpleDark;
                m_hardImage.sprite = AdventureUIManager.HardLight;
                m_hellImage.sprite = AdventureUIManager.HellDark;
                break;
            case AdventureUIManager.MapMode.hell:
                m_simpleImage.sprite = AdventureUIManager.SimpleDark;
                m_hardImage.sprite = AdventureUIManager.HardDark;
                m_hellImage.sprite = AdventureUIManager.HellLight;
                break;
        }
        m_simpleImage.SetNativeSize();
        m_hardImage.SetNativeSize();
        m_hellImage.SetNativeSize();
    }

    private void SwitchMode(AdventureUIManager.MapMode _mode)
    {
        ShowMask();
        vp_GlobalEvent.Send(EventName.HIDE_MAP_EFFECT);
        m_mode = _mode;
        // Picks the level to show in the new tab from where the current level lies; with
        // HardStartIndex 30, a current level of 45 makes the simple tab show level 29, the last
        // simple one.
        switch (m_mode)
        {
            case AdventureUIManager.MapMode.simple:
                if (m_currentLevel >= AdventureUIManager.HardStartIndex)
                {
                    m_showLevel = AdventureUIManager.HardStartIndex - 1;
                }
                else
                {
                    m_showLevel = SaveManager.Instance.getLineLevelMaxLevel();
                }
                break;
            case AdventureUIManager.MapMode.hard:
                // Below 30 the hard tab opens on level 30, page 0; past the hard range it opens on
                // level 59, the last hard one.
                if (m_currentLevel >= AdventureUIManager.HardStartIndex && m_currentLevel < AdventureUIManager.HellStartIndex)
                {
                    m_showLevel = SaveManager.Instance.getLineLevelMaxLevel();
                }
                else if (m_currentLevel >= AdventureUIManager.HellStartIndex)
                {
                    m_showLevel = AdventureUIManager.HellStartIndex - 1;
                }
                else
                {
                    m_showLevel = AdventureUIManager.HardStartIndex;
                }
                break;
            case AdventureUIManager.MapMode.hell:
                if (m_currentLevel < AdventureUIManager.HellStartIndex)
                {
                    m_showLevel = AdventureUIManager.HellStartIndex;
                }
                else
                {
                    m_showLevel = SaveManager.Instance.getLineLevelMaxLevel();
                }
                break;
        }
        // The page comes from the chosen level, e.g. level 29 gives 29 / 5 = page 5.
        m_pageNum = AdventureUIManager.GetPageNum(m_showLevel);
        ShowMode(m_mode);
        RefreshMap();
        RefreshButton();
        
    }

    private void GetData()
    {
        m_levelstatus = SaveManager.Instance.loadLevelStatus();
        m_levelStar = SaveManager.Instance.loadLevelStar();
        m_currentLevel = SaveManager.Instance.getLineLevelMaxLevel();
        m_pageNum = AdventureUIManager.GetPageNum(m_currentLevel);
        m_mode = AdventureUIManager.GetMode(m_currentLevel);
    }
    // 返回城镇
    void OnBackMain()
    {

        MainFunc.back();
		// The seven-day refresh fires only once: after SetFirstPopSevenDay, FirstPopSevenDay stops
		// this branch from running again.
		if(SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock((int)ModeData.SevenDay) && !SaveManager.Instance.FirstPopSevenDay())
        {
            SaveManager.Instance.SetFirstPopSevenDay();
            vp_GlobalEvent.Send(EventName.REFRESH_SEVENDAY);
        }
    }

    private void AddMapPanel()
    {
        for (int i = 0; i < m_MapObj.Length; i++)
        {
            m_MapObj[i].InitiateMap();
            m_MapObj[i].transform.localScale = Vector3.one;
        }
        ((RectTransform)m_MapObj[0].transform).anchoredPosition3D = Vector3.zero;
        m_MapObj[0].m_pos = 0;
        ((RectTransform)m_MapObj[1].transform).anchoredPosition3D = Vector3.zero + AdventureUIManager.MapVec;
        m_MapObj[1].m_pos = 1;
        ((RectTransform)m_MapObj[2].transform).anchoredPosition3D = Vector3.zero - AdventureUIManager.MapVec;
        m_MapObj[2].m_pos = -1;
    }

    public void Move(ObscuredBool _left)
    {
        ShowMask();
        // The arrows stay disabled until UnlockButton(true) arrives through UNLOCK_BUTTON or
        // RefreshButton runs.
        UnlockButton(false);
        // Left steps the page down and right steps it up; the panels do not get their level data
        // here.
        m_pageNum = !_left ? m_pageNum + 1 : m_pageNum - 1;
        for (int i = 0; i < m_MapObj.Length; i++)
        {
            // Every panel moves, so the whole carousel shifts in the same direction.
            m_MapObj[i].Move(_left ? true : false);
        }
    }

    private void RefreshMap()
    {
        // Fills the centred panel with the five levels of the current mode and page, then selects
        // a level on it.
        AdventureMapData _temp = AdventureUIManager.presentMap(m_MapObj[0], m_MapObj[1], m_MapObj[2]);
        _temp.RefreshMapData(m_pageNum, AdventureUIManager.GetLevelDataList(m_mode, m_pageNum, m_levelstatus, m_levelStar));
        m_presentMap = _temp.gameObject;
        ShowCurrentLevel(_temp.gameObject);
    }

    private void UnlockButton(ObscuredBool _unlock)
    {
        // The left arrow on page 0 and the right arrow on MaxPageNum are left untouched, so they
        // stay disabled as RefreshButton set them.
        if (m_pageNum != 0)
        {
            m_leftButton.interactable = _unlock;
        }
        if (m_pageNum != AdventureUIManager.MaxPageNum)
        {
            m_rightButton.interactable = _unlock;
        }
        m_levelPointManager.PointChange(m_pageNum);
    }

    private void RefreshButton()
    {
        m_leftButton.interactable = m_pageNum == 0 ? false:true;
        m_rightButton.interactable = m_pageNum == AdventureUIManager.MaxPageNum ? false:true;
        m_levelPointManager.PointChange(m_pageNum);
    }
    //判断显示哪一个关卡的情报
    private void ShowCurrentLevel(GameObject _mapObj)
    {
        int _tempLevelNum = 0;
        bool _isLock = false;
        // Chapters run across all modes, so chapter * 5 is the chapter's first 0-based level.
        int _currentChapter = AdventureUIManager.GetChapterIndex(m_mode, m_pageNum);

        if (m_showLevel < 0)
        {
            _tempLevelNum = m_currentLevel;
        }
        else
        {
            _tempLevelNum = (int)m_showLevel;
        }
        //如果该关卡是解锁状态，需要选中它
        if (_tempLevelNum >= _currentChapter * 5 && m_levelstatus[_tempLevelNum] != 0)
        {
            int _mapLevel = 0;
            // Example for chapter 2 (indices 10 to 14): level 17 lies beyond it, so slot 4 is
            // marked and number 15, the chapter's last, is chosen; level 12 gives slot 2 and
            // number 13.
            if (_tempLevelNum >= (_currentChapter + 1)*5)
            {
                _mapLevel = 4;
                _tempLevelNum = (_mapLevel + 1) * (_currentChapter + 1);
            }
            else
            {
                _mapLevel = _tempLevelNum % 5;
                _tempLevelNum++;
            }
            vp_TargetEvent<ObscuredInt>.Send(_mapObj.transform, EventName.SHOW_MAP_EFFECT, _mapLevel, vp_TargetEventOptions.DontRequireReceiver);
            GlobalLevelData.Instance.levelNum = _tempLevelNum;
        }
        else
        {
            // A locked or earlier level falls back to the chapter's first level, as a 1-based
            // number shown locked; GlobalLevelData keeps its previous level.
            _tempLevelNum = _currentChapter * 5 + 1;
            _isLock = true;
        }

        m_infoBoard.RefreshInfo(_tempLevelNum, _isLock, _currentChapter + 1);
        vp_GlobalEvent<int>.Send(EventName.CURCHAPTER, _currentChapter + 1);
        // Clears the one-shot override so later refreshes go back to m_currentLevel.
        m_showLevel = -1;
    }

    public void ChooseLevelFromOutside(ObscuredInt _levelNum)
    {
        vp_GlobalEvent.Send(EventName.HIDE_MAP_EFFECT);
        // _levelNum is 1-based; for 37 the index is 36, the mode is hard and the page is 36 / 5 -
        // 6 = 1.
        m_mode = AdventureUIManager.GetMode(_levelNum - 1);
        m_showLevel = _levelNum - 1;
        m_pageNum = AdventureUIManager.GetPageNum(m_showLevel);
        ShowMode(m_mode);
        RefreshMap();
        RefreshButton();
    }

    
    private void OpenInfoBoard()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "battleStart");
		 m_prepareBoard.gameObject.SetActive(true);
		// Sends the level last chosen by ShowCurrentLevel along with the centred map object.
		vp_GlobalEvent<int,GameObject>.Send(EventName.REFRESH_LEVEL_INFOBOARD, GlobalLevelData.Instance.levelNum,m_presentMap);
        m_self.planeDistance = 10.0f;
      
    }

    /// <summary>
    /// 修改xx关改为3星,并且下一关解锁
    /// </summary>
    private void GetInitialInfo()
    {
        // A level_no above 1 in row "1" marks every earlier level as status 2 with three saved
        // stars and unlocks the next one.
        if (initial_info.Instance().getIntById("1", "level_no") >1)
        {
            m_levelstatus = SaveManager.Instance.loadLevelStatus();
            int _levelNo = initial_info.Instance().getIntById("1", "level_no");
            // Example with level_no 3: indices 0 to 2 get status 2 and stars are saved as levels 1
            // to 3 (1-based).
            for (int i = 0; i < _levelNo; i++)
            {
                if (m_levelstatus[i] != 2)
                {
                    m_levelstatus[i] = 2;
                    SaveManager.Instance.saveLevelStar((i + 1), 3);
                }
            }
            //if a level already has star ,when the level would unlock ,it will disappear
            if (_levelNo < m_levelstatus.Length && m_levelstatus[_levelNo] == 0)
            {
                m_levelstatus[_levelNo] = 1;
                SaveManager.Instance.saveLevelStatus((_levelNo + 1), 1);
            }
        }      
    }

    
    public void showHand002()
    {
        setShowHand(MainUiControl.isShowHand());
    }
    //功能性播放手指
    public void setShowHand(bool isShow)
    {
        // When MainUiControl.isShowHand() is false, a request to show the hand is dropped, but a
        // request to hide it still goes through.
        if (!MainUiControl.isShowHand())
        {
            if (isShow)
                return;
        }
        m_isShowHand = isShow;
        if (m_handObj != null)
        {
            m_handObj.SetActive(isShow);
        }
    }
    
    private void ShowMask()
    {
        m_mask.alpha = 1.0f;
        m_maskFade = true;
    }

    private void Update()
    {
        if(m_maskFade)
        {
            // At 0.75 per second the mask goes from 1 to 0 in about 1.33 seconds, then the fade
            // stops.
            m_mask.alpha -= Time.deltaTime * 0.75f;
            if ( m_mask.alpha <= 0f)
                m_maskFade = false;
        }
    }
   
}

/*
 * Drives the equipment upgrade screen, which has five equipment slots on a gear panel, a detail
 * panel for the selected slot, and a weapon panel shown when no slot is selected. Awake finds
 * every UI node by path, loads each slot's level from the player's saved equipment IDs and draws
 * the first state. Clicking a slot stores its index in m_selectIndex, and SetData then redraws the
 * detail panel from that slot's EquipUIData. The gold, diamond, free and purchase-driven upgrades
 * go through EquipDataManager, then call SetData and RefreshData and, except the all-max path,
 * play the shared level-up effects. Global and target events keep the screen in step with player
 * data changes, payment results, back navigation and window-size changes, and healthUpdate
 * rebuilds the HP summary from table lookups.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EquipManager : MonoBehaviour
{
    /// <summary>
    /// Singleton handle assigned in Awake; if a second instance runs Awake, it overwrites this one.
    /// </summary>
    public static EquipManager Instance;
    /// <summary>
    /// Read once when the component is constructed, before Awake, so EquipDataManager.Instance must
    /// already exist; entries are indexed by slot, matching m_selectIndex.
    /// </summary>
    EquipUIData[] m_equipDatas = EquipDataManager.Instance.m_equipDatas;

    /// <summary>
    /// Slot count; it sizes the slot buttons, level-up markers and frame effects, and Awake wires
    /// five of each by hand.
    /// </summary>
    private const int m_normalLength = 5;
    private const int m_equipLength = 5;
    /// <summary>
    /// Number of stat rows on the detail panel; it sizes m_arrows, while m_scheduleImg gets one
    /// fewer because the power row has no progress bar.
    /// </summary>
    private const int m_equipTextLength = 5;
    private Transform m_equipSelectImg;
    private Button m_backButton;
    private Button m_onceButton;
    private Button m_allButton;
    private Button m_freeButton;
    private Button[] m_equipNormalImg;
    private Button m_equipWeapon;
    private Button m_MilitaryExploits;
    private Image m_curIcon;
    private GameObject[] m_canLevelUp;
    [SerializeField] private GameObject m_effect;
    [SerializeField] private GameObject m_effectSmall;
    private HorizontalLayoutGroup m_horizontallGrid;
    [SerializeField] private GameObject m_materItemPrefab;
    /// <summary>
    /// Pool of material icons under the grid; MatersInit grows it on demand and only toggles
    /// visibility, never destroying entries.
    /// </summary>
    List<EquipMaterItem> m_materItems = new List<EquipMaterItem>();
    private GameObject m_itemGetGo;                 // 道具被替换成了道具来源界面
    private GameObject m_maxGo;                     // 满级标示

    private GameObject m_consumeText;
    private GameObject[] m_frameEffect;
    /// <summary>
    /// Frame effect currently lit, kept so SelectEquip can hide it when another slot is picked.
    /// </summary>
    private GameObject m_curFrameEffect;
    private GameObject m_detailPanel;
    private GameObject m_weaponPanel;
    private GameObject m_noMaters;
    private GameObject m_needMaters;
    private GameObject m_LevelUpeffect;
    private GameObject m_LevelUpeffectSmall;
    private GameObject[] m_arrows;
    private RectTransform m_AssaultGunBoard;
    private RectTransform m_SniperGunBoard;
    /// <summary>
    /// Also indexes m_sprite, m_canLevelUp, m_frameEffect and TextAll.EQUIP_OTHER_NAME, so it must
    /// stay in 0..4.
    /// </summary>
    private int m_selectIndex = 0;                 // 当前选择的装备的下标

    [SerializeField]
    private Sprite[] m_sprite;
    private Image[] m_scheduleImg;

    private Text m_hpText;                   // 血量
    private Text m_equipName;               // 装备名字
    private Text m_nextHpText;              // 再一次升级后的生命值
    private Text m_needGold;

    private Text m_powerOldText;
    private Text m_powerNewText;
    private Text m_levelOldText;
    private Text m_levelNewText;
    private Text m_defOldText;
    private Text m_defNewText;

    private Text m_otherText;
    private Text m_otherOldText;
    private Text m_otherNewText;

    private Text m_curEquipLevel;

    private Text m_LevelUpText;

    private Text m_healthText;

    private Button m_LevelUp;
    private Button m_diamondUpgradeBtn;
    private Text m_diamondText;
    /// <summary>
    /// Delay passed to the level-up sound; Awake sets it to 0.25.
    /// </summary>
    protected float m_levelUpDelay;
    /// <summary>
    /// Every lookup below uses a fixed path under this transform; a renamed node makes Find return
    /// null, the following member access throws, and the rest of Awake does not run.
    /// </summary>
    void Awake()
    {
        // Registered first and undone only in OnDestroy, so these listeners stay active even while
        // the object is disabled.
        RegisterAll();
        Instance = this;
        m_selectIndex = 0;
        
        m_equipSelectImg = transform.Find("equipBg/gearPanel/equipSingleSelect").transform;
        m_equipNormalImg = new Button[m_normalLength];
        m_canLevelUp = new GameObject[m_normalLength];
        for (int i = 0; i < m_normalLength; i++)
        {
            // Slot buttons are found by the suffixes _0 to _4, and each must carry a canLevelUp
            // child.
            m_equipNormalImg[i] = transform.Find("equipBg/gearPanel/equipSingleNormal_" + i).GetComponent<Button>();
            m_canLevelUp[i] = m_equipNormalImg[i].transform.Find("canLevelUp").gameObject;
        }
        // One listener per slot with a fixed index, so clicking button n always calls
        // SelectEquip(n).
        m_equipNormalImg[0].onClick.AddListener(() => { SelectEquip(0); });
        m_equipNormalImg[1].onClick.AddListener(() => { SelectEquip(1); });
        m_equipNormalImg[2].onClick.AddListener(() => { SelectEquip(2); });
        m_equipNormalImg[3].onClick.AddListener(() => { SelectEquip(3); });
        m_equipNormalImg[4].onClick.AddListener(() => { SelectEquip(4); });
        //个别装备的背景光效处理
        m_frameEffect = new GameObject[m_normalLength];
        // Frame order follows slot order, so m_frameEffect[i] belongs to slot i; all frames start
        // hidden.
        m_frameEffect[0] = transform.Find("equipBg/gearPanel/frame/eyeFrame").gameObject;
        m_frameEffect[1] = transform.Find("equipBg/gearPanel/frame/armorFrame").gameObject;
        m_frameEffect[2] = transform.Find("equipBg/gearPanel/frame/budFrame").gameObject;
        m_frameEffect[3] = transform.Find("equipBg/gearPanel/frame/shoeFrame").gameObject;
        m_frameEffect[4] = transform.Find("equipBg/gearPanel/frame/gloveFrame").gameObject;
        for (int i = 0; i < m_frameEffect.Length; i++)
        {
            m_frameEffect[i].SetActive(false);
        }
        m_scheduleImg = new Image[m_equipTextLength - 1];                      //升级进度条
        // Bars are ordered level, HP, defense, other; SetData fills them by these indices.
        m_scheduleImg[0] = transform.Find("equipBg/detailPanel/TextBG/levelText/progress").gameObject.GetComponent<Image>();
        m_scheduleImg[1] = transform.Find("equipBg/detailPanel/TextBG/hpText/progress").gameObject.GetComponent<Image>();
        m_scheduleImg[2] = transform.Find("equipBg/detailPanel/TextBG/defText/progress").gameObject.GetComponent<Image>();
        m_scheduleImg[3] = transform.Find("equipBg/detailPanel/TextBG/otherText/progress").gameObject.GetComponent<Image>();
        m_arrows = new GameObject[m_equipTextLength];
        // Arrow order (power, level, HP, other, defense) differs from the bar order, which only
        // matters if arrows are ever toggled one by one.
        m_arrows[0] = transform.Find("equipBg/detailPanel/TextBG/powerText/arrows").gameObject;
        m_arrows[1] = transform.Find("equipBg/detailPanel/TextBG/levelText/arrows").gameObject;
        m_arrows[2] = transform.Find("equipBg/detailPanel/TextBG/hpText/arrows").gameObject;
        m_arrows[3] = transform.Find("equipBg/detailPanel/TextBG/otherText/arrows").gameObject;
        m_arrows[4] = transform.Find("equipBg/detailPanel/TextBG/defText/arrows").gameObject;

        m_LevelUp = transform.Find("equipBg/detailPanel/buttonGrid/upgradeButton").gameObject.GetComponent<Button>();
        m_diamondUpgradeBtn = transform.Find("equipBg/detailPanel/buttonGrid/diamondUpgrade").GetComponent<Button>();
        m_diamondText = transform.Find("equipBg/detailPanel/buttonGrid/diamondUpgrade/numText").GetComponent<Text>();
        m_equipName = transform.Find("equipBg/detailPanel/equipName").gameObject.GetComponent<Text>();
        //等级，HP，防御力，活力
        m_hpText = transform.Find("equipBg/detailPanel/TextBG/hpText/hpOldText").gameObject.GetComponent<Text>();
        m_nextHpText = transform.Find("equipBg/detailPanel/TextBG/hpText/hpNewText").gameObject.GetComponent<Text>();

        m_needGold = transform.Find("equipBg/detailPanel/buttonGrid/upgradeButton/gold/costGoldNumber").gameObject.GetComponent<Text>();

        m_powerOldText = transform.Find("equipBg/detailPanel/TextBG/powerText/powerOldText").gameObject.GetComponent<Text>();
        m_powerNewText = transform.Find("equipBg/detailPanel/TextBG/powerText/powerNewText").gameObject.GetComponent<Text>();

        m_levelOldText = transform.Find("equipBg/detailPanel/TextBG/levelText/levelOldText").gameObject.GetComponent<Text>();
        m_levelNewText = transform.Find("equipBg/detailPanel/TextBG/levelText/levelNewText").gameObject.GetComponent<Text>();

        m_defOldText = transform.Find("equipBg/detailPanel/TextBG/defText/defOldText").gameObject.GetComponent<Text>();
        m_defNewText = transform.Find("equipBg/detailPanel/TextBG/defText/defNewText").gameObject.GetComponent<Text>();

        m_otherText = transform.Find("equipBg/detailPanel/TextBG/otherText").gameObject.GetComponent<Text>();
        m_otherOldText = transform.Find("equipBg/detailPanel/TextBG/otherText/otherOldText").gameObject.GetComponent<Text>();
        m_otherNewText = transform.Find("equipBg/detailPanel/TextBG/otherText/otherNewText").gameObject.GetComponent<Text>();
        m_healthText = transform.Find("equipBg/gearPanel/equipmentMaxBoard/healthText").gameObject.GetComponent<Text>();

        m_maxGo = transform.Find("equipBg/detailPanel/max").gameObject;
        m_consumeText = transform.Find("equipBg/detailPanel/ConsumeText").gameObject;

        m_onceButton = transform.Find("equipBg/detailPanel/once/onceButton").GetComponent<Button>();
        m_allButton = transform.Find("equipBg/gearPanel/equipmentMaxBoard/allButton").GetComponent<Button>();

        //显示
        m_noMaters = transform.Find("equipBg/detailPanel/noMaters").gameObject;
        m_needMaters = transform.Find("equipBg/detailPanel/needMaters").gameObject;
        m_curIcon = transform.Find("equipBg/detailPanel/Icon/curIcon").GetComponent<Image>();
        m_curEquipLevel = transform.Find("equipBg/detailPanel/curEquipLevelText").GetComponent<Text>();
        // Cloned from the serialized prefab with no parent given; after this the click effect is
        // only played, never moved.
        m_LevelUpeffect = Instantiate(m_effect) as GameObject;
        m_LevelUpeffect.transform.localPosition = new Vector3(0, 0, -16);
        //升级特效（小）
        m_LevelUpeffectSmall = Instantiate(m_effectSmall) as GameObject;
        m_levelUpDelay = 0.25f;
        m_horizontallGrid = transform.Find("equipBg/detailPanel/grid").gameObject.GetComponent<HorizontalLayoutGroup>();
        m_detailPanel = transform.Find("equipBg/detailPanel").gameObject;
        m_weaponPanel = transform.Find("equipBg/weaponPanel").gameObject;

        m_backButton = transform.Find("equipBg/detailPanel/backButton").gameObject.GetComponent<Button>();
        m_freeButton = transform.Find("equipBg/detailPanel/freeButton").GetComponent<Button>();
        m_equipWeapon = transform.Find("equipBg/gearPanel/equipWeapon").GetComponent<Button>();
        m_MilitaryExploits = transform.Find("equipBg/gearPanel/MilitaryExploitsButton").GetComponent<Button>();
        m_AssaultGunBoard = transform.Find("equipBg/weaponPanel/PanelWeapon1").GetComponent<RectTransform>();
        m_SniperGunBoard = transform.Find("equipBg/weaponPanel/PanelWeapon2").GetComponent<RectTransform>();
        // Initial state: no slot highlighted, free button hidden, weapon panel visible instead of
        // the detail panel.
        m_equipSelectImg.gameObject.SetActive(false);
        m_freeButton.gameObject.SetActive(false);

        m_detailPanel.SetActive(false);
        m_weaponPanel.SetActive(true);

        m_diamondUpgradeBtn.onClick.AddListener(DiamondUpgrade);
        m_onceButton.onClick.AddListener(ClickOnceButton);
        m_allButton.onClick.AddListener(ClickAllButton);
        m_LevelUp.onClick.AddListener(GoldUpgrade);
        m_backButton.onClick.AddListener(backFromDetailPanel);
        m_freeButton.onClick.AddListener(FreeUpgrade);


        // Each saved equipment ID keeps the level in its last two decimal digits, so 20107 % 100
        // gives level 7. Entry i of m_equipID feeds m_equipDatas[i], so the data array must be at
        // least as long.
        int tempID = 1;
        for (int i = 0; i < PlayerDataManager.GetInstance().P_playerData.m_equipID.Length; i++)
        {
            tempID = (int)PlayerDataManager.GetInstance().P_playerData.m_equipID[i];
            tempID = tempID % 100;
            m_equipDatas[i].m_mainData.m_level = tempID;
        }
        // Max state and derived data are recomputed after the levels are written, since both read
        // m_mainData.m_level.
        for (int i = 0; i < m_equipDatas.Length; i++)
        {
            m_equipDatas[i].SetEquipMaxState();
            m_equipDatas[i].SetUpData();
        }
        // Markers and the panel are drawn for slot 0 here; the once button is hidden afterwards
        // because SetData's max-state step may have shown it.
        SetCanLevelUpTag();
        SetData();
        m_onceButton.gameObject.SetActive(false);

    }

    /// <summary>
    /// Runs once per load, after every Awake, to tell the guide system the role screen is open.
    /// </summary>
    void Start()
    {
        // 新手引导
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "EnterUI", "RoleUI");
    }

    /// <summary>
    /// 元件event事件注册
    /// </summary>
    private void RegisterAll()
    {
        // PLAYERDATACHANGE recolours the gold cost and refreshes level-up markers on any player
        // data change, even when the detail panel is hidden.
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, new vp_GlobalCallback(RefreshData));
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, BackFromEquip);
        vp_TargetEvent.Register(transform, EventName.DETAILPANELBACK, backFromDetailPanel);
        vp_TargetEvent<int>.Register(transform, EventName.CHANGEWINDOWSIZ, setPanelWeaponsSize);
    }

    /// <summary>
    /// 元件event事件解除注册
    /// </summary>
    private void UnRegisterAll()
    {
        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, BackFromEquip);
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, new vp_GlobalCallback(RefreshData));
        vp_TargetEvent.Unregister(transform, EventName.DETAILPANELBACK, backFromDetailPanel);
        vp_TargetEvent<int>.Unregister(transform, EventName.CHANGEWINDOWSIZ, setPanelWeaponsSize);
    }

    void OnEnable()
    {
        // Paired with RemoveAllListeners in OnDisable, so toggling the object does not stack
        // duplicate handlers on the weapon button.
        m_equipWeapon.onClick.AddListener(ChangeWeaponShow);
        // Payment and material-source handlers are active only while the screen is enabled, unlike
        // those in RegisterAll.
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE, OnPayCallBack);
        vp_GlobalEvent<int>.Register(EventName.ITEMSOURCEOFGETOPEN, ShowItemSourceOfGet);                      // 获取装备道具框材料来源
        m_LevelUpeffectSmall.gameObject.SetActive(false);
        // Clears the clip on this object's AudioSource each time the screen is enabled.
        audio.clip = null;
        healthUpdate();
    }
    void OnDisable()
    {
        m_equipWeapon.onClick.RemoveAllListeners();
        vp_GlobalEvent<int>.Unregister(EventName.ITEMSOURCEOFGETOPEN, ShowItemSourceOfGet);
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Unregister(EventName.SDKPAYHANDLE, OnPayCallBack);
    }

    void OnDestroy()
    {
        UnRegisterAll();
    }
    /// <summary>
    /// Advances the default weapon to the next owned slot after the current one, wrapping around.
    /// With 4 slots and a current index of 2, it checks 3, 0 and 1 in that order and stops at the
    /// first slot whose wpn_ID is above 0. If no other slot holds a weapon, nothing is saved and
    /// WEAPONEQUIPCHANGE is not sent.
    /// </summary>
    void ChangeWeaponShow()
    {
        int preIndex = SaveManager.Instance.GetDefaultWpnidx();   // 上次默认武器下标
        int initDefaultIndex = preIndex;
        int length = PlayerDataManager.GetInstance().m_weaponData.Length;
        int curIndex = 0;
        // Runs length - 1 times, so the current slot itself is never tested.
        for (int i = preIndex + 1; i < preIndex + length; i++)
        {
            curIndex = i % length;
            // 下一个有武器的下表
            if (PlayerDataManager.GetInstance().m_weaponData[curIndex].wpn_ID > 0 && curIndex != initDefaultIndex)
            {
                preIndex = curIndex;
                break;
            }
        }
        if (initDefaultIndex != preIndex)
        {
            SaveManager.Instance.SetDefaultWpnidx(preIndex);
            vp_GlobalEvent.Send(EventName.WEAPONEQUIPCHANGE);
        }
    }

    void SetData()
    {
        // The buy-all-max button is hidden once every equipment item is at max level.
        if (EquipDataManager.Instance.AllEquipIsMax())
        {
            m_allButton.gameObject.SetActive(false);
        }
        else
        {
            m_allButton.gameObject.SetActive(true);
        }
        EquipUIData data = GetSeleteData();
        m_curIcon.sprite = m_sprite[m_selectIndex];
        m_curIcon.SetNativeSize();
        m_curEquipLevel.text = "Lv." + data.m_nowData.m_level;
        // Max state and per-level data are refreshed before any field below is read, because an
        // upgrade may have just changed the level.
        data.SetEquipMaxState();
        if (data.m_isMax)
        {
            m_canLevelUp[m_selectIndex].SetActive(false);
        }
        data.SetUpData();

        // Toggles next-level and upgrade widgets by max state; the diamond button and material
        // rows are set again below, and those later lines win.
        SetEquipm_maxData();
        // 当前一些武器的数据
        EquipUIData.ST_EQUIPINFO main = data.m_mainData;
        EquipUIData.ST_EQUIPINFO now = data.m_nowData;
        EquipUIData.ST_EQUIPINFO next = data.m_nextData;

        m_equipName.text = main.m_name;
        // Shown values are base (m_mainData) plus current-level bonus (m_nowData); the next-level
        // values below add m_nextData instead.
        m_hpText.text = (main.m_hp + now.m_hp).ToString();
        m_needGold.text = now.m_need_gold.ToString();
        // Overrides the diamond button visibility that SetEquipm_maxData just set.
        m_diamondUpgradeBtn.gameObject.SetActive(data.IsShowQuickUpgrade());
        m_diamondText.text = now.m_need_diamond.ToString();
        m_powerOldText.text = (main.m_power + now.m_power).ToString();
        m_levelOldText.text = main.m_level.ToString();
        m_defOldText.text = (main.m_defense + now.m_defense).ToString();
        // Indices 0 and 1 give the two current parts of the slot's extra stat, and 2 and 3 give
        // the next-level parts; only absolute values are used.
        float nowVal1 = Mathf.Abs(data.GetOtherInfo(0, EquipDataManager.Instance.GetOtherTypeByIndex(m_selectIndex)));   // 中间信息字段
        float nowVal2 = Mathf.Abs(data.GetOtherInfo(1, EquipDataManager.Instance.GetOtherTypeByIndex(m_selectIndex)));
        float nextVal1 = Mathf.Abs(data.GetOtherInfo(2, EquipDataManager.Instance.GetOtherTypeByIndex(m_selectIndex)));
        float nextVal2 = Mathf.Abs(data.GetOtherInfo(3, EquipDataManager.Instance.GetOtherTypeByIndex(m_selectIndex)));

        m_otherText.text = TextAll.EQUIP_OTHER_NAME[m_selectIndex];
        // Builds the material icons for the current level and sizes the pool to the request count.
        MatersInit((int)now.m_request_count, now);

        // Overrides SetEquipm_maxData: the no-materials label shows only when nothing is required
        // and the slot can still level up.
        m_noMaters.SetActive((int)now.m_request_count == 0 && !data.m_isMax);
        // Slots 0 and 4 show the summed extra stat through getPercentToFloat; the other slots show
        // both parts through GetTwoValueAdd.
        if (m_selectIndex == 0 || m_selectIndex == 4)
        {
            m_otherOldText.text = Tools.getPercentToFloat(nowVal1 + nowVal2);
        }
        else
        {
            m_otherOldText.text = Tools.GetTwoValueAdd(nowVal1, nowVal2);
        }
        if (data.m_isMax)
        {
            m_LevelUp.interactable = false;
            // At max level every bar is full and the gold upgrade button is disabled.
            for (int j = 0; j < m_scheduleImg.Length; j++)
            {
                m_scheduleImg[j].fillAmount = 1;
            }
        }
        else
        {
            m_LevelUp.interactable = true;
            // The level bar is level / (max level + 1); for example, level 4 with max level 9
            // gives 4 / 10 = 0.4.
            m_scheduleImg[0].fillAmount = (float)(int)main.m_level / ((float)(int)data.m_maxData.m_level + 1);
            // The HP and defense bars divide the current total by base plus max-level bonus, so
            // both sides include the base.
            m_scheduleImg[1].fillAmount = (float)(main.m_hp + now.m_hp) / (float)(main.m_hp + data.m_maxData.m_hp);
            m_scheduleImg[2].fillAmount = (float)(main.m_defense + now.m_defense) / (main.m_defense + data.m_maxData.m_defense);
            m_scheduleImg[3].fillAmount = (float)(nowVal1 + nowVal2) / (nowVal1 + nextVal2);
            m_nextHpText.text = (main.m_hp + next.m_hp).ToString();
            m_powerNewText.text = (main.m_power + next.m_power).ToString();
            // The next level is shown as one above the current base level.
            m_levelNewText.text = (main.m_level + 1).ToString();
            m_defNewText.text = (main.m_defense + next.m_defense).ToString();
            if (m_selectIndex == 0 || m_selectIndex == 4)
            {
                m_otherNewText.text = Tools.getPercentToFloat(nowVal1 + nextVal1);
            }
            else
            {
                m_otherNewText.text = Tools.GetTwoValueAdd(nowVal1, nextVal1);
            }
            // Reached only below max, so the gold colour and markers are refreshed here and
            // max-level slots skip this step.
            RefreshData();
        }
        healthUpdate();
    }
    /// <summary>
    /// Returns the EquipUIData for m_selectIndex with no range check, so the index must stay in
    /// 0..4.
    /// </summary>
    private EquipUIData GetSeleteData()
    {
        EquipUIData data = m_equipDatas[m_selectIndex];
        return data;
    }
    /// <summary>
    /// A single flag, true when the slot is below max, shows every next-level, cost and upgrade
    /// widget and hides the max badge; at max the reverse applies.
    /// </summary>
    private void SetEquipm_maxData()
    {
        EquipUIData data = GetSeleteData();
        bool isShow = !data.m_isMax;
        m_nextHpText.gameObject.SetActive(isShow);
        m_powerNewText.gameObject.SetActive(isShow);
        m_levelNewText.gameObject.SetActive(isShow);
        m_defNewText.gameObject.SetActive(isShow);
        m_otherNewText.gameObject.SetActive(isShow);
        for (int i = 0; i < m_arrows.Length; i++)
        {
            m_arrows[i].SetActive(isShow);
        }
        m_needGold.gameObject.SetActive(isShow);
        m_horizontallGrid.gameObject.SetActive(isShow);
        m_LevelUp.gameObject.SetActive(isShow);
        m_diamondUpgradeBtn.gameObject.SetActive(isShow);
        m_onceButton.gameObject.SetActive(isShow);
        m_maxGo.SetActive(!isShow);
        m_consumeText.SetActive(isShow);
        m_noMaters.SetActive(isShow);
        m_needMaters.SetActive(isShow);
    }
    /// <summary>
    /// A slot's marker shows only when CheckUpgradeCondition passes and the slot is not at max; the
    /// max check runs second, so it wins. The loop runs over m_canLevelUp and so needs at least
    /// five data entries.
    /// </summary>
    void SetCanLevelUpTag()
    {
        for (int i = 0; i < m_canLevelUp.Length; i++)
        {
            if (m_equipDatas[i].CheckUpgradeCondition())
            {
                m_canLevelUp[i].SetActive(true);
            }
            else
            {
                m_canLevelUp[i].SetActive(false);
            }
            // 是否已经满级了？
            if (m_equipDatas[i].m_isMax)
            {
                m_canLevelUp[i].SetActive(false);
            }
        }
    }
    // 架子升级气泡特效
    public void PlaySmallEquipEffect()
    {
        // Called by TimerUtil after an upgrade; it shows the small effect and restarts the first
        // particle system found under it, and does nothing if the effect object is gone.
        if (m_LevelUpeffectSmall != null)
        {
            m_LevelUpeffectSmall.gameObject.SetActive(true);
            ParticleSystem par = m_LevelUpeffectSmall.GetComponentInChildren<ParticleSystem>();
            if (par != null)
            {
                par.Play();
            }
        }
    }
    /// <summary>
    /// Selects a slot: it moves the highlight, swaps the frame effect, stores the index, redraws
    /// through SetData, then replaces the weapon panel with the detail panel. Passing false for
    /// isMusic skips the click sound.
    /// </summary>
    public void SelectEquip(int index,bool isMusic = true)
    {
        // 新手引导每次载入都会重新注册委托
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "equipSingleNormal_0");
        if (index == 0)
        {
            // Selecting slot 0 reports two guide steps as finished.
            vp_GlobalEvent<int>.Send("GUIDE_FINISH",38);
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 203);
        }// 完成第一个打开装备界面的引导

        m_equipSelectImg.gameObject.SetActive(true);
        m_equipSelectImg.localPosition = m_equipNormalImg[index].transform.localPosition;
        // On the first selection there is nothing to hide; after that, the previous frame is
        // hidden only when a different slot is picked.
        if (m_curFrameEffect == null)
        {
            m_curFrameEffect = m_frameEffect[index];
        }
        else
        {
            if(m_curFrameEffect!=m_frameEffect[index])
            {
                m_curFrameEffect.SetActive(false);
                m_curFrameEffect = m_frameEffect[index];
            }


        }
        m_frameEffect[index].gameObject.SetActive(true);
        // Must be set before SetData, which reads it throughout.
        m_selectIndex = index;
        SetData();
        if (isMusic)
        {
            AudioMusicManager.PlayEffectByID("UI_button");
        }
        m_detailPanel.gameObject.SetActive(true);
        m_weaponPanel.gameObject.SetActive(false);
        // Set after SetData, overriding SetEquipm_maxData: the buy-to-max button shows only while
        // this slot is below max.
        m_onceButton.gameObject.SetActive(!EquipDataManager.Instance.EquipIsMax(m_selectIndex));
        // When the guide's special type is 10, the free button replaces the normal upgrade
        // controls.
        if (GuideSystem.Instance().getSpecialType() == 10)
        {
            ShowFree(true);           // 新手引导免费升级
        }
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "EnterUI", "LevelUpEquip");
    }
    /// <summary>
    /// Leaves the whole screen: it sends DETAILPANELBACK to this transform, which RegisterAll
    /// routes to backFromDetailPanel, and then navigates back.
    /// </summary>
    private void BackFromEquip()
    {
        vp_GlobalEvent.Send(EventName.EXITEQUIPMODEL);
        vp_TargetEvent.Send(transform, EventName.DETAILPANELBACK, vp_TargetEventOptions.DontRequireReceiver);
        MainFunc.back();
    }
    /// <summary>
    /// Clears the highlight and every frame effect and hides the buy-to-max button; it swaps the
    /// panels only if the detail panel is open.
    /// </summary>
    private void backFromDetailPanel()
    {
        if (m_detailPanel.activeSelf)
        {
            m_detailPanel.SetActive(false);
            m_weaponPanel.SetActive(true);
        }
        m_equipSelectImg.gameObject.SetActive(false);
        for (int i = 0; i < m_frameEffect.Length; i++)
        {
            if (m_frameEffect[i].gameObject.activeSelf)
            {
                m_frameEffect[i].gameObject.SetActive(false);
            }
        }
        m_onceButton.gameObject.SetActive(false);
    }



    /// <summary>
    /// Colours the gold cost by whether the player can pay it, then refreshes every slot's level-up
    /// marker; it runs after upgrades and on PLAYERDATACHANGE.
    /// </summary>
    private void RefreshData()
    {
        EquipUIData data = GetSeleteData();
        if (data.IsMoneyEnough())
        {
            // An affordable cost is shown white; otherwise it is shown red.
            m_needGold.color = new Color(255, 255, 255);
        }
        else
        {
            m_needGold.color = new Color(255, 0, 0);
        }
        SetCanLevelUpTag();
    }

    /// <summary>
    /// Only a successful all-max purchase is acted on here; every other kind or state is ignored.
    /// </summary>
    private void OnPayCallBack(BuyManager.EN_KindType kindID, EN_PAYSTATE state)
    {
        if (kindID == BuyManager.EN_KindType.e_EQUIPALLMAX && state == EN_PAYSTATE.e_success)
        {
            OnceUpgradeAllMax();
        }
    }
    #region 装备节点操作
    /// <summary>
    /// 不够的材料都显示出来，根据玩家点击的装备是什么样子
    /// </summary>
    public void MatersInit(int requestCount, EquipUIData.ST_EQUIPINFO data)
    {
        // Shows one icon per required material for the current level, reusing pooled icons and
        // cloning more when needed. For example, with 2 pooled and 4 required, both pooled icons
        // are shown, 2 more are cloned, and all four then get their material IDs.
        m_needMaters.SetActive(requestCount > 0);
        // Every icon is hidden first, so leftovers from a slot that needed more materials
        // disappear.
        for (int i = 0; i < m_materItems.Count; i++)
        {
            m_materItems[i].gameObject.SetActive(false);
        }
        if (requestCount == 0)
        {
            return;
        }
        // Without a serialized prefab, the grid's own materItem child becomes the template and
        // requestCount clones are made.
        if (m_materItemPrefab == null)
        {
            m_materItemPrefab = m_horizontallGrid.transform.FindChild("materItem").gameObject;
            for (int i = 0; i < requestCount; i++)
			{
                GameObject item = Instantiate(m_materItemPrefab) as GameObject;
                EquipMaterItem itemEquip = item.GetComponent<EquipMaterItem>();
                item.gameObject.SetActive(true);
                item.transform.SetParent(m_horizontallGrid.transform);
                item.transform.localPosition = Vector3.zero;
                item.transform.localRotation = Quaternion.identity;
                item.transform.localScale = Vector3.one * .75f;
                m_materItems.Add(itemEquip);
			}
        }
        else if (requestCount <= m_materItems.Count)
        {
            for (int i = 0; i < requestCount; i++)
            {
                m_materItems[i].gameObject.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < m_materItems.Count; i++)
            {
                m_materItems[i].gameObject.SetActive(true);
            }
            // Starting at Count - 1 and stopping before requestCount - 1 adds exactly requestCount
            // - Count icons.
            for (int i = m_materItems.Count - 1; i < requestCount - 1; i++)
            {
                GameObject item = Instantiate(m_materItemPrefab) as GameObject;
                EquipMaterItem itemEquip = item.GetComponent<EquipMaterItem>();
                item.gameObject.SetActive(true);
                item.transform.parent = m_horizontallGrid.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localRotation = Quaternion.identity;
                item.transform.localScale = Vector3.one * .75f;
                m_materItems.Add(itemEquip);
            }
        }
        // data.m_request_maters must hold at least requestCount IDs.
        for (int i = 0; i < requestCount; i++)
        {
            // 将材料的ID传递进去
            m_materItems[i].InitUIByEquipData(data.m_request_maters[i]);
        }

    }

    /// <summary>
    /// 显示道具来源界面
    /// </summary>
    private void ShowItemSourceOfGet(int id)
    {
        // Opens the item-source popup, then sends the material ID with a second argument of 0.
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ItemGet, true);
        vp_GlobalEvent<int, int>.Send(EventName.POPUPWINDOWMATERIAL, id, 0);
    }
    #endregion
    #region 点击按钮操作
    /// <summary>
    /// 点击升级按钮
    /// </summary>
    public void GoldUpgrade()
    {
        // Asks EquipDataManager to spend gold on the selected slot; the redraw, effects and sound
        // follow only when it returns true.
        AudioMusicManager.PlayEffectByID("UI_button");
        if (EquipDataManager.Instance.GoldUpgrade(GetSeleteData(), m_selectIndex))
        {
            GuideStateManager.Instance().setLevelUpEquip();
            SetData();
            // SetData already calls RefreshData below max; this second call covers an upgrade that
            // has just reached max level.
            RefreshData();

            m_LevelUpeffect.GetComponent<ParticleSystem>().Play();                        // 点击升级按钮特效

            //升级成功后0.5秒再播放升级气泡动画
            TimerUtil.In(0.5f, PlaySmallEquipEffect);
            // The small effect is reparented to the upgraded slot now and played 0.5 seconds later
            // by PlaySmallEquipEffect.
            m_LevelUpeffectSmall.transform.parent = m_equipNormalImg[m_selectIndex].transform;
            m_LevelUpeffectSmall.transform.localPosition = new Vector3(0, 0, -16);
            // Plays on this object's AudioSource after m_levelUpDelay.
            AudioMusicManager.PlayEffectByID("UI_levelup_wpn", audio, m_levelUpDelay);                               // 点击升级按钮声音
        }
    }
    /// <summary>
    /// 点击宝石升级按钮
    /// </summary>
    public void DiamondUpgrade()
    {
        // Same flow as GoldUpgrade, but paid with diamonds through
        // EquipDataManager.DiamondUpgrade.
        AudioMusicManager.PlayEffectByID("UI_button");
        if (EquipDataManager.Instance.DiamondUpgrade(GetSeleteData(), m_selectIndex))
        {
            GuideStateManager.Instance().setLevelUpEquip();
            SetData();
            RefreshData();

            m_LevelUpeffect.GetComponent<ParticleSystem>().Play();                        // 点击升级按钮特效
            // 升级成功后0.5秒再播放升级气泡动画
            TimerUtil.In(0.5f, PlaySmallEquipEffect);
            m_LevelUpeffectSmall.transform.parent = m_equipNormalImg[m_selectIndex].transform;
            m_LevelUpeffectSmall.transform.localPosition = new Vector3(0, 0, -16);
            AudioMusicManager.PlayEffectByID("UI_levelup_wpn", audio, m_levelUpDelay);                               // 点击升级按钮声音
        }
    }
    /// <summary>
    /// 点击免费升级按钮
    /// </summary>
    public void FreeUpgrade()
    {
        // Free upgrade offered during the guide; unlike the paid paths, it has no success check
        // and always plays the effects.
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "freeButton");
        GuideStateManager.Instance().setLevelUpEquip();

        EquipDataManager.Instance.FreeUpgrade(GetSeleteData(), m_selectIndex);
        // Hides the free button and restores the normal controls before SetData applies the
        // max-state visibility.
        ShowFree(false);
        SetData();
        RefreshData();
        AudioMusicManager.PlayEffectByID("UI_button");
        m_LevelUpeffect.GetComponent<ParticleSystem>().Play();                        // 点击升级按钮特效
        // 升级成功后0.5秒再播放升级气泡动画
        TimerUtil.In(0.5f, PlaySmallEquipEffect);
        m_LevelUpeffectSmall.transform.parent = m_equipNormalImg[m_selectIndex].transform;
        m_LevelUpeffectSmall.transform.localPosition = new Vector3(0, 0, -16);
        AudioMusicManager.PlayEffectByID("UI_levelup_wpn", audio, m_levelUpDelay);                               // 点击升级按钮声音
    }

    
    /// <summary>
    /// 点击直接升级按钮
    /// </summary>
    void ClickOnceButton()
    {
        // Starts an SDK purchase to max out the selected slot, first recording the report source
        // and pay way and setting BuyManager.OnceUpgrade to 2; no upgrade happens inside this
        // method.
        AudioMusicManager.PlayEffectByID("UI_button");
        // 数据上报
        DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_EQUIPUPGRADE;
        BuyManager.OnceUpgrade = 2;
        BuyManager.GetInstance().m_payWay = DataReportManager.EN_PAY_WAY.POP_UP_EQUIP_MAXLEVEL;
        BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_OnceMaxLevel,SdkDataManager.pos_zhuangBei,EN_PAYMENT.SDK);
    }
    /// <summary>
    /// 点击全部满级按钮
    /// </summary>
    void ClickAllButton()
    {
        // Starts the SDK purchase that maxes all equipment; the upgrade itself runs in
        // OnPayCallBack on success, so healthUpdate here only redraws current values.
        AudioMusicManager.PlayEffectByID("UI_button");
        DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_EQUIPUPGRADE;
        BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_EQUIPALLMAX, SdkDataManager.pos_zhuangBei, EN_PAYMENT.SDK);
        healthUpdate();
    }
    #endregion
    #region 升级逻辑处理
    /// <summary>
    /// 直接升级单个装备
    /// </summary>
    public void OnceUpgradeMax()
    {
        // Maxes the selected slot through EquipDataManager with no cost check here, then redraws
        // and plays the same effects as the paid upgrades.
        GuideStateManager.Instance().setLevelUpEquip();
        EquipDataManager.Instance.OnceUpgradeMax(GetSeleteData(), m_selectIndex);
        SetData();
        RefreshData();

        m_LevelUpeffect.GetComponent<ParticleSystem>().Play();                        // 点击升级按钮特效
        // 升级成功后0.5秒再播放升级气泡动画
        TimerUtil.In(0.5f, PlaySmallEquipEffect);
        m_LevelUpeffectSmall.transform.parent = m_equipNormalImg[m_selectIndex].transform;
        m_LevelUpeffectSmall.transform.localPosition = new Vector3(0, 0, -16);
        AudioMusicManager.PlayEffectByID("UI_levelup_wpn", audio, m_levelUpDelay);     // 点击升级按钮声音
        healthUpdate();
    }
    /// <summary>
    /// 直接升级全部的装备
    /// </summary>
    public void OnceUpgradeAllMax()
    {
        // 引导
        GuideStateManager.Instance().setLevelUpEquip();
        // Maxes every slot, redraws the selected slot and the health line, and sends
        // FIGHTNUMCHANGE; only the sound plays, with no particle effects. OnPayCallBack calls it.
        EquipDataManager.Instance.OnceUpgradeAllMax();
        AudioMusicManager.PlayEffectByID("UI_levelup_wpn", audio, m_levelUpDelay);     // 点击升级按钮声音
        SetData();
        RefreshData();
        healthUpdate();
        vp_GlobalEvent.Send(EventName.FIGHTNUMCHANGE);

    }

    /// <summary>
    /// 显示免费
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowFree(bool isShow)
    {
        // Passing true swaps the upgrade controls and material rows for the free button, and
        // passing false does the reverse; a later SetData may hide the same widgets again by max
        // state.
        m_freeButton.gameObject.SetActive(isShow);
        m_horizontallGrid.gameObject.SetActive(!isShow);
        m_LevelUp.gameObject.SetActive(!isShow);
        m_diamondUpgradeBtn.gameObject.SetActive(!isShow);
        m_noMaters.SetActive(!isShow);
        m_needMaters.SetActive(!isShow);
    }
    #endregion
    #region 设置武器大小
    /// <summary>
    /// Scales the assault board to 0.9 for an ID of 1 and the sniper board for an ID of 0; other
    /// IDs are ignored, and nothing here restores scale 1.
    /// </summary>
    public void setPanelWeaponsSize(int id)
    {
        if (id == 1)                                        // 突击
        {
            m_AssaultGunBoard.localScale = Vector3.one * 0.9f;
        }
        else if (id == 0)                                    // 狙击
        {
            m_SniperGunBoard.localScale = Vector3.one * 0.9f;
        }
    }
    #endregion

    /// <summary>
    /// Shows current HP against a computed total made of the equipment HP bonuses, the role's base
    /// HP and the level bonus.
    /// </summary>
    private void healthUpdate()
    {
        float temp = 0;
        float temp0 = 0;
        float temp1 = 0;
        // Sums hero_HP_add from five equip_up rows, with keys "201040" through "205040" for n =
        // 1..5.
        for (int n = 1; n < 6; n++)
        {
            temp += equip_up.Instance().getFloatById(("20" + n + "040"), "hero_HP_add");
        }
        float hero_HP = (int)PlayerDataManager.GetInstance().m_playerData.hero_total_HP;      // 当前生命
        float roleTemp = 0;
        // LoadRole selects hero row 301 when it returns 1 and row 302 otherwise.
        if (SaveManager.Instance.LoadRole() == 1)
        {
            roleTemp = 301;
        }
        else
        {
            roleTemp = 302;
        }
        float l = PlayerDataManager.GetInstance().GetPlayerLevel();
        string tempString = string.Empty;
        // Level keys are zero-padded to six characters: level 7 gives "301007" and level 42 gives
        // "301042".
        if (l < 10)
        {
            tempString = "30100" + l;
        }
        else if (l < 100)
        {
            tempString = "3010" + l;
        }
        temp0 = hero.Instance().getIntById(roleTemp.ToString(), "hero_HP");
        temp1 = hero_up.Instance().getIntById(tempString, "hero_HP_add");
        temp += temp0 + temp1;
        // Current HP is truncated to an int before display; the total is shown as computed.
        m_healthText.text = "HP:" + hero_HP + "/" + temp;
    }
}

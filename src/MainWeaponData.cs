/*
 * Drives one weapon-slot card whose m_weaponIndexId (0, 1 or 2) selects one of three weapon lists
 * built from config. Awake caches child widgets by path and sets default visibility. OnEnable
 * fills the lists, draws the slot's weapon and hooks the buttons and payment event, and OnDisable
 * removes the listeners and handler again. setGunData is the central renderer: it shows the owned
 * or unowned state, the buy or level controls and the stars, and with islock it also equips an
 * owned weapon. The max-level upgrade is bought through the store and applied in GunToMax only by
 * the card that started it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MainWeaponData : MonoBehaviour
{
    private Text m_textTypeName = null;
    private Text m_textName = null;
    private Text m_textPower = null;
    private Text m_textLevel = null;
    private Text m_textNoWeapon2 = null;
    private Text m_diamondNumber = null;

    /// <summary>
    /// Per-slot position in that slot's weapon list, advanced by Turn; it is indexed by
    /// m_weaponIndexId so each of the three slots cycles on its own.
    /// </summary>
    private int[] m_currentGuanID = new int[3];
    public int m_weaponIndexId;
    private int typeIndex;
    /// <summary>
    /// Weapon id last drawn by setGunData; buyWeapons and GunToMax redraw from it.
    /// </summary>
    public int curWpnStarIDint;
    /// <summary>
    /// Star-table key built as weapon id, underscore, highest star; for example, weapon 1108 with
    /// highest_star 5 gives "1108_5".
    /// </summary>
    private string curWpnStarID = string.Empty;
    /// <summary>
    /// Set to 1 by levelWeapons and reset to 0 by GunToMax, so a successful max-upgrade payment is
    /// applied only by the card whose button started it.
    /// </summary>
    private int m_state = 0;
    private List<int> m_tujiList = new List<int>();
    private List<int> m_jujiList = new List<int>();
    private List<int> m_jiguanList = new List<int>();
    private GameObject m_panelCover = null;
    private GameObject m_ImageNewLabel = null;
    private GameObject m_ImageInstallLabel = null;
    private GameObject m_ButtonStop = null;

    private GameObject m_pvpGet;
    private GameObject m_goldGet;
    private GameObject m_diamondGet;
    private Image m_imgWeaponIcon = null;
    private Image[] m_star = null;
    private Button m_replaceWeapons = null;
    private Button m_levelWeapons = null;
    private Button m_buyWeapons = null;
    private Button m_board = null;
    private RectTransform rectTransform;
    private AudioSource m_audio;

    /// <summary>
    /// Store entry for the last unowned weapon drawn; its kindId and position id feed the buy and
    /// level purchases.
    /// </summary>
    private BuyManager.KindsInfo m_info;

    /// <summary>
    /// Receiver of the CHANGEWINDOWSIZ event sent by setScale, looked up under the hierarchy root.
    /// </summary>
    private Transform m_parentPanel;

    private void Awake()
    {
        m_textTypeName = transform.Find("goodName").GetComponent<Text>();
        m_textName = transform.Find("gunName").GetComponent<Text>();
        m_textPower = transform.Find("TextNoWeapon/TextWpower2").GetComponent<Text>();
        m_imgWeaponIcon = transform.Find("goodIcon").GetComponent<Image>();
        m_textLevel = transform.Find("lvText").GetComponent<Text>();
        m_panelCover = transform.Find("PanelCover").gameObject;
        m_textNoWeapon2 = transform.Find("TextNoWeapon2").GetComponent<Text>();
        m_diamondNumber = transform.Find("ButtonContainer/ButtonBuy/number").GetComponent<Text>();
        // Collects every Image under ImageStar in hierarchy order, including ImageStar's own Image
        // if it has one; setGunData lights these by index.
        m_star = transform.Find("ImageStar").GetComponentsInChildren<Image>();
        m_textLevel.enabled = false;
        m_replaceWeapons = transform.Find("ButtonContainer/ButtonSwitch").GetComponent<Button>();
        m_board = GetComponent<Button>();
        m_levelWeapons = transform.Find("ButtonContainer/ButtonLevel").GetComponent<Button>();
        m_buyWeapons = transform.Find("ButtonContainer/ButtonBuy").GetComponent<Button>();
        m_ImageNewLabel = transform.Find("Label/ImageNewLabel").gameObject;
        m_ImageInstallLabel = transform.Find("Label/ImageInstallLabel").gameObject;
        m_ButtonStop = transform.Find("ButtonContainer/ButtonStop").gameObject;
        m_pvpGet = transform.Find("ButtonContainer/PvpGet").gameObject;
        m_goldGet = transform.Find("ButtonContainer/GoldGet").gameObject;
        m_diamondGet = transform.Find("ButtonContainer/DiamondGet").gameObject;
        m_parentPanel = transform.root.Find("Panel");
        rectTransform = GetComponent<RectTransform>();
        m_audio = GetComponent<AudioSource>();
        // Default state before any weapon is drawn: only the switch button shows, and the price
        // text reads just "x".
        m_replaceWeapons.gameObject.SetActive(true);
        m_levelWeapons.gameObject.SetActive(false);
        m_buyWeapons.gameObject.SetActive(false);
        m_ButtonStop.gameObject.SetActive(false);
        m_ImageInstallLabel.SetActive(false);
        m_ImageNewLabel.SetActive(false);
        m_textTypeName.text = string.Empty;
        m_diamondNumber.text = "x";
    }

    /// <summary>
    /// Fills the slot lists from weapon config; ids longer than four characters are skipped, type 1
    /// goes to m_tujiList, type 2 to m_jujiList and type 3 to m_jiguanList.
    /// </summary>
    private void GetConfig()
    {
        for (int i = 0; i < wpnConfig.Instance().num(); i++)
        {
            string id = wpnConfig.Instance().get(i, "wpn_ID");
            int typei = (int)wpnConfig.Instance().getInt(i, "wpn_type");
            if (id.Length > 4)
                continue;
            switch (typei)
            {
                case 1:
                    m_tujiList.Add(int.Parse(id));
                    break;
                case 2:
                    m_jujiList.Add(int.Parse(id));
                    break;
                case 3:
                    m_jiguanList.Add(int.Parse(id));
                    break;
            }
        }
    }

    private void OnEnable()
    {
        // The lists must be filled before UpdateUi, which reads m_jujiList[0] when the slot holds
        // no weapon.
        GetConfig();
        UpdateUi();
        // Listeners are added on each enable and all cleared in OnDisable, so they do not pile up
        // across enable cycles.
        m_replaceWeapons.onClick.AddListener(Turn);
        m_board.onClick.AddListener(Telected);
        m_buyWeapons.onClick.AddListener(buyWeapons);
        m_levelWeapons.onClick.AddListener(levelWeapons);
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE, OnPayCallBack);
    }

    private void OnDisable()
    {
        m_replaceWeapons.onClick.RemoveAllListeners();
        m_board.onClick.RemoveAllListeners();
        m_buyWeapons.onClick.RemoveAllListeners();
        m_levelWeapons.onClick.RemoveAllListeners();
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Unregister(EventName.SDKPAYHANDLE, OnPayCallBack);
    }

    private void OnDestroy()
    {
    }

    private void OnPayCallBack(BuyManager.EN_KindType arg1, EN_PAYSTATE arg2)
    {
        // Only a successful all-max weapon purchase matters here; GunToMax then checks whether
        // this card started it.
        if (arg2 == EN_PAYSTATE.e_success && arg1 == BuyManager.EN_KindType.e_WEAPONALLMAX)
        {
            GunToMax();
        }
    }

    private void Turn()
    {
        AudioMusicManager.PlayEffectByID("UI_button");

        List<int> guanqiaList = null;
        // Slot 0 cycles the type-1 list, slot 1 the type-2 list and slot 2 the type-3 list; any
        // other index falls back to the type-1 list.
        switch (m_weaponIndexId)
        {
            case 0:
                guanqiaList = m_tujiList;
                break;
            case 1:
                guanqiaList = m_jujiList;
                break;
            case 2:
                guanqiaList = m_jiguanList;
                break;
            default:
                guanqiaList = m_tujiList;
                break;
        }

        if (guanqiaList.Count == 0)
        {
            return;
        }

        // Advances to the next entry and wraps to the first after the last; for example, with four
        // entries the index steps 0, 1, 2, 3, 0.
        m_currentGuanID[m_weaponIndexId]++;
        if (m_currentGuanID[m_weaponIndexId] < 0)
        {
            m_currentGuanID[m_weaponIndexId] = guanqiaList.Count - 1;
        }
        else if (m_currentGuanID[m_weaponIndexId] > guanqiaList.Count - 1)
        {
            m_currentGuanID[m_weaponIndexId] = 0;
        }

        // The list is not empty here, so the wrapped index is in range.
        int guanqiaID = guanqiaList[m_currentGuanID[m_weaponIndexId]];

        if (guanqiaID > 0) {
            // Passes islock as true, so if the player owns this weapon it becomes the equipped one
            // for the slot.
            setGunData(guanqiaID, true);
        }

        setScale(1f);
    }

    private void Telected()
    {
        // Tapping the card only acts while the equip menu is open.
        if (MainFunc.m_equipMenu != null && MainFunc.m_equipMenu.activeInHierarchy)
        {
            setScale(1f);
            AudioMusicManager.PlayEffectByID("UI_button");
            int curWeaponID = (int)PlayerDataManager.GetInstance().P_weaponData[m_weaponIndexId].m_weaponID;
            // A weapon id of zero or less means the slot is empty, so nothing is made default.
            if (curWeaponID > 0)
            {
                SaveManager.Instance.SetDefaultWpnidx(m_weaponIndexId);
                vp_GlobalEvent.Send(EventName.WEAPONEQUIPCHANGE);
            }
        }
    }

    private void UpdateUi()
    {
        // All stars are cleared first; setGunData then lights the ones up to the weapon's highest
        // star.
        for (int i = 0; i < m_star.Length; i++)
        {
            m_star[i].enabled = false;
        }
        m_panelCover.SetActive(false);
        // Draws the slot's current weapon, or the first type-2 weapon from config when the slot
        // holds none.
        var curWeaponID = (int)PlayerDataManager.GetInstance().P_weaponData[m_weaponIndexId].m_weaponID;
        if (curWeaponID > 0)
        {
            setGunData(curWeaponID);
        }
        else
        {
            setGunData(m_jujiList[0]);
        }
    }

    private void setGunData(int weaponID, bool islock = false)
    {
        int weaponType = wpnConfig.Instance().getIntById(weaponID.ToString(), "wpn_type");
        string weaponName = wpnConfig.Instance().getById(weaponID.ToString(), "wpn_name");
        int weaponHigh = wpnConfig.Instance().getIntById(weaponID.ToString(), "highest_star");
        int weaponPower = wpnConfig.Instance().getIntById(weaponID.ToString(), "wpn_combat");
        string imgName = wpnConfig.Instance().getById(weaponID.ToString(), "wpn_config");

        m_imgWeaponIcon.sprite = IconManager.Instance.GetSpriteByImgName(imgName);
        int gunPower = (int)PlayerDataManager.GetInstance().m_weaponData[m_weaponIndexId].Weapon_all_combat;
        // A null GunData means the player does not own this weapon, which selects the first branch
        // below.
        GunData curGunData = GunDataManager.Instance.GetGunDataByWeaponID(weaponID);
        curWpnStarIDint = weaponID;
        curWpnStarID = weaponID.ToString() + "_" + weaponHigh;

        m_pvpGet.SetActive(false);
        m_goldGet.SetActive(false);
        m_diamondGet.SetActive(false);
        if (curGunData == null)
        {
            gunPower = weaponPower;//将未拥有搜集皆可用的情况下，显示武器的战斗力

            // 未拥有
            m_ImageNewLabel.SetActive(true);
            m_ImageInstallLabel.SetActive(false);
            m_levelWeapons.gameObject.SetActive(false);
            m_buyWeapons.gameObject.SetActive(true);
            // The weapon's shop id is cast straight to a store kind to fetch its price.
            var goodId = wpnConfig.Instance().getIntById(weaponID.ToString(), "wpn_shop_ID");
            m_info = BuyManager.GetInstance().GetKindsById((BuyManager.EN_KindType)goodId);
            float pri = (float)m_info.goodPrice;
            m_diamondNumber.text = "x" + pri.ToString();
            m_ButtonStop.SetActive(false);
            // These weapons hide the buy button and show a PvP, gold or diamond acquisition badge
            // instead.
            if (weaponID==1108 || weaponID == 1207)
            {
                m_pvpGet.SetActive(true);
                m_buyWeapons.gameObject.SetActive(false);
            }
            else if (weaponID == 1109)
            {
                m_goldGet.SetActive(true);
                m_buyWeapons.gameObject.SetActive(false);
            }
            else if (weaponID == 1210)
            {
                m_diamondGet.SetActive(true);
                m_buyWeapons.gameObject.SetActive(false);
            }
        }
        else
        {
            m_ImageNewLabel.SetActive(false);
            m_ImageInstallLabel.SetActive(true);
            int curLevel = (int)WeaponDataManager.instance.GetParts(weaponID).m_gunLevel;
            // Level 40 is treated as the cap: the level button gives way to the stop button.
            if (curLevel >= 40)
            {
                m_ButtonStop.SetActive(true);
                m_levelWeapons.gameObject.SetActive(false);
            }
            else
            {
                m_ButtonStop.SetActive(false);
                m_levelWeapons.gameObject.SetActive(true);
            }
            m_buyWeapons.gameObject.SetActive(false);
            // Only callers that pass islock (Turn and buyWeapons) make the weapon default,
            // broadcast the change and mark the gun as used.
            if (islock)
            {
                SaveManager.Instance.SetDefaultWpnidx(m_weaponIndexId);
                vp_GlobalEvent.Send(EventName.WEAPONEQUIPCHANGE);
                GunDataManager.Instance.UseGun(curGunData);
            }
        }
        m_textPower.text = gunPower.ToString();
        m_textName.text = weaponName;
        m_imgWeaponIcon.enabled = true;
        m_textNoWeapon2.text = string.Empty;
        int starHighLight = weaponHigh;
        for (int i = 0; i < m_star.Length; i++)
        {
            // Index i lights while i <= highest star, so highest_star 3 lights indices 0 to 3,
            // which is four stars.
            if (i<= starHighLight)
            {
                m_star[i].enabled = true;
            }
            else
            {
                m_star[i].enabled = false;
            }
        }
    }

    private void setScale(float proportion)
    {
        // Scaling and the resize notice only happen while the equip menu is active, and the panel
        // receives the slot index.
        if (MainFunc.m_equipMenu != null && MainFunc.m_equipMenu.activeInHierarchy)
        {
            rectTransform.localScale = Vector3.one * proportion;
            vp_TargetEvent<int>.Send(m_parentPanel, EventName.CHANGEWINDOWSIZ, m_weaponIndexId);
        }
    }

    private void levelWeapons()
    {
        // Marks this card as the one awaiting the max-upgrade payment, which GunToMax checks.
        m_state = 1;
        setScale(1f);
        AudioMusicManager.PlayEffectByID("UI_button", m_audio);

        DataReportManager.EN_ITEMSOURCE itemSource = DataReportManager.EN_ITEMSOURCE.ITEM_SHOP;
        // The reported source is the equip menu when that menu is current, and otherwise the level
        // screen.
        if (MainFunc.m_currentMenu == MainFunc.m_equipMenu)
        {
            itemSource = DataReportManager.EN_ITEMSOURCE.ITEM_EQUIPMENU;
        }
        else
        {
            itemSource = DataReportManager.EN_ITEMSOURCE.ITEM_LEVEL;
        }
        DataReportManager.instance.POP_PLACE = itemSource;
        // Buys the all-max upgrade; the outcome reaches this card through OnPayCallBack.
        BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_WEAPONALLMAX, PresentModel.GetPosID(m_info));
    }

    private void buyWeapons()
    {
        setScale(1f);
        AudioMusicManager.PlayEffectByID("UI_button", m_audio);

        // Buying the AWP also reports a guide click event.
        if (m_info.kindId == BuyManager.EN_KindType.e_AWP)
        {
            vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "AWP_Buy_Icon");
        }

        DataReportManager.EN_ITEMSOURCE itemSource = DataReportManager.EN_ITEMSOURCE.ITEM_SHOP;
        if (MainFunc.m_currentMenu == MainFunc.m_equipMenu)
        {
            itemSource = DataReportManager.EN_ITEMSOURCE.ITEM_EQUIPMENU;
        }
        else
        {
            itemSource = DataReportManager.EN_ITEMSOURCE.ITEM_LEVEL;
        }
        DataReportManager.instance.POP_PLACE = itemSource;
        BuyManager.GetInstance().GoodBuy(m_info.kindId, itemSource, PresentModel.GetPosID(m_info));
        // Redraws the same weapon with islock, so if the purchase has made it owned it is equipped
        // right away.
        setGunData(curWpnStarIDint, true);
    }

    void GunToMax()
    {
        if (m_state == 0)
        {
            return;
        }
        else
        {
            m_state = 0;
            setGunData(curWpnStarIDint);
            GuideStateManager.Instance().setLevelUpWpnTrue();
            ST_WEAPON weaponData = WeaponDataManager.instance.GetWeaponData(curWpnStarID);

            // Combat value is read before and after forcing the level to 40 so that RecodeCE can
            // report both values.
            int nowLv = weaponData.CE;

            // Sets the gun at this star key to level 40 in one step; the statistics and daily
            // counters below are credited with 40 as well.
            GunLevelManager.Instance.SetGunLevel(curWpnStarID, 40);

            int CurLv = WeaponDataManager.instance.GetWeaponData(curWpnStarID).CE;

            RecodeCE(nowLv, CurLv);

            UDActMgr.Instance.StatisticsData(EN_CDTYPE.UpgradeWeaponPart, 40);
            SaveManager.Instance.addWeaponUpNum(40); SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_weaponUp, 40);

            // Player weapon data is rebuilt before the combat text is refreshed from it.
            PlayerDataManager.GetInstance().initWeapenData();
            vp_GlobalEvent.Send(EventName.FIGHTNUMCHANGE);
            AudioMusicManager.PlayEffectByID("UI_levelup_wpn", m_audio);
            m_levelWeapons.gameObject.SetActive(false);
            m_ButtonStop.SetActive(true);

            int gunPower = (int)PlayerDataManager.GetInstance().m_weaponData[m_weaponIndexId].Weapon_all_combat;
            m_textPower.text = gunPower.ToString();
        }
    }

    private void RecodeCE(int lastCE, int CurCE)
    {
        // The star key maps back to the base weapon id and star, and the id maps to the display
        // name used in the report.
        int ID = wpn_star.Instance().getIntById(curWpnStarID, "wpn_ID");
        int star = wpn_star.Instance().getIntById(curWpnStarID, "wpn_star");
        string name = wpnConfig.Instance().getById(ID.ToString(), "wpn_name");
        DataReportManager.instance.CEChange(name,
                              star,
                              DataReportManager.EN_ITEMSOURCE.ITEM_WEAPONUPGRADE,
                              lastCE,
                              CurCE);
    }
}

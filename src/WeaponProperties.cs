/*
 * Drives a weapon detail panel with two tabs: upgrade (m_infoState 0) and advancement (m_infoState
 * 1). Child widgets are looked up once in zAwake, which runs on the first OnEnable or RefreshUI
 * call. Button listeners are added in OnEnable and removed in OnDisable. RefreshUI stores the
 * weapon it is given, then UpgradeBoard or AdvancedBoard switches sub-panels on or off for the
 * current tab. UpgradeBoard ends in UpgradeContent, which caches levelData; the gold, diamond and
 * free upgrade handlers read that cache later. Tab switches and purchases send WEAPONUIREFRESH so
 * that outside code can call RefreshUI again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
// 武器属性界面
public class WeaponProperties : MonoBehaviour
{
    GameObject m_grid;//材料列表
    GameObject m_noMaters;//无材料信息
    GameObject m_leveMax;//满级显示
    GameObject m_starMax;//满阶显示
    GameObject m_materialboard;
    GameObject m_nohaveboard;
    GameObject m_materItemPrefab;//材料ITEM对象
    GameObject m_matName;
    GameObject m_pvpGet;
    GameObject m_goldGet;
    GameObject m_diamondGet;
    GameObject m_grrid;
    Text m_goldText;//升级所需要的金币
    Text m_gemText;//升级所需要的宝石
    Text m_needDiamondText;//购买武器所需要的宝石
    Text m_DebrisNum;//碎片数量显示
    Text m_upgradeBoardname;
    Text m_advancedBoardname;
    Text m_curAttributetext;
    Text m_maxAttributetext;
    Button m_buyWeapon;//购买武器
    Button m_goldButton;//使用金币升级
    Button m_gemButton;//使用宝石升级
    Button m_freeButton;//免费升级
    Button m_upgradeBoardButton;
    Button m_advancedBoardButton;
    Button m_gainButton;
    Button m_advancedButton;
    Image m_DebrisIoc;
    Image m_chooseBg;
    Scrollbar m_DebrisScrollbar;
    HorizontalLayoutGroup m_horizontallGrid;//使用材料列表要用到的，未来可扩展升级需要多个材料
    WeaponDataSingle[] dataSingleArray;
    AudioSource m_audio;//音乐
    /// <summary>
    /// Persists across RefreshUI calls, so the panel reopens on the last tab chosen; OnEnable
    /// resets it to 0 through setBoard(0, false).
    /// </summary>
    ObscuredInt m_infoState = 0;//当前页面类型，0：升级，1：升阶
    ObscuredInt m_weaponId;//当前武器id
    /// <summary>
    /// AdvancedBoard reloads the fragment icon only when the weapon id differs from this value.
    /// </summary>
    ObscuredInt m_lastWeaponId;
    /// <summary>
    /// Filled by UpgradeContent and read by every upgrade handler, so an upgrade acts on the level
    /// data from the last refresh of the upgrade tab.
    /// </summary>
    ST_GUNLEVEL levelData;
    GunData m_curData;
    ObscuredString m_curWpnStarID;//现阶武器ID
    ObscuredInt m_kindId;
    WeaponInif m_WeaponInif;

    /// <summary>
    /// Guards zAwake so the child lookups and the effect instantiation run once, even though both
    /// OnEnable and RefreshUI can trigger it.
    /// </summary>
    ObscuredBool m_isAwake = false;

    GameObject UpgradeEffectgo;
    GameObject UpgradeEffectPrefab;         // 特效的预制
    ParticleSystem m_upgradeParticle;

    WeaponCanvasUI m_weaponCanvas;
    /// <summary>
    /// Resolves every widget by a fixed child path, so a renamed or moved child makes Find return
    /// null and the following GetComponent throw. The root object must also carry a WeaponCanvasUI,
    /// which supplies the effect prefab.
    /// </summary>
    void zAwake()
    {

        m_isAwake = true;
        m_audio = transform.root.GetComponent<AudioSource>();
        m_weaponCanvas = transform.root.GetComponent<WeaponCanvasUI>();

        
        m_buyWeapon = transform.FindChild("nohave/buyButton").GetComponent<Button>();
        m_goldButton = transform.Find("nohave/upgrade/goldButton").GetComponent<Button>();
        m_gemButton = transform.Find("nohave/upgrade/gemButton").GetComponent<Button>();
        m_freeButton = transform.Find("nohave/FreeButton").GetComponent<Button>();
        m_upgradeBoardButton = transform.Find("tagbg/upgradeBoardButton").GetComponent<Button>();
        m_advancedBoardButton = transform.Find("tagbg/advancedBoardButton").GetComponent<Button>();
        m_gainButton = transform.Find("grrid/gainButton").GetComponent<Button>();
        m_advancedButton = transform.Find("grrid/advancedButton").GetComponent<Button>();
        m_needDiamondText = transform.FindChild("nohave/buyButton/diamond/numText").GetComponent<Text>();
        m_goldText = transform.Find("nohave/upgrade/goldButton/quantity").GetComponent<Text>();
        m_gemText = transform.Find("nohave/upgrade/gemButton/quantity").GetComponent<Text>();
        m_upgradeBoardname = transform.Find("tagbg/upgradeBoardButton/upgradeBoardname").GetComponent<Text>();
        m_advancedBoardname = transform.Find("tagbg/advancedBoardButton/advancedBoardname").GetComponent<Text>();
        m_DebrisNum = transform.FindChild("grrid/DebrisScrollbar/DebrisNum").GetComponent<Text>();
        m_curAttributetext = transform.FindChild("curAttributeT").GetComponent<Text>();
        m_maxAttributetext = transform.FindChild("maxAttributeT").GetComponent<Text>();
        m_DebrisIoc = transform.FindChild("grrid/DebrisScrollbar/DebrisIoc").GetComponent<Image>();
        m_chooseBg = transform.FindChild("tagbg/chooseBg").GetComponent<Image>();
        dataSingleArray = transform.Find("scrollProperty").GetComponentsInChildren<WeaponDataSingle>();
        m_horizontallGrid = transform.Find("material/grid").GetComponent<HorizontalLayoutGroup>();
        m_DebrisScrollbar = transform.Find("grrid/DebrisScrollbar").GetComponent<Scrollbar>();
        m_grrid = transform.Find("grrid").gameObject;

        m_grid = transform.Find("material/grid").gameObject;
        m_noMaters = transform.Find("material/noMaters").gameObject;
        m_leveMax = transform.Find("max/weapen").gameObject;
        m_starMax = transform.Find("max/star").gameObject;
        m_matName = transform.Find("material/mat_name").gameObject;

        m_matName = transform.Find("material/mat_name").gameObject;
        m_pvpGet = transform.Find("nohave/PvpGet").gameObject;
        m_goldGet = transform.Find("nohave/GoldGet").gameObject;
        m_diamondGet = transform.Find("nohave/DiamondGet").gameObject;

        m_materialboard = transform.Find("material").gameObject;
        m_nohaveboard = transform.Find("nohave").gameObject;

        // 武器升级特效
        UpgradeEffectPrefab = m_weaponCanvas.UpgradeEffectPrefab;
        // The upgrade effect is created once, parented to the root and kept hidden; the upgrade
        // handlers activate it and play it, and RefreshUI hides it again.
        UpgradeEffectgo = Instantiate(UpgradeEffectPrefab);
        UpgradeEffectgo.transform.SetParent(transform.root);
        m_upgradeParticle = UpgradeEffectgo.GetComponent<ParticleSystem>();
        // Set after SetParent, so the position is local to the root transform.
        UpgradeEffectgo.transform.localPosition = new Vector3(-200f, 35f, -160f);
        UpgradeEffectgo.SetActive(false);
    }

	void Start ()
    {
        
    }
    void OnEnable()
    {
        // OnEnable can run before any RefreshUI call, so the widgets have to be resolved here
        // first.
        if (!m_isAwake)
        {
            zAwake();
        }

        // Paired with the Unregister in OnDisable, so ShowFree receives the free-upgrade event
        // only while the panel is enabled.
        vp_GlobalEvent.Register(EventName.GETWEAPONFREE,ShowFree);
        
        // Listeners are added on every enable; the RemoveAllListeners calls in OnDisable keep a
        // second enable from stacking duplicate handlers.
        m_buyWeapon.onClick.AddListener(BuyWeapon);
        m_goldButton.onClick.AddListener(GoldUpgrade);
        m_gemButton.onClick.AddListener(DiamondUpgrade);
        m_freeButton.onClick.AddListener(FreeUpgrade);
        m_upgradeBoardButton.onClick.AddListener(()=>{
            setBoard(0, true);
        });
        m_advancedBoardButton.onClick.AddListener(()=>{
            setBoard(1,true);
        });
        m_gainButton.onClick.AddListener(GainDebris);
        m_advancedButton.onClick.AddListener(ShowAdvanced);
        // The free button stays hidden until GETWEAPONFREE triggers ShowFree; setBoard(0, false)
        // returns to the upgrade tab without sending a refresh event.
        m_freeButton.gameObject.SetActive(false);
        setBoard(0, false);
        
    }
    void OnDisable()
    {
        vp_GlobalEvent.Unregister(EventName.GETWEAPONFREE, ShowFree);
        m_buyWeapon.onClick.RemoveAllListeners();
        m_goldButton.onClick.RemoveAllListeners();
        m_gemButton.onClick.RemoveAllListeners();
        m_freeButton.onClick.RemoveAllListeners();
        m_upgradeBoardButton.onClick.RemoveAllListeners();
        m_advancedBoardButton.onClick.RemoveAllListeners();
        m_gainButton.onClick.RemoveAllListeners();
        m_advancedButton.onClick.RemoveAllListeners();
    }
   
    /// <summary>
    /// 刷新数据
    /// <param name="_curData">当前武器data</param>
    /// <param name="_WeaponInif">武器跳转data</param>
    /// </summary>
    public void RefreshUI(GunData _curData,WeaponInif _WeaponInif)
    {
        // RefreshUI can arrive before the panel is enabled, so it also initialises the widgets on
        // demand.
        if (!m_isAwake)
        {
            zAwake();
        }
        m_WeaponInif = _WeaponInif;
        m_curData = _curData;
        m_curWpnStarID = _WeaponInif.curWpnStarID;
        m_weaponId = _WeaponInif.m_ID;
        m_kindId = _WeaponInif.m_KindID;
        // 特效的显示
        UpgradeEffectgo.SetActive(false);
        
        // When m_IsHold is set, the advancement tab button stops responding, its label turns grey
        // (0.5, 0.5, 0.5) and the state is forced to the upgrade tab before the switch below.
        if(_WeaponInif.m_IsHold)
        {
            m_advancedBoardButton.enabled=false;
            setBoard(0, false);
            m_advancedBoardname.color=new Color(0.5f,0.5f,0.5f);
        }
        else
        {
            m_advancedBoardButton.enabled=true;
            m_advancedBoardname.color=Color.white;
        }
        // Both max markers are cleared here; the board methods switch on the one that applies.
        m_leveMax.SetActive(false);
        m_starMax.SetActive(false);
        switch (m_infoState)
        {
            case 0:
                UpgradeBoard(_WeaponInif);
                break;
            case 1:
                AdvancedBoard(_WeaponInif);
                break;
        }
        // Each WeaponDataSingle under scrollProperty receives the same data after the board method
        // has run, including any change AdvancedBoard made to it.
        for(int i=0;i< dataSingleArray.Length;i++)
        {
            dataSingleArray[i].updateUi(_WeaponInif);
        }
    }
    /// <summary>
    /// 升级界面
    /// <param name="_WeaponInif">武器跳转data</param>
    /// </summary>
    void UpgradeBoard(WeaponInif _WeaponInif)
    {
        
        // Every call starts by showing the purchase/upgrade area and hiding the fragment area and
        // buy button, and the branches below then adjust from that state.
        m_nohaveboard.SetActive(true);
        m_grrid.gameObject.SetActive(false);
        m_buyWeapon.gameObject.SetActive(false);
        // The price text is written in both branches, even when the buy button stays hidden.
        m_needDiamondText.text = _WeaponInif.m_Price.ToString();
        if (_WeaponInif.m_IsHold)
        {
            m_goldButton.gameObject.SetActive(false);
            m_gemButton.gameObject.SetActive(false);
            m_noMaters.SetActive(false);
            m_grid.SetActive(false);
            m_leveMax.SetActive(false);
            m_matName.SetActive(false);
            // These four ids pick the acquisition marker, and only other ids get the buy button.
            // Example: id 1109 shows only the gold marker, while an id outside the four shows only
            // the buy button.
            m_pvpGet.SetActive(m_weaponId == 1108 || m_weaponId == 1207);
            m_goldGet.SetActive(m_weaponId == 1109);
            m_diamondGet.SetActive(m_weaponId == 1210);
            m_buyWeapon.gameObject.SetActive((m_weaponId != 1108 && m_weaponId != 1207 && m_weaponId != 1109 && m_weaponId != 1210));
        }
        else
        {
            m_goldButton.gameObject.SetActive(true);
            m_gemButton.gameObject.SetActive(true);
            m_matName.SetActive(true);
            m_pvpGet.SetActive(false);
            m_goldGet.SetActive(false);
            m_diamondGet.SetActive(false);
            m_materialboard.SetActive(true);
            m_leveMax.SetActive(false);
            // m_Love picks a tier: under 10 shows the no-material note, 10 to 39 shows the
            // material grid, and 40 or more shows the max-level marker and hides both boards.
            // Example: 25 shows the grid. When m_curData is set, LoadMaters later resets the grid
            // and the note from the material count.
            if (_WeaponInif.m_Love<10)
            {
                m_grid.SetActive(false);
                m_noMaters.SetActive(true);
            }
            else if(_WeaponInif.m_Love<40&&_WeaponInif.m_Love>=10)
            {
                m_grid.SetActive(true);
                m_noMaters.SetActive(false);
            }
            else if(_WeaponInif.m_Love>=40)
            {
                m_grid.SetActive(false);
                m_noMaters.SetActive(false);
                m_leveMax.SetActive(true);
                m_materialboard.SetActive(false);
                m_nohaveboard.SetActive(false);
            }
        }
        // Runs in both branches and refreshes levelData, which the upgrade buttons rely on.
        UpgradeContent();

    }
    /// <summary>
    /// 升阶界面
    /// <param name="_WeaponInif">武器跳转data</param>
    /// </summary>
    void AdvancedBoard(WeaponInif _WeaponInif)
    {
        // The advancement tab hides the upgrade and material boards and uses only the fragment
        // area or the star-max marker.
        m_nohaveboard.SetActive(false);
        m_materialboard.SetActive(false);
        // Assigns m_maxData to m_curdata on the passed object before RefreshUI hands that object
        // to the property rows.
        _WeaponInif.m_curdata = _WeaponInif.m_maxData;
        // A negative needed-fragment count is treated as fully advanced: the fragment area is
        // hidden and the star-max marker is shown.
        if (_WeaponInif.m_NeedDebNum<0)
        {
            m_grrid.gameObject.SetActive(false);
            m_starMax.gameObject.SetActive(true);
        }
        else
        {
            // The next star id is "<id>_<star+1>"; for example, weapon 1108 at star 2 gives
            // "1108_3".
            string wpnStaridTemp = _WeaponInif.m_ID + "_" + (_WeaponInif.m_StarNum + 1);
            _WeaponInif.setWeaponNextStarData(wpnStaridTemp);
           
            m_grrid.gameObject.SetActive(true);
            m_starMax.gameObject.SetActive(false);
        }
        m_leveMax.SetActive(false);
        // Text shows owned/needed, for example "12/30".
        m_DebrisNum.text = _WeaponInif.m_curDebNum + "/" + _WeaponInif.m_NeedDebNum;
        // The cast to float applies to the owned count before dividing, so the division is
        // floating point: 12/30 gives 0.4, where integer division would give 0. Unity clamps
        // Scrollbar.size to 0..1.
        m_DebrisScrollbar.size = (float)(int)_WeaponInif.m_curDebNum / (int)_WeaponInif.m_NeedDebNum;
        // The icon sprite is loaded by the name "HonorShopUI/Honor_<id>".
        if(m_lastWeaponId!= _WeaponInif.m_ID)
        {
            m_lastWeaponId = _WeaponInif.m_ID;
            m_DebrisIoc.sprite = IconManager.Instance.GetSpriteByImgName("HonorShopUI/Honor_" + _WeaponInif.m_ID);
        }
        // With enough fragments the advance button replaces the gain button; otherwise the gain
        // button leads to the honor shop.
        if(_WeaponInif.m_curDebNum>= _WeaponInif.m_NeedDebNum)
        {
            m_gainButton.gameObject.SetActive(false);
            m_advancedButton.gameObject.SetActive(true);
        }
        else
        {
            m_gainButton.gameObject.SetActive(true);
            m_advancedButton.gameObject.SetActive(false);
        }
       
    }
    /// <summary>
    /// 购买当前武器
    /// </summary>
    void BuyWeapon()
    {
        // m_kindId is passed as BuyManager.EN_KindType, with the weapon item source and the weapon
        // shop position for reporting.
        AudioMusicManager.PlayEffectByID("UI_button", m_audio);
        BuyManager.GetInstance().GoodBuy((BuyManager.EN_KindType)(int)m_kindId, DataReportManager.EN_ITEMSOURCE.ITEM_WEAPON, SdkDataManager.pos_wuQi);
        // Sent right after GoodBuy returns.
        vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);//刷新界面
    }
    /// <summary>
    /// 用金币升级武器
    /// </summary>
    void GoldUpgrade()
    {
        // Reports a click on the FreeButton path to the guide system, whichever upgrade button was
        // pressed.
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "weaponInfoPanel/info/nohave/FreeButton");

        AudioMusicManager.PlayEffectByID("UI_button", m_audio);
        // Materials are checked before gold. Missing materials show a dialog; missing gold opens
        // the gold gift and reports the shortfall.
        if (GunLevelManager.Instance.IsMaterEnough(levelData))//材料充足
        {
            if (GunLevelManager.Instance.IsGoldEnough(levelData.NeedGold))//判断金币是否充足
            {
                // Unlike DiamondUpgrade, this path sends GUIDE_FINISH and calls CostMater.
                GuideStateManager.Instance().setLevelUpWpnTrue();
                GuideManager.Instance().SetGuideModeStatus(1);
                vp_GlobalEvent<int>.Send("GUIDE_FINISH", 50);
                GunLevelManager.Instance.CostMater(levelData);
                ST_WEAPON _tempCurData = WeaponDataManager.instance.GetWeaponData(m_curWpnStarID);
                // CE is read before and after SetGunLevel, so RecodeCE receives the old and new
                // values.
                int lastCE = _tempCurData.CE;

                // The target level is one above the level in levelData, as cached by the last
                // UpgradeContent.
                GunLevelManager.Instance.SetGunLevel(m_curWpnStarID, levelData.Level + 1);
                int curCE = WeaponDataManager.instance.GetWeaponData(m_curWpnStarID).CE;
                RecodeCE(lastCE, curCE);
                // 任务统计：武器升级
                UDActMgr.Instance.StatisticsData(EN_CDTYPE.UpgradeWeaponPart, 1);

                // 成就统计：武器升级
                SaveManager.Instance.addWeaponUpNum(1);
                //日常数据
                SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_weaponUp);
                // 重新初始化数据
                PlayerDataManager.GetInstance().initWeapenData();
                vp_GlobalEvent.Send(EventName.FIGHTNUMCHANGE);
                AudioMusicManager.PlayEffectByID("UI_levelup_wpn", m_audio);
                vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);

                UpgradeEffectgo.SetActive(true);
                m_upgradeParticle.Play();
            }
            else//提示游戏币不足
            {
                // The deficiency flag and the pop-up place are set before ShowGoldGift opens.
                PresentModel.m_isDeficiency = true;
                DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_WEAPONUPGRADE;
                PopUiManager.GetInstance().ShowGoldGift();
                // The weapon name, star and level for the shortfall report are resolved from the
                // current star id.
                int wpnID = wpn_star.Instance().getIntById(m_curWpnStarID, "wpn_ID");
                int wpnStar = wpn_star.Instance().getIntById(m_curWpnStarID, "wpn_star");
                string wpnName = wpnConfig.Instance().getById(wpnID.ToString(), "wpn_name");
                DataReportManager.instance.IntensifyCardPoint(wpnName, wpnStar, levelData.Level);
            }
        }
        else//提示材料不足
        {
            // The dialog tells the player that tapping a material icon shows where to get it,
            // under a "not enough materials" title.
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "点击材料图标可以查看获取途径", "升级材料不足");
        }
    }
    /// <summary>
    /// 用宝石升级
    /// </summary>
    void DiamondUpgrade()
    {
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "weaponInfoPanel/info/nohave/FreeButton");

        AudioMusicManager.PlayEffectByID("UI_button", m_audio);
        // Only the diamond balance is checked. This path neither consumes materials nor sends
        // GUIDE_FINISH.
        if (GunLevelManager.Instance.IsDiamondEnough(levelData.NeedDiamond))//判断宝石是否充足
        {
            GuideStateManager.Instance().setLevelUpWpnTrue();
            GuideManager.Instance().SetGuideModeStatus(1);
            ST_WEAPON _tempCurData = WeaponDataManager.instance.GetWeaponData(m_curWpnStarID);
            int lastCE = _tempCurData.CE;

            GunLevelManager.Instance.SetGunLevel(m_curWpnStarID, levelData.Level + 1);
            int curCE = WeaponDataManager.instance.GetWeaponData(m_curWpnStarID).CE;
            RecodeCE(lastCE, curCE);
            // 任务统计：武器升级
            UDActMgr.Instance.StatisticsData(EN_CDTYPE.UpgradeWeaponPart, 1);
            // 成就统计：武器升级
            SaveManager.Instance.addWeaponUpNum(1);
            //日常数据
            SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_weaponUp);
            // 重新初始化数据
            PlayerDataManager.GetInstance().initWeapenData();
            vp_GlobalEvent.Send(EventName.FIGHTNUMCHANGE);
            AudioMusicManager.PlayEffectByID("UI_levelup_wpn", m_audio);

            vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
            UpgradeEffectgo.SetActive(true);
            m_upgradeParticle.Play();
        }
        else//提示钻石不足
        {
            PresentModel.m_isDeficiency = true;
            DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_WEAPONUPGRADE;
            // The required diamond amount is passed to the gift pop-up.
            PopUiManager.GetInstance().ShowDiamondGift(levelData.NeedDiamond);
            int wpnID = wpn_star.Instance().getIntById(m_curWpnStarID, "wpn_ID");
            int wpnStar = wpn_star.Instance().getIntById(m_curWpnStarID, "wpn_star");
            string wpnName = wpnConfig.Instance().getById(wpnID.ToString(), "wpn_name");
            DataReportManager.instance.IntensifyCardPoint(wpnName, wpnStar, levelData.Level);
        }
    }
    /// <summary>
    /// 免费升级
    /// </summary>
    void FreeUpgrade()
    {
        // No gold, diamond or material check guards this path; it also consumes materials through
        // CostMater.
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "weaponInfoPanel/info/nohave/FreeButton");

        AudioMusicManager.PlayEffectByID("UI_button", m_audio);
        // Hidden first, so each free upgrade needs another GETWEAPONFREE event to show the button
        // again.
        m_freeButton.gameObject.SetActive(false);
        GuideStateManager.Instance().setLevelUpWpnTrue();
        GuideManager.Instance().SetGuideModeStatus(1);
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 50);
        GunLevelManager.Instance.CostMater(levelData);

        ST_WEAPON _tempCurData = WeaponDataManager.instance.GetWeaponData(m_curWpnStarID);
        int lastCE = _tempCurData.CE;

        GunLevelManager.Instance.SetGunLevel(m_curWpnStarID, levelData.Level + 1);
        int curCE = WeaponDataManager.instance.GetWeaponData(m_curWpnStarID).CE;
        RecodeCE(lastCE, curCE);
        // 任务统计：武器升级
        UDActMgr.Instance.StatisticsData(EN_CDTYPE.UpgradeWeaponPart, 1);
        // 成就统计：武器升级
        SaveManager.Instance.addWeaponUpNum(1);
        //日常数据
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_weaponUp);
        // 重新初始化数据
        PlayerDataManager.GetInstance().initWeapenData();
        vp_GlobalEvent.Send(EventName.FIGHTNUMCHANGE);
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        AudioMusicManager.PlayEffectByID("UI_levelup_wpn", m_audio);

        UpgradeEffectgo.SetActive(true);
        m_upgradeParticle.Play();
    }

    /// <summary>
    /// Resolves the weapon's display name and star from m_curWpnStarID and reports the CE change
    /// under the weapon-upgrade source.
    /// </summary>
    void RecodeCE(int lastCE, int CurCE)
    {
        int wpnID = wpn_star.Instance().getIntById(m_curWpnStarID, "wpn_ID");
        int wpnStar = wpn_star.Instance().getIntById(m_curWpnStarID, "wpn_star");
        string wpnName = wpnConfig.Instance().getById(wpnID.ToString(), "wpn_name");
        DataReportManager.instance.CEChange(wpnName, wpnStar, DataReportManager.EN_ITEMSOURCE.ITEM_WEAPONUPGRADE, lastCE, CurCE);

    }
    /// <summary>
    /// 刷新升级界面的信息
    /// </summary>
    void UpgradeContent()
    {
        // When m_curData is null the method does nothing, and levelData keeps whatever the
        // previous weapon set.
        if (m_curData != null)
        {
            // The current level is read from the parts record by WeaponID, while the level table
            // is keyed by the star id.
            int curLevel = WeaponDataManager.instance.GetParts(m_curData.WeaponID).m_gunLevel;
            //升级所需要的数据
            levelData = GunLevelManager.Instance.GetGunLevelData(m_curWpnStarID, curLevel);

            // A cost equal to the balance counts as enough: 500 needed with 500 held shows white.
            if (levelData.NeedGold > PlayerDataManager.GetInstance().GoldMoney)
            {
                m_goldText.text = string.Format("<color=#ff0000>{0}</color>", levelData.NeedGold);//数值红色，代表不足
            }
            else
            {
                m_goldText.text = string.Format("<color=#ffffff>{0}</color>", levelData.NeedGold);//数值白色，代表足够
            }
            if (levelData.NeedDiamond > PlayerDataManager.GetInstance().Diamonds)
            {
                m_gemText.text = string.Format("<color=#ff0000>{0}</color>", levelData.NeedDiamond);//数值红色，代表不足
            }
            else
            {
                m_gemText.text = string.Format("<color=#ffffff>{0}</color>", levelData.NeedDiamond);//数值白色，代表足够
            }
            // A zero or negative diamond cost hides the gem button. Only UpgradeBoard's non-held
            // branch shows it again.
            if (levelData.NeedDiamond <= 0)
            {
                m_gemButton.gameObject.SetActive(false);
            }
            LoadMaters(levelData);
        }
    }
    /// <summary>
    /// A pool of material item clones that is reused across refreshes; items beyond the current
    /// need are hidden, not destroyed.
    /// </summary>
    List<EquipMaterItem> m_materItems = new List<EquipMaterItem>();
    /// <summary>
    /// 加载升级材料
    /// </summary>
    /// <param name="data">材料</param>
    void LoadMaters(ST_GUNLEVEL data)
    {
        // The no-material note and the material grid are driven by the request count, overriding
        // the tier choice in UpgradeBoard.
        m_noMaters.SetActive(data.RequsetCount <= 0);
        m_horizontallGrid.gameObject.SetActive(data.RequsetCount > 0);

        // All pooled items are hidden first, and only the first RequsetCount items are shown again
        // below.
        for (int i = 0; i < m_materItems.Count; i++)
        {
            m_materItems[i].gameObject.SetActive(false);
        }
        if (data.RequsetCount == 0)
        {
            return;
        }
        // On the first call the "materItem" child of the grid is taken as the template, and
        // RequsetCount clones are parented into the grid and pooled.
        if (m_materItemPrefab == null)
        {
            
            m_materItemPrefab = m_horizontallGrid.transform.FindChild("materItem").gameObject;
            for (int i = 0; i < data.RequsetCount; i++)
            {
                GameObject temp = Instantiate(m_materItemPrefab) as GameObject;
                var item = temp.GetComponent<EquipMaterItem>();
                temp.gameObject.SetActive(true);
                temp.transform.SetParent(m_horizontallGrid.transform);
                temp.transform.localPosition = Vector3.zero;
                temp.transform.localRotation = Quaternion.identity;
                temp.transform.localScale = Vector3.one;
                m_materItems.Add(item);
            }
        }
        else
        {
            // With enough pooled items, the first RequsetCount are reactivated.
            if (data.RequsetCount <= m_materItems.Count)
            {
                for (int i = 0; i < data.RequsetCount; i++)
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
                // Adds RequsetCount minus the pool size clones: with 2 pooled and 4 needed, i runs
                // 1 and 2, giving 2 new clones and a pool of 4.
                for (int i = m_materItems.Count - 1; i < data.RequsetCount - 1; i++)
                {
                    GameObject temp = Instantiate(m_materItemPrefab);
                    var item = temp.GetComponent<EquipMaterItem>();
                    temp.gameObject.SetActive(true);
                    temp.transform.parent = m_horizontallGrid.transform;
                    temp.transform.localPosition = Vector3.zero;
                    temp.transform.localRotation = Quaternion.identity;
                    temp.transform.localScale = Vector3.one;
                    m_materItems.Add(item);
                }
            }
        }
        // Binds item i to RequsetMaters[i], which requires the pool to hold at least RequsetCount
        // items by this point.
        for (int i = 0; i < data.RequsetCount; i++)
        {
            m_materItems[i].InitUIByPartDAta(data.RequsetMaters[i]);
        }
    }
    /// <summary>
    /// Tab 0 is accepted every time. Tab 1 is accepted only when the pvp level is unlocked in
    /// ModeGroup[1]; otherwise a hint is shown and m_infoState stays unchanged.
    /// </summary>
    void setBoard(int _stste,bool refresh=false)
    {
        if(_stste==0)
        {
            m_infoState = _stste;
            // The highlight is moved under the chosen tab button as its first sibling, so it draws
            // behind the label, at zero local position.
            m_chooseBg.transform.SetParent(m_upgradeBoardButton.transform);
            m_chooseBg.transform.SetAsFirstSibling();
            m_chooseBg.transform.localPosition = Vector3.zero;
            m_upgradeBoardname.color = Color.black;
            m_advancedBoardname.color = Color.white;
            m_curAttributetext.text = "当前属性";
            m_maxAttributetext.text = "最大属性";
        }
        else if(_stste==1)
        {
            // Advancement is gated on the mode-group-1 unlock; the hint asks the player to take
            // part in battle mode to unlock it.
            if(SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock((int)ModeData.PvpLevel))
            {
                m_infoState = _stste;
                m_chooseBg.transform.localPosition = Vector3.zero;
                m_chooseBg.transform.SetParent(m_advancedBoardButton.transform);
                m_chooseBg.transform.SetAsFirstSibling();
                m_chooseBg.transform.localPosition = Vector3.zero;
                m_upgradeBoardname.color = Color.white;
                m_advancedBoardname.color = Color.black;
                m_curAttributetext.text = "当前满级属性";
                m_maxAttributetext.text = "升阶满级属性";
            }else
            {
                PopUiManager.GetInstance().CreateGameHint(transform.root,"参与对战模式进行解锁!",1);
              
            }
            
        }
        // The refresh event is sent whenever refresh is true, even if the tab switch was refused.
        if(refresh)
        {
            vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);//刷新界面
        }
    }

	//获取荣誉碎片
	void GainDebris()
    {
        // Opens the honor shop under the root and sends SET_WEAPON_SHOW_STATUS false to the weapon
        // display.
        PopUiManager.GetInstance().CreateHonorShopUI(this.transform.root);
        vp_GlobalEvent<bool>.Send(EventName.SET_WEAPON_SHOW_STATUS, false);
        // 跳转到荣誉商店
    }
    /// <summary>
    /// 进阶界面
    /// </summary>
    void ShowAdvanced()
    {
        // Checks the fragment count again against the data from the last RefreshUI before spending
        // any fragments.
        if(m_WeaponInif.m_NeedDebNum<=m_WeaponInif.m_curDebNum)
        {
            // Fragments are spent by adding the negative of the needed count to the weapon's
            // fragment id. The star is then raised by one and the player's weapon data is rebuilt.
            WeapoCompositionData.Instance.AddDebris(WeapoCompositionData.Instance.GetDebrisID(m_WeaponInif.m_ID), -m_WeaponInif.m_NeedDebNum, (int)DataReportManager.EN_ITEMSOURCE.ITEM_WEAPON_GRADE_UP);
            WeaponDataManager.instance.SetWeaponStar(m_curData, m_WeaponInif.m_StarNum + 1);
            PlayerDataManager.GetInstance().initWeapenData();
            PopUiManager.GetInstance().CreateSynthetic(m_WeaponInif, 2);
            AudioMusicManager.PlayEffectByID("UI_levelup_wpn", m_audio);
           
            // The gun level and skill level are read after the star change and reported with the
            // new star number.
            int gunLevelValue = GunLevelManager.Instance.GetGunLevelData(m_WeaponInif.curWpnStarID).Level;
          
            int skillLevelValue = SkillDataManager.Instance.GetSKillLevel(m_curData.UniqueID);
          
            DataReportManager.instance.GunStarUp(m_WeaponInif.m_Name, m_WeaponInif.m_StarNum + 1, gunLevelValue, skillLevelValue);
            vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        }
    }
    /// <summary>
    /// Handler for GETWEAPONFREE: shows the free button in place of the gold and gem buttons until
    /// FreeUpgrade or OnEnable hides it again.
    /// </summary>
    public void ShowFree()
    {
        m_freeButton.gameObject.SetActive(true);
        m_goldButton.gameObject.SetActive(false);
        m_gemButton.gameObject.SetActive(false);
    }
}

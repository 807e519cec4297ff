/*
 * Drives the weapon screen. On enable it hooks up the buttons and global events and opens the tuji
 * list. After that, most actions end by setting a "weaponID_star" key, with optional GunData, and
 * calling RefreshUI: the type buttons, left/right turning, data-change and refresh events,
 * equipping, max-level purchase and debris synthesis. RefreshUI rebuilds the shared WeaponInif
 * from that key and redraws the text, stars, buttons, debris bar and the 3D model under the scene
 * object named "gun". Awake must run first: it caches every child by hierarchy path and sorts
 * config weapon IDs into the two lists that Turn walks. OnDisable undoes each event registration
 * made in OnEnable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 武器界面逻辑
/// </summary>
public class WeaponCanvasUI : MonoBehaviour
{
    /// <summary>
    /// Weapon IDs from wpnConfig with wpn_type 1, kept in config row order, and Turn steps through
    /// them in that order; jujiList below holds wpn_type 2 IDs the same way.
    /// </summary>
    List<int> tujiList = new List<int>();
    List<int> jujiList = new List<int>();

    private Text m_typeName;                           //武器名字文本
    private Text m_introduceWeapon;                    //武器介绍文本
    private Text levelText;                            //武器等级文本
    private Text m_DebrisNum;                          //碎片数量
    private Text m_power;                              //战斗力
    private Image m_dressedWeapon;                     //已装备图片

    private Image leftBgImage;                         //方向左按钮背景
    private Image leftBgImage2;                        //方向左背景2
    private Image rightBgImage;                        //方向右按钮背景
    private Image rightBgImage2;                       //方向右背景2

    private Transform[] m_startArray;                  //星级

    private GameObject m_gun;                          //当前武器模型
    private GameObject m_gunModel;                     //显示装备的武器模型
    private GameObject m_weaponInfoGo;                 //武器信息面板
    private GameObject m_itemGetGo;                    //获取路径面板
    private GameObject tujiRedGo;                      //突击提示
    private GameObject jujiRedGo;                      //狙击提示
    private GameObject selectTypeGo;                   //选中类型标识

    private ScrollRect m_RifleScroll;                  //突击滚动列表
    private ScrollRect m_SniperScroll;                 //狙击滚动列表

    public GameObject UpgradeEffectPrefab;             //升级特效
    private Button m_MaxLeveButton;                    //一键满级
    private Button m_dressWeapon;                      //装备按钮
    private Button m_gainButton;                       //获取碎片按钮
    private Button m_syntheticButton;                  //合成按钮
    private Button leftButton;                         //左方向按钮
    private Button rightButton;                        //方向右按钮
    private Button tujiButton;                         //突击按钮
    private Button jujiButton;                         //狙击按钮
    private AudioSource m_audio;

    private GunData curData;                           //当前武器数据
    private WeaponInif m_curWeaponInif;                //武器展示数据
    private PanelChangeWep m_panelChangeWep;           //武器选择面板
    private WeaponProperties m_Properties;             //武器属性面板
    private Scrollbar m_DebrisScrollbar;               //碎片进度条

    /// <summary>
    /// Key of the shown weapon in the form weaponID_star, e.g. 1101_3. RefreshUI reads everything
    /// from it, and TurnLeft, TurnRight and OnDataChange get the weapon ID back from it through
    /// WeaponStarManager.GetWeaponID.
    /// </summary>
    private string curWpnStarID;                       //当前武器星级ID
    private int m_weaponID;                            //武器ID
    /// <summary>
    /// 1 for tuji, 2 for juji. It is 0 between OnDisable and the next ShowTuji, and RefreshUI
    /// overwrites it with the shown weapon's type, so Turn walks the list of the weapon currently
    /// displayed.
    /// </summary>
    private int typeIndex;                             //武器类型
    private BuyManager.KindsInfo m_info;

    private Animation m_ani;                           //weaponInfoPanel动画
    bool m_isStartAni = false;                         //动画开始标记
    /// <summary>
    /// Waits for the panel animation started on enable to stop. Then, once per enable, it sends the
    /// guide EnterUI "wpn" event and lifts the guide's touch shield.
    /// </summary>
    void Update()
    {
        if (m_isStartAni && m_ani != null && m_ani.isPlaying == false)
        {
            m_isStartAni = false;

            vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "EnterUI", "wpn");

            GuideSystem.NoShieldTouch();        
        }
    }

    // Use this for initialization
    void Awake()
    {
        // The 3D model holder is found once by scene name; RefreshUI parents each instantiated gun
        // under it.
        if (GameObject.Find("gun"))
            m_gunModel = GameObject.Find("gun");

        // Each reference is cached by its child path under this object, so renaming or moving any
        // of these children makes Awake fail with a null reference.
        m_dressWeapon = transform.FindChild("weaponInfoPanel/dress/dressButton").GetComponent<Button>();
        m_gainButton = transform.FindChild("weaponInfoPanel/dress/gainButton").GetComponent<Button>();
        m_syntheticButton = transform.FindChild("weaponInfoPanel/dress/syntheticButton").GetComponent<Button>();
        rightButton = transform.Find("weaponInfoPanel/ButtonWpRight").GetComponent<Button>();
        tujiButton = transform.Find("weaponInfoPanel/PanelChangeWep/ImageWep1").GetComponent<Button>();
        jujiButton = transform.Find("weaponInfoPanel/PanelChangeWep/ImageWep2").GetComponent<Button>();
        leftButton = transform.Find("weaponInfoPanel/ButtonWpLeft").GetComponent<Button>();
        m_MaxLeveButton = transform.Find("weaponInfoPanel/MaxLevelButton").GetComponent<Button>();
        m_typeName = transform.FindChild("weaponInfoPanel/name/typeNameText").GetComponent<Text>();
        m_introduceWeapon = transform.FindChild("weaponInfoPanel/introduce/weaponText").GetComponent<Text>();
        levelText = transform.Find("weaponInfoPanel/level/weaponlevelText").GetComponent<Text>();
        m_DebrisNum = transform.Find("weaponInfoPanel/DebrisScrollbar/DebrisNum").GetComponent<Text>();
        m_power = transform.FindChild("weaponInfoPanel/name/fireText").GetComponent<Text>();
        m_dressedWeapon = transform.FindChild("weaponInfoPanel/dress/dressedImage").GetComponent<Image>();


        leftBgImage = leftButton.transform.Find("Image1").GetComponent<Image>();
        leftBgImage2 = leftButton.transform.Find("Image2").GetComponent<Image>();
        rightBgImage = rightButton.transform.Find("Image1").GetComponent<Image>();
        rightBgImage2 = rightButton.transform.Find("Image2").GetComponent<Image>();

        m_ani = transform.FindChild("weaponInfoPanel").GetComponent<Animation>();
        m_audio = GetComponent<AudioSource>();
        m_RifleScroll = transform.Find("weaponInfoPanel/PanelChangeWep/RifleScroll").GetComponent<ScrollRect>();
        m_SniperScroll = transform.Find("weaponInfoPanel/PanelChangeWep/SniperScroll").GetComponent<ScrollRect>();
        m_panelChangeWep = transform.Find("weaponInfoPanel/PanelChangeWep").GetComponent<PanelChangeWep>();
        // GetComponentsInChildren puts the start object's own Transform at index 0, followed by
        // its descendants; RefreshUI toggles entries of this array to show stars.
        m_startArray = transform.FindChild("weaponInfoPanel/start").GetComponentsInChildren<Transform>();
        m_DebrisScrollbar = transform.Find("weaponInfoPanel/DebrisScrollbar").GetComponent<Scrollbar>();
        m_weaponInfoGo = transform.FindChild("weaponInfoPanel").gameObject;
        tujiRedGo = transform.Find("weaponInfoPanel/PanelChangeWep/ImageWep1/UpIdentify").gameObject;
        jujiRedGo = transform.Find("weaponInfoPanel/PanelChangeWep/ImageWep2/UpIdentify").gameObject;
        selectTypeGo = transform.Find("weaponInfoPanel/PanelChangeWep/ImageWep11").gameObject;
        m_Properties = transform.Find("weaponInfoPanel/info").GetComponent<WeaponProperties>();

        m_curWeaponInif = new WeaponInif();

        // The type lists are built once here, in Awake, not on each enable.
        GetConfig();
    }

    void GetConfig()
    {
        for (int i = 0; i < wpnConfig.Instance().num(); i++)
        {
           string id = wpnConfig.Instance().get(i, "wpn_ID");
           int type = wpnConfig.Instance().getInt(i, "wpn_type");

           // IDs longer than four characters are skipped, and rows whose wpn_type is neither 1 nor
           // 2 fall through the switch and are ignored.
           if (id.Length > 4)
               continue;
           //按类型归类
           switch (type)
           {
               case 1:
                   tujiList.Add(int.Parse(id));
                   break;
               case 2:
                   jujiList.Add(int.Parse(id));
                   break;
           }
        }
    }

    void OnEnable()
    {
        // Arms the one-shot check in Update for the end of the panel animation.
        m_isStartAni = true;
        m_audio.clip = null;
        if (m_gunModel)
            m_gunModel.SetActive(true);
        m_weaponInfoGo.SetActive(true);

        vp_GlobalEvent.Register(EventName.MAINMENUBACK, backFromWeapon);
        // Registered on both global and targeted channels; OnDisable unregisters both.
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, backFromWeapon);

        // WEAPONUIREFRESH lets other components, such as the arrow buttons in WeaponChange,
        // trigger a redraw; PLAYERDATACHANGE reloads the shown weapon's GunData, including after
        // Synthetic sends it.
        vp_GlobalEvent.Register(EventName.WEAPONUIREFRESH, RefreshUI);
        vp_GlobalEvent<bool>.Register(EventName.SET_WEAPON_SHOW_STATUS, set3DWeapon);
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, OnDataChange);

		// Listeners are added on every enable and removed with RemoveAllListeners in OnDisable, so
		// they do not stack across enable cycles.
		m_dressWeapon.onClick.AddListener(DressWeapon);

        tujiButton.onClick.AddListener(delegate() { ShowTuji(); });
        jujiButton.onClick.AddListener(delegate() { ShowJuji(); });
        m_gainButton.onClick.AddListener(GainDebris);
        m_syntheticButton.onClick.AddListener(Synthetic);
        leftButton.onClick.AddListener(TurnLeft);
        rightButton.onClick.AddListener(TurnRight);
        m_MaxLeveButton.onClick.AddListener(GunUpgradeMax);

        // Purchase results arrive through this event. It is unregistered while the panel is
        // disabled, so a max-level purchase that completes then does not reach GunToMax here.
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE, OnPayCallBack);

        ShowTuji();  //默认打开突击

        // The InWpnUI guide event goes out half a second after enabling, independent of the
        // animation-end event sent from Update.
        TimerUtil.In(0.5f,delegate() 
        {
            vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "EnterUI", "InWpnUI");
        });
    }
    void OnDisable()
    {
        vp_GlobalEvent.Unregister(EventName.WEAPONUIREFRESH, RefreshUI);
        vp_GlobalEvent.Unregister(EventName.MAINMENUBACK, backFromWeapon);
        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, backFromWeapon);
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, OnDataChange);
        vp_GlobalEvent<bool>.Unregister(EventName.SET_WEAPON_SHOW_STATUS, set3DWeapon);

        m_dressWeapon.onClick.RemoveAllListeners();
        tujiButton.onClick.RemoveAllListeners();
        jujiButton.onClick.RemoveAllListeners();
        leftButton.onClick.RemoveAllListeners();
        rightButton.onClick.RemoveAllListeners();
        m_gainButton.onClick.RemoveAllListeners();
        m_syntheticButton.onClick.RemoveAllListeners();
        m_audio.clip = null;
        // Rebuilds the player's weapon data through PlayerDataManager each time the panel closes.
        PlayerDataManager.GetInstance().initWeapenData();

        m_MaxLeveButton.onClick.RemoveAllListeners();

        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Unregister(EventName.SDKPAYHANDLE, OnPayCallBack);
        typeIndex = 0; // If you click Tuji weapons
    }

    /// <summary>
    /// 切换武器
    /// </summary>
    /// <param name="weaponID">当前武器ID</param>
    /// <param name="direction">-1：左 1：右</param>
    public void Turn(int weaponID, int direction)
    {
        // Moves one step in the list of the displayed type and clamps to the list ends. With
        // tujiList [1101, 1102, 1103], weaponID 1103 and direction 1 give index 3, clamped to 2,
        // so 1103 stays shown; 1101 with -1 gives -1, clamped to 0. A weapon with GunData is shown
        // from it, any other by ID at the config's highest_star.
        int index = -1;
        int star = 0;
        GunData gd = null;

        switch (typeIndex)
        {
            case 1:
                index = tujiList.IndexOf(weaponID);
                index += direction;
                if (index <= 0)  //最小值，不能小于这个值
                    index = 0;
                else if (index >= tujiList.Count - 1)
                    index = tujiList.Count - 1;

                star = wpnConfig.Instance().getIntById(tujiList[index].ToString(), "highest_star");
                gd = GunDataManager.Instance.GetGunDataByWeaponID(tujiList[index]);
                if (gd == null)
                {
                    SetUiData(tujiList[index], star);
                }
                else
                {

                    curData = gd;
                    SetUiData(curData);
                }
                break;
            case 2:
                index = jujiList.IndexOf(weaponID);
                index += direction;
                if (index <= 0)  //最小值，不能小于这个值
                    index = 0;
                else if (index >= jujiList.Count - 1)
                    index = jujiList.Count - 1;

                star = wpnConfig.Instance().getIntById(jujiList[index].ToString(), "highest_star");
                gd = GunDataManager.Instance.GetGunDataByWeaponID(jujiList[index]);
                if (gd == null)
                {
                    SetUiData(jujiList[index], star);
                }
                else
                {
                    curData = gd;
                    SetUiData(curData);
                }
                break;
        }
    }

    /// <summary>
    /// 向左切换武器
    /// </summary>
    void TurnLeft()
    {
        // Uses the key rather than curData because curData is null for weapons shown by ID only.
        int weaponID = WeaponStarManager.Instance.GetWeaponID(curWpnStarID);
        Turn(weaponID, -1);
    }

    /// <summary>
    /// 向右切换武器
    /// </summary>
    void TurnRight()
    {
        int weaponID = WeaponStarManager.Instance.GetWeaponID(curWpnStarID);
        Turn(weaponID, 1);
    }

    /// <summary>
    /// 点击突击
    /// </summary>
    void ShowTuji()
    {
        // The click sound is skipped only when typeIndex is still 0, which is the case for the
        // call from OnEnable.
        if (typeIndex != 0)
            AudioMusicManager.PlayEffectByID("UI_button");
        int weaponID = 1101; 
        typeIndex = 1;
        // Slot 0 of P_weaponData is the slot RefreshUI compares for type 1. If GunDataManager has
        // no gun for its unique ID, the screen falls back to weapon 1101 at its configured highest
        // star.
        GunData gd = GunDataManager.Instance.QueryGun((int)PlayerDataManager.GetInstance().P_weaponData[0].m_UniqueID);
        if (gd == null)
        {
            int star = wpnConfig.Instance().getIntById(weaponID.ToString(), "highest_star");
            SetUiData(weaponID, star);
        }
        else
        {
            weaponID = (int)gd.WeaponID;
            SetUiData(gd);
        }
        
        // Highlights the shown weapon in the selection panel, resets the tuji scroll content to
        // its start and swaps which scroll list is visible.
        m_panelChangeWep.setSelected(m_panelChangeWep.getWeaponsItemID(weaponID));
        m_RifleScroll.content.localPosition = Vector2.zero;
        m_RifleScroll.gameObject.SetActive(true);
        m_SniperScroll.gameObject.SetActive(false);

    }

    /// <summary>
    /// 点击狙击
    /// </summary>
    void ShowJuji()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        int weaponID = 1201;
        typeIndex = 2;
        // Same flow as ShowTuji, using slot 1 and fallback weapon 1201, but the click sound always
        // plays.
        GunData gd = GunDataManager.Instance.QueryGun((int)PlayerDataManager.GetInstance().P_weaponData[1].m_UniqueID);
        if (gd == null)
        {
            int star = wpnConfig.Instance().getIntById(weaponID.ToString(), "highest_star");
            SetUiData(weaponID, star);
        }
        else
        {
            weaponID = (int)gd.WeaponID;
            SetUiData(gd);
        }

        m_panelChangeWep.setSelected(m_panelChangeWep.getWeaponsItemID(weaponID));

        m_RifleScroll.gameObject.SetActive(false);
        m_SniperScroll.gameObject.SetActive(true);
        m_SniperScroll.content.localPosition = Vector2.zero;
    }

    public void ShowGun(int type, int weaponID)
    {
        GunData gd = GunDataManager.Instance.GetGunDataByWeaponID(weaponID);
        // The WeaponID comparison rejects data returned for a different weapon. In that case, or
        // when there is no data, the weapon is shown by ID at its highest configured star.
        if (gd != null && (int)gd.WeaponID == weaponID)
        {
            SetUiData(gd);
        }
        else
        {
            int star = wpnConfig.Instance().getIntById(weaponID.ToString(), "highest_star");
            SetUiData(weaponID, star);
        }
    }

    /// <summary>
    /// 武器數據發生改變
    /// </summary>
    void OnDataChange()
    {
   
        // Reloads GunData for the shown weapon ID after player data changes, e.g. after synthesis
        // adds the weapon. If none exists yet, it redraws from the current key and leaves curData
        // as it was.
        int weaponID = WeaponStarManager.Instance.GetWeaponID(curWpnStarID);
        GunData gv = GunDataManager.Instance.GetGunDataByWeaponID(weaponID);
        if (gv != null)
        {
            curData = gv;
            SetUiData(gv);
        }
        else
        {
            RefreshUI();
        }

    }

    public void backFromWeapon()
    {
        // Sends UPDATE_BACK_HAND with false before MainFunc.back leaves this screen.
        vp_GlobalEvent<bool>.Send(EventName.UPDATE_BACK_HAND, false);
        MainFunc.back();
    }

    /// <summary>
    /// 设置武器数据
    /// </summary>
    /// <param name="data"></param>
    public void SetUiData(GunData data)
    {
        curData = data;
        // Key built from the data, e.g. WeaponID 1102 with WeaponStar 2 gives 1102_2.
        curWpnStarID = data.WeaponID + "_" + data.WeaponStar;
        RefreshUI();
    }

    /// <summary>
    /// 设置武器数据
    /// </summary>
    /// <param name="weaponID"></param>
    /// <param name="weaponStar"></param>
    public void SetUiData(int weaponID, int weaponStar)
    {
        curWpnStarID = weaponID+"_"+weaponStar;
        // Clearing curData means the properties panel and DressWeapon get no GunData for a weapon
        // shown by ID only.
        curData = null;
        RefreshUI();
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public void RefreshUI()
    {
        // Everything below reads m_curWeaponInif, so it has to be rebuilt from curWpnStarID first.
        m_curWeaponInif.initWeaponInif(curWpnStarID); 

         m_panelChangeWep.UpdatePanel();

        m_Properties.RefreshUI(curData, m_curWeaponInif);


        // The indicators on the type buttons follow WeaponDataManager.IsWeaponTypeUp, queried with
        // 0 for tuji and 1 for juji.
        tujiRedGo.SetActive(WeaponDataManager.instance.IsWeaponTypeUp(0));

        jujiRedGo.SetActive(WeaponDataManager.instance.IsWeaponTypeUp(1));

        #region 装备部分
        // Both equip widgets start hidden; only the branch below where m_IsHold is false shows one
        // of them.
        m_dressWeapon.gameObject.SetActive(false);
        m_dressedWeapon.gameObject.SetActive(false);
        m_weaponID = m_curWeaponInif.m_ID;
        // typeIndex follows the displayed weapon; Turn and the P_weaponData lookup below rely on
        // it.
        typeIndex = m_curWeaponInif.m_Type;

        switch (m_curWeaponInif.m_Type)
        {
            case 1:         //突击
                // The selection marker moves onto the button of the shown type; any other type
                // leaves it where it was.
                selectTypeGo.transform.localPosition = tujiButton.transform.localPosition + new Vector3(0f, 0f, 0f);
                break;
            case 2:         //狙击
                selectTypeGo.transform.localPosition = jujiButton.transform.localPosition + new Vector3(0f, 0f, 0f);
                break;
        }

        m_typeName.text = m_curWeaponInif.m_Name;
        m_power.text = m_curWeaponInif.m_curdata.CE + "";
        // All star entries, including the parent at index 0, are hidden, then indices 0 through
        // m_StarNum are shown. With m_StarNum 3, the parent and the next three entries become
        // active.
        for (int i = 0; i < m_startArray.Length; i++)
        {
            m_startArray[i].gameObject.SetActive(false);
        }
        for (int i = 0; i <= m_curWeaponInif.m_StarNum; i++ )
        {
            m_startArray[i].gameObject.SetActive(true);
        }

        m_introduceWeapon.text = "枪械说明:"+m_curWeaponInif.m_Introduce;
       
        // When m_IsHold is true, the weapon gets the debris view with a fixed Lv.1 label and no
        // max-level button. Otherwise it gets its m_Love level, the max-level button and its equip
        // state.
        if (m_curWeaponInif.m_IsHold)
        {
                levelText.text = "Lv.1";
                m_MaxLeveButton.gameObject.SetActive(false);
                #region 碎片合成
            // Synthesis replaces the gain button once the debris count reaches the requirement:
            // 10/10 shows synthesis, 9/10 shows gain.
            if (m_curWeaponInif.m_curDebNum >= m_curWeaponInif.m_NeedDebNum)
                {
                    m_gainButton.gameObject.SetActive(false);
                    m_syntheticButton.gameObject.SetActive(true);
                }
                else
                {
                    m_gainButton.gameObject.SetActive(true);
                    m_syntheticButton.gameObject.SetActive(false);
                }
                m_DebrisScrollbar.gameObject.SetActive(true);
                m_DebrisNum.text = m_curWeaponInif.m_curDebNum + "/" + m_curWeaponInif.m_NeedDebNum;
                // The cast to float makes this a float division, so 3 of 10 pieces gives a bar
                // size of 0.3 rather than integer 0.
                m_DebrisScrollbar.size = (float)(int)(m_curWeaponInif.m_curDebNum) / (int)(m_curWeaponInif.m_NeedDebNum);
                #endregion
        }
        else
        {
            m_gainButton.gameObject.SetActive(false);
            m_syntheticButton.gameObject.SetActive(false);
            m_DebrisScrollbar.gameObject.SetActive(false);
            m_MaxLeveButton.gameObject.SetActive(true);
            
            levelText.text = "Lv." + m_curWeaponInif.m_Love;
            // 40 is the level GunToMax sets, so the max-level button hides once a weapon is at
            // that level or above.
            if (m_curWeaponInif.m_Love >= 40)
            {
                m_MaxLeveButton.gameObject.SetActive(false);
            }
            
            // typeIndex 1 checks slot 0 and typeIndex 2 checks slot 1. If that slot's weapon ID
            // equals the shown one, the equipped image replaces the equip button.
            if (PlayerDataManager.GetInstance().P_weaponData[typeIndex - 1].m_weaponID == m_weaponID)
            {
                m_dressWeapon.gameObject.SetActive(false);
                m_dressedWeapon.gameObject.SetActive(true);
            }   //In Use
            else
            {
                m_dressWeapon.gameObject.SetActive(true);
                m_dressedWeapon.gameObject.SetActive(false);
            }
        }
        #endregion

        #region 显示武器
        // The model name comes from the config's wpn_model column. The previous instance is
        // destroyed, and a new one is loaded from Resources under items/.
        string weaponModel = wpnConfig.Instance().getById(m_weaponID.ToString(), "wpn_model");

        Destroy(m_gun);

        m_gun = GameObject.Instantiate(Resources.Load("items/" + weaponModel)) as GameObject;   //创建武器模型

        if (m_gun != null)
        {
            // The new model sits at the holder's own pose, with zeroed local position and rotation
            // and unit scale, on the Layers.Enemy layer.
            m_gun.transform.SetParent(m_gunModel.transform);
            m_gun.transform.localPosition = Vector3.zero;
            m_gun.transform.localEulerAngles = Vector3.zero;
            m_gun.transform.localScale = Vector3.one;
            m_gun.gameObject.layer = Layers.Enemy;
        }


        #endregion
    }

    /// <summary>
    /// 装备按钮
    /// </summary>
    void DressWeapon()
    {
        // Equips curData through GunDataManager and re-keys the screen from it so the equipped
        // state redraws, then reports guide step 58 as finished.
        AudioMusicManager.PlayEffectByID("UI_button", m_audio, 0f, false, false);

        GunDataManager.Instance.UseGun(curData);

        SetUiData(curData);
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 58);
        RefreshUI();
    }

    /// <summary>
    /// 武器装备
    /// </summary>
    /// <param name="data"></param>
    public void DressWeapon(GunData data)
    {
        // Public variant for callers that hold GunData: it does the same equip and guide report,
        // redrawn once through SetUiData.
        AudioMusicManager.PlayEffectByID("UI_button", m_audio, 0f, false, false);

        GunDataManager.Instance.UseGun(data);

        SetUiData(data);
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 58);
    }

    /// <summary>
    /// 武器升级
    /// </summary>
    void UpgradeWeapon()
    {


        GuideSystem.ShieldTouch(); vp_GlobalEvent<int>.Send("GUIDE_FINISH", 36);

        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "weaponInfoPanel/upgrade");

        AudioMusicManager.PlayEffectByID("UI_button", m_audio, 0f, false, false);

        vp_GlobalEvent<int>.Send("GUIDE_START", 50);

    }

    void GunUpgradeMax()
    {

        AudioMusicManager.PlayEffectByID("UI_button", m_audio, 0f, false, false);

        // Sets the report source and starts the SDK purchase; the level change happens only later,
        // in OnPayCallBack.
        DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_WEAPONUPGRADE;
        BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_WEAPONALLMAX, SdkDataManager.pos_wuQi, EN_PAYMENT.SDK);
    }

    void OnPayCallBack(BuyManager.EN_KindType arg1, EN_PAYSTATE arg2)
    {
        // Only a successful e_WEAPONALLMAX payment upgrades; failures and other product kinds are
        // ignored.
        if (arg2 == EN_PAYSTATE.e_success && arg1 == BuyManager.EN_KindType.e_WEAPONALLMAX)
        {
            GunToMax();
        }
    }

    void GunToMax()
    {
        GuideManager.Instance().SetGuideModeStatus(1);
        GuideStateManager.Instance().setLevelUpWpnTrue();
        int power;
        int newPower;

        #region 记录升级前和升级后战力
        // CE is read before SetGunLevel and again after it so the report gets both values; e.g.
        // 1200 before and 2500 after passes (1200, 2500) to RecodeCE.
        ST_WEAPON gd = WeaponDataManager.instance.GetWeaponData(curWpnStarID);      //获取升级前战力
        power = gd.CE;

        GunLevelManager.Instance.SetGunLevel(curWpnStarID, 40);             //升级 

        newPower = WeaponDataManager.instance.GetWeaponData(curWpnStarID).CE;
        #endregion

        RecodeCE(power, newPower);

        // The same 40 goes to the activity statistics, the weapon upgrade count and the daily
        // weapon-upgrade data.
        UDActMgr.Instance.StatisticsData(EN_CDTYPE.UpgradeWeaponPart, 40);

        SaveManager.Instance.addWeaponUpNum(40);

        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_weaponUp, 40);

        // Player weapon data is rebuilt and FIGHTNUMCHANGE is sent before the level-up sound and
        // the final redraw.
        PlayerDataManager.GetInstance().initWeapenData();
        vp_GlobalEvent.Send(EventName.FIGHTNUMCHANGE);
        AudioMusicManager.PlayEffectByID("UI_levelup_wpn", m_audio, 0f, false, false);
        RefreshUI();
    }

    void RecodeCE(int lastCE, int CurCE)
    {
        // The weapon ID and star come from the wpn_star table keyed by curWpnStarID, and the name
        // from wpnConfig, for the CE change report.
        int weaponId = wpn_star.Instance().getIntById(curWpnStarID, "wpn_ID");
        int weaponStar = wpn_star.Instance().getIntById(curWpnStarID, "wpn_star");
        string weaponName = wpnConfig.Instance().getById(weaponId+"","wpn_name");
        DataReportManager.instance.CEChange(weaponName, weaponStar, DataReportManager.EN_ITEMSOURCE.ITEM_WEAPONUPGRADE, lastCE, CurCE);
    }


    /// <summary>
    /// 获取碎片
    /// </summary>
    void GainDebris()
    {
        // The honor shop opens, and the 3D weapon is hidden, only when ModeGroup[1] has
        // ModeData.PvpLevel unlocked; otherwise a hint asks the player to join battle mode.
        if (SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock(ModeData.PvpLevel))
        {
            PopUiManager.GetInstance().CreateHonorShopUI(transform);
            set3DWeapon(false);
        }
        else
        {
            PopUiManager.GetInstance().CreateGameHint(transform.root.transform, "参与对战模式进行解锁!", 1.0f);
        }
    }

    //合成枪械
    void Synthetic()
    {
        // Rechecks the same condition that shows the synthesis button before spending anything.
        if (m_curWeaponInif.m_IsHold == true && m_curWeaponInif.m_NeedDebNum <= m_curWeaponInif.m_curDebNum)
        {
            // Removes the required debris by passing its negative count, e.g. -10 for a 10-piece
            // weapon, then grants one weapon; both calls pass the same source argument 59.
            WeapoCompositionData.Instance.AddDebris(WeapoCompositionData.Instance.GetDebrisID(m_weaponID), -(int)m_curWeaponInif.m_NeedDebNum, 59);

            GameDefine.ObjectInfo info;
            info.objectId = this.m_weaponID;
            info.objectNum = 1;
            info.objectType = GameDefine.EN_ObjectType.ObjectWeapen;
            AddObjectManager.Instance.AddObjectByObjectInfo(info, 59);
            PopUiManager.GetInstance().CreateSynthetic(this.m_curWeaponInif, 1);
            // PLAYERDATACHANGE makes OnDataChange reload this weapon's GunData and redraw.
            vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        }
    }


    void set3DWeapon(bool isShow)
    {
        // Shows or hides MainFunc.m_gunUi when it exists; this is reached from
        // SET_WEAPON_SHOW_STATUS and from GainDebris.
        if (MainFunc.m_gunUi)
        {
            MainFunc.m_gunUi.SetActive(isShow);
        }
    }
}

/*
 * Drives the in-battle weapon switcher UI: it tracks which of three weapon slots is in hand, shows
 * its ammo as text and a fill bar, and keeps the crosshair in step with the weapon type. Start
 * builds the slots from PlayerDataManager weapon data. ClickChangeButton picks the next weapon and
 * announces it over SWAPWEAPON. The UICHANGEWEAPON event then runs ChangeWeaponBySystem, which
 * reorders slot positions, refreshes ammo and crosshair, and blocks further changes for 0.2 s.
 * Every slot is looked up by its m_pos, and position 0 is always the weapon in hand.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Collections.Generic;
using static GameDefine;

public class ChangeWeapon : MonoBehaviour
{
    /// <summary>
    /// Weapon kinds in slot order. Values 0..2 index m_BattleWeapons and are one less than the
    /// wpn_type in the weapon data: Start matches type + 1, and GetCurWeaponType subtracts 1.
    /// </summary>
    public enum EN_WeaponTakeType
    {
        e_Null = -1,
        e_Carbine = 0, // 左
        e_Snipe = 1, // 中
        e_Autocannons = 2, // 右
        e_Max,
    }
    /// <summary>
    /// Three display containers; e_Max (3) also sizes m_containWeaponData and m_BattleWeapons.
    /// </summary>
    public enum EN_WeaponContainer
    {
        e_CurrentBig = 0,
        e_LeftSmall,
        e_RightSmall,

        e_Max
    }
    /// <summary>
    /// One battle slot. m_pos is 0 for the weapon in hand, 1 or 2 for a holstered weapon, and -1
    /// when no owned weapon matched the slot. An m_weaponID of 0 marks an empty slot.
    /// </summary>
    public struct WeaponInfo
    {
        public EN_WeaponTakeType m_weaponType;
        public float m_weaponID;
        public int m_TotalBullet;
        public int m_CurBullet;
        public int m_pos;
    }

    private GameObject changeWpn;
    WeaponInfo[] m_BattleWeapons;

    GameObject[] m_WeaponPos;

    Text m_tBulletNum;
    StringBuilder m_BulletNum;

    /// <summary>
    /// Container-to-weapon-type map. Only GuideAward changes it, and only GetWeaponTypeByContainer
    /// and GetContainerTypeByWeaponType read it.
    /// </summary>
    EN_WeaponTakeType[] m_containWeaponData;

    Image m_ReloadBulletProgress;

    CrouchButtonPress m_crouchPress;
    FireButtonPress m_firePress;
    AddBulletButtonPress m_addBulletScript;

    Transform m_fireCrossHair;
    Transform m_snipeCrossHair;
    ThrowGrenades m_throwGrenades1;
    ThrowGrenades m_throwGrenades2;

    BattleUIManager m_BattleUIManager;

    private PlayerData m_playerData;

    bool m_isShowButton = true;

    //供外部模块存储子弹数量
    public bool m_IsLoadSpecialBullet = false;
    /// <summary>
    /// Numbers shown as "current/max". In special-bullet mode they hold values that are not written
    /// back to any slot.
    /// </summary>
    public int m_TextMaxNum = 0;
    public int m_TextCurnum = 0;
    /// <summary>
    /// Set by ClickChangeButton; ChangeWeaponBySystem reads m_changePos when exactly two weapons
    /// are owned.
    /// </summary>
    private int m_changeType;
    private int m_changePos;
    /// <summary>
    /// Number of weapon-data matches counted in Start; it chooses between the swap (2) and rotate
    /// (3) branches in ChangeWeaponBySystem.
    /// </summary>
    private int m_WeaponNum;
    public bool m_IsGuideGun = false;
    /// <summary>
    /// Index 0 holds the weapon_N object and index 1 holds the wp_change_N object; SwitchDisplayGun
    /// toggles both pairs together.
    /// </summary>
    private GameObject[] m_weapon1_big;
    private GameObject[] m_weapon1_small;
    private GameObject[] m_weapon2_big;
    private GameObject[] m_weapon2_small;

    /// <summary>
    /// Cleared by RefreshWeaponImage when at most one weapon is owned, and never set back in this
    /// class.
    /// </summary>
    private bool m_isChangeWeapon = true;
    /// <summary>
    /// False during the 0.2 s after ChangeWeaponBySystem, until the Invoke of changeWeaponFinish
    /// sets it back.
    /// </summary>
    private bool m_isChangeWeaponFinish = true;
    
    /// <summary>
    /// Handlers are registered here, before Start has filled m_BattleWeapons and the UI references
    /// they use.
    /// </summary>
    void Awake()
    {
        vp_GlobalEvent<bool>.Register(EventName.SET_CHANGE_WPN, setChangeWpn);
        vp_GlobalEvent.Register(EventName.UICHANGEWEAPON,UIChangeWeapon);
        vp_GlobalEvent.Register(EventName.CHANGEWEAPONFINISH,WeaponChangeFinish);
        vp_GlobalEvent<bool>.Register(EventName.SNIPERAIM, openSnipeCamera);
        vp_GlobalEvent<int, int, int>.Register(EventName.SENDGUIDEAWARD, GuideAward);
        vp_GlobalEvent<GameDefine.MessageType, object>.Register("GlobalMessageType", EventMessageHandle);

        //增加变化武器效果
        m_weapon1_big = new GameObject[2];
        m_weapon1_small = new GameObject[2];
        m_weapon2_big = new GameObject[2];
        m_weapon2_small = new GameObject[2];
        //左侧武器设置
        m_weapon1_big[0] = transform.Find("weapon_" + 1).gameObject;
        m_weapon1_small[0] = transform.Find("weapon_" + 1 + "_end").gameObject;

        m_weapon2_big[0] = transform.Find("weapon_" + 2).gameObject;
        m_weapon2_small[0] = transform.Find("weapon_" + 2 + "_end").gameObject;

        m_weapon1_big[1] = transform.Find("wp_change_" + 1).gameObject;
        m_weapon1_small[1] = transform.Find("wp_change_" + 1 + "_end").gameObject;

        m_weapon2_big[1] = transform.Find("wp_change_" + 2).gameObject;
        m_weapon2_small[1] = transform.Find("wp_change_" + 2 + "_end").gameObject;
        // Type 0 starts with weapon 2 large and weapon 1 small.
        SwitchDisplayGun(0);
    }

    /// <summary>
    /// Mirrors every registration in Awake so the global events keep no handler of a destroyed
    /// object.
    /// </summary>
    void OnDestroy()
    {
        vp_GlobalEvent<bool>.Unregister(EventName.SET_CHANGE_WPN, setChangeWpn);
        vp_GlobalEvent.Unregister(EventName.UICHANGEWEAPON, UIChangeWeapon);
        vp_GlobalEvent.Unregister(EventName.CHANGEWEAPONFINISH, WeaponChangeFinish);
        vp_GlobalEvent<bool>.Unregister(EventName.SNIPERAIM, openSnipeCamera);
        vp_GlobalEvent<int, int, int>.Unregister(EventName.SENDGUIDEAWARD, GuideAward);

        vp_GlobalEvent<GameDefine.MessageType, object>.Unregister("GlobalMessageType", EventMessageHandle);
    }

    void EventMessageHandle(GameDefine.MessageType _msgType, object _arg)
    {
    }
    /// <summary>
    /// 控制UI武器面板
    /// </summary>
    /// <param name="isAct"></param>
    public void setChangeWpn(bool isAct)
    {
        // Uses changeWpn and m_BattleWeapons, which Start assigns. When the panel is hidden, all
        // three slots report carbine, so GetCurWeaponType returns carbine whatever slot is in
        // hand. IDs and bullets are left unchanged.
        changeWpn.SetActive(isAct);
        //设置新的武器槽
        if (isAct)
        {
            m_BattleWeapons[0].m_weaponType = EN_WeaponTakeType.e_Carbine;
            m_BattleWeapons[1].m_weaponType = EN_WeaponTakeType.e_Snipe;
            m_BattleWeapons[2].m_weaponType = EN_WeaponTakeType.e_Autocannons;
        }
        else
        {
            m_BattleWeapons[0].m_weaponType = EN_WeaponTakeType.e_Carbine;
            m_BattleWeapons[1].m_weaponType = EN_WeaponTakeType.e_Carbine;
            m_BattleWeapons[2].m_weaponType = EN_WeaponTakeType.e_Carbine;
        }
    }

    void Start()
    {
        m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        m_tBulletNum = transform.FindChild("reloadbulletNum").GetComponent<Text>();
        m_ReloadBulletProgress = transform.Find("reloadTimeCount").gameObject.GetComponent<Image>();
        m_ReloadBulletProgress.fillAmount = 0;
        m_BulletNum = new StringBuilder();

        // Starts as the identity map: container i holds weapon type i.
        m_containWeaponData = new EN_WeaponTakeType[(int)EN_WeaponContainer.e_Max];

        m_containWeaponData[0] = EN_WeaponTakeType.e_Carbine;
        m_containWeaponData[1] = EN_WeaponTakeType.e_Snipe;
        m_containWeaponData[2] = EN_WeaponTakeType.e_Autocannons;

        m_BattleWeapons = new WeaponInfo[(int)EN_WeaponContainer.e_Max];

        //配置新的战斗内武器槽
        m_BattleWeapons[0].m_weaponType = EN_WeaponTakeType.e_Carbine;
        m_BattleWeapons[1].m_weaponType = EN_WeaponTakeType.e_Snipe;
        m_BattleWeapons[2].m_weaponType = EN_WeaponTakeType.e_Autocannons;
        int i = 0;
        int j = 0;

        // For each slot, scan the weapon data for an owned weapon (ID > 0) whose wpn_type equals
        // slot type + 1. For example, wpn_type 2 fills slot 1 (snipe). A matched slot gets a full
        // magazine and m_pos = i, so slot 0, if owned, starts in hand.
        m_WeaponNum = 0;
        for (i = 0; i < (int)EN_WeaponTakeType.e_Max; i++)
        {
            // Stays -1 when nothing matches, so this slot is never found by a position search.
            m_BattleWeapons[i].m_pos = -1;
            for (j = 0; j < (int)EN_WeaponTakeType.e_Max; j++)
            {
                if ((int)PlayerDataManager.GetInstance().m_weaponData[j].wpn_ID > 0 && 
                    (int)PlayerDataManager.GetInstance().m_weaponData[j].wpn_type == (int)m_BattleWeapons[i].m_weaponType + 1)
                {
                    m_BattleWeapons[i].m_TotalBullet = (int)(float)PlayerDataManager.GetInstance().m_weaponData[j].Weapon_magazine_size;
                    m_BattleWeapons[i].m_CurBullet = m_BattleWeapons[i].m_TotalBullet;
                    m_BattleWeapons[i].m_weaponID = (int)PlayerDataManager.GetInstance().m_weaponData[j].wpn_ID;
                    m_BattleWeapons[i].m_pos = i;
                    m_WeaponNum++;
                }
            }
        }

        Image m_Column= transform.Find("weapon_1").GetComponent<Image>();
        m_Column = transform.Find("weapon_2").GetComponent<Image>();
        m_Column = transform.Find("weapon_3").GetComponent<Image>();
        // Slot icons, indexed by the m_pos of each owned slot.
        m_WeaponPos = new GameObject[3];
        m_WeaponPos[0] = transform.Find("weapon_1").gameObject;
        m_WeaponPos[1] = transform.Find("weapon_2").gameObject;
        m_WeaponPos[2] = transform.Find("weapon_3").gameObject;


        // Found by name in the whole scene, so these objects must exist and be active when Start
        // runs.
        Transform joyStickControl = GameObject.Find("joyStickControl").transform;
        m_throwGrenades1 = joyStickControl.Find("itemManager/item_1").GetComponent<ThrowGrenades>();
        m_throwGrenades2 = joyStickControl.Find("itemManager/item_2").GetComponent<ThrowGrenades>();

        m_BattleUIManager = joyStickControl.GetComponent<BattleUIManager>();

        m_fireCrossHair = joyStickControl.Find("Crosshair/FireCrosshair/CrosshairImage");
        m_snipeCrossHair = joyStickControl.Find("Crosshair/snipeCrossHair/snipeCrossHairImage");
        m_crouchPress = transform.parent.Find("crouchButton").GetComponent<CrouchButtonPress>();
        m_firePress = transform.parent.Find("fireButton").GetComponent<FireButtonPress>();
        m_addBulletScript = transform.parent.Find("addBulletButton").GetComponent<AddBulletButtonPress>();
        // The text starts from slot 0, which holds position 0 only when a carbine entry was
        // matched.
        m_TextCurnum = m_BattleWeapons[0].m_CurBullet;
        m_TextMaxNum = m_BattleWeapons[0].m_TotalBullet;
        // Sets m_isChangeWeapon before any click can be handled.
        RefreshWeaponImage();
        UpdateBulletNum();

        // Looked up by scene name only if it was not already set.
        if (changeWpn == null)
        {
            changeWpn = GameObject.Find("wp_change");
        }

        // In sniper mode the switch panel is hidden for the whole battle.
        if(GameModeManager.Instance.IsSniperMode())
        {
            changeWpn.SetActive(false);
        }
    }

    /// <summary>
    /// 设置加载进度条的值
    /// </summary>
    public void SetImageProgress(float _value)
    {
        // The null check covers calls that arrive before Start has found the progress image.
        if (m_ReloadBulletProgress)
        {
            m_ReloadBulletProgress.fillAmount = _value;
        }
    }

    void RefreshWeaponImage()
    {
        int activeweapons = 0;
        for (int i = 0; i < (int)EN_WeaponContainer.e_Max; i++)
        {
            // Counts owned weapons. A slot with an ID always got a valid m_pos in Start, so the
            // m_WeaponPos index is in range.
            if (m_BattleWeapons[i].m_weaponID > 0)
            {
                Image m_Column = m_WeaponPos[m_BattleWeapons[i].m_pos].GetComponent<Image>();
                activeweapons++;
            }
        }

        // With zero or one owned weapon, switching is disabled for good.
        if (activeweapons <= 1)
        {
            m_isChangeWeapon = false;
        }
    }

    public void Fire(int _curnum)
    {
        // Only the display changes here; the slot's stored bullet count is not updated.
        m_TextCurnum = _curnum;
        UpdateBulletNum();

    }

    public void SetBulletNum(int _curbullet,int _maxbullet = 0)
    {
        // In special-bullet mode only the display changes, so the normal weapon's count in its
        // slot is kept for later.
        if (m_IsLoadSpecialBullet)
        {
            m_TextCurnum = _curbullet;
            // A max of 0 means "keep the current max".
            if (_maxbullet != 0)
            {
                m_TextMaxNum = _maxbullet;
            }
        }
        else
        {
            if (m_BattleWeapons != null)
            {
                // Stored on the slot in hand, so switching back later restores this count through
                // ChangeWeaponBySystem.
                m_BattleWeapons[GetCurWeaponIndex()].m_CurBullet = _curbullet;
            }
            m_TextCurnum = _curbullet;
            if (_maxbullet != 0)
            {
                m_TextMaxNum = _maxbullet;
            }
        }

        UpdateBulletNum();
    }

    void UpdateBulletNum()
    {
        if (m_BulletNum == null)
            m_BulletNum = new StringBuilder();
        // The builder is reused for each update. For example, 12 of 30 shows "12/30" and sets the
        // bar to 12/30 = 0.4.
        m_BulletNum.Remove(0, m_BulletNum.Length);
        m_BulletNum.Append(m_TextCurnum.ToString());
        m_BulletNum.Append("/");
        m_BulletNum.Append(m_TextMaxNum.ToString());
        if (m_tBulletNum)
            m_tBulletNum.text = m_BulletNum.ToString();
        //更新蓝条
        SetImageProgress(m_TextCurnum * 1.0f / m_TextMaxNum);
    }

    int GetCurWeaponIndex()
    {
        // Returns the slot at position 0, or slot 0 when m_BattleWeapons is null or no slot is at
        // position 0.
        if (m_BattleWeapons != null)
        {
            for (int i = 0; i < (int)EN_WeaponContainer.e_Max; i++)
            {
                if (m_BattleWeapons[i].m_pos == 0)
                {
                    return i;
                }
            }
        }
        return 0;
    }

    public void ClickChangeButton(int changeId)
    {
        // NO_SNIPER is sent when switching is disabled. The guard below then also fails, so
        // nothing else happens.
        if (!m_isChangeWeapon)
        {
            vp_GlobalEvent.Send(EventName.NO_SNIPER);
        }

        // A change is refused while a grenade is held in either item slot, while the previous
        // change is still in its 0.2 s lock, or while a reload is running.
        if (!m_throwGrenades1.GetIsCatchGrenades() && !m_throwGrenades2.GetIsCatchGrenades() && m_isChangeWeapon && m_isChangeWeaponFinish && !m_addBulletScript.getAddBulletStatus())
        {
            GameStatistics.SetForGunNum();

            // The next weapon is the owned one at position 1. If there is none, the one at
            // position 2 is used.
            m_changeType = -1;
            int i = 0;
            for (i=0; i< (int)EN_WeaponContainer.e_Max;i++)
            {
                if (m_BattleWeapons[i].m_pos == 1 && m_BattleWeapons[i].m_weaponID != 0)
                {
                    m_changeType = (int)m_BattleWeapons[i].m_weaponType;
                    m_changePos = m_BattleWeapons[i].m_pos;
                    break;
                }
            }
            if (m_changeType == -1)
            {
                for (i = 0; i < (int)EN_WeaponContainer.e_Max; i++)
                {
                    if (m_BattleWeapons[i].m_pos == 2 && m_BattleWeapons[i].m_weaponID != 0)
                    {
                        m_changeType = (int)m_BattleWeapons[i].m_weaponType;
                        m_changePos = m_BattleWeapons[i].m_pos;
                        break;
                    }
                }
            }
            // Positions are not changed here; ChangeWeaponBySystem reorders them later using the
            // stored m_changePos. If no candidate was found, nothing is sent.
            if (m_changeType != -1)
            {
                vp_GlobalEvent<int>.Send(EventName.SWAPWEAPON, m_changeType);
                SwitchDisplayGun(m_changeType);
            }
            
        }
        
    }

    /// <summary>
    /// 显示场上武器的大小形态
    /// </summary>
    void SwitchDisplayGun(int _type)
    {
        // Only types 0 and 1 change the display; any other value, such as 2, leaves it as it is.
        switch (_type)
        {
            case 1: for (int i = 0; i < 2; i++)
                {
                    m_weapon1_big[i].SetActive(true);
                    m_weapon1_small[i].SetActive(false);
                    m_weapon2_big[i].SetActive(false);
                    m_weapon2_small[i].SetActive(true);
                }
                break;
            case 0: for (int i = 0; i < 2; i++)
                {
                    m_weapon1_big[i].SetActive(false);
                    m_weapon1_small[i].SetActive(true);
                    m_weapon2_big[i].SetActive(true);
                    m_weapon2_small[i].SetActive(false);
                }
                break;
        }

    }
    /// <summary>
    /// 通过系统交换武器
    /// </summary>
    void ChangeWeaponBySystem()
    {
        // Locks changes until changeWeaponFinish runs 0.2 s later; that call also clears
        // m_IsGuideGun.
        m_isChangeWeaponFinish = false;
        Invoke("changeWeaponFinish",0.2f);
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "wp_change_button_1");
        // Flags the fire button that a weapon change has happened.
        m_firePress.m_isChangeWP = true;

        int index = 0;
        // With 2 weapons, the weapon at position m_changePos moves to position 0 and the weapon in
        // hand, if any, takes its position. With 3, positions rotate,
        // e.g. (0,1,2) becomes (2,0,1). Any other count leaves positions unchanged.
        switch (m_WeaponNum)
        {
            // m_changePos is a position; the slots are matched by their current positions.
            case 2: for (index = 0; index < (int)EN_WeaponContainer.e_Max; index++)
                {
                    // Example with slots 0 and 2 owned: positions (0,-1,2) and m_changePos 2
                    // become (2,-1,0), so slot 2 is now in hand.
                    if (m_BattleWeapons[index].m_pos == 0)
                    {
                        m_BattleWeapons[index].m_pos = m_changePos;
                    }
                    else if (m_BattleWeapons[index].m_pos == m_changePos)
                    {
                        m_BattleWeapons[index].m_pos = 0;
                    }
                }
                break;
            case 3: index = m_BattleWeapons[2].m_pos;
                m_BattleWeapons[2].m_pos = m_BattleWeapons[1].m_pos;
                m_BattleWeapons[1].m_pos = m_BattleWeapons[0].m_pos;
                m_BattleWeapons[0].m_pos = index;
                break;
        }
        // The text and bar switch to the stored count of the weapon now at position 0.
        m_TextCurnum = m_BattleWeapons[GetCurWeaponIndex()].m_CurBullet;
        m_TextMaxNum = m_BattleWeapons[GetCurWeaponIndex()].m_TotalBullet;
        UpdateBulletNum();
        CrossHailChangeFinish();

    }

    void CrossHailChangeFinish()
    {
        // If no slot is at position 0, the loop ends with index 3, which is clamped to the last
        // slot.
        int index = 0;
        for (index = 0; index < (int)EN_WeaponContainer.e_Max; index++)
        {
            if (m_BattleWeapons[index].m_pos == 0)
            {
                break;
            }
        }
        if (index > 2)
        {
            index = 2;
        }
           
        EN_WeaponTakeType type = (EN_WeaponTakeType)m_BattleWeapons[index].m_weaponType;
        switch (type)
        {
            case EN_WeaponTakeType.e_Carbine:
                // While crouched, the crosshair and scope state are left as they are.
                if (!m_crouchPress.getCrouchStatus())
                {
                    m_fireCrossHair.gameObject.SetActive(true);
                    m_snipeCrossHair.gameObject.SetActive(false);
                    vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, false);
                }
                break;
            // Only the sniper weapon shows the sniper crosshair and opens the scope; carbine and
            // autocannon use the fire crosshair.
            case EN_WeaponTakeType.e_Snipe:
                if (!m_crouchPress.getCrouchStatus())
                {
                    m_fireCrossHair.gameObject.SetActive(false);
                    m_snipeCrossHair.gameObject.SetActive(true);
                    vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, true);
                }
                break;
            case EN_WeaponTakeType.e_Autocannons:
                if (!m_crouchPress.getCrouchStatus())
                {
                    m_fireCrossHair.gameObject.SetActive(true);
                    m_snipeCrossHair.gameObject.SetActive(false);
                    vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, false);
                }
                break;
        }
    }

    void GuideAward(int awardType, int _wpnId, int _star)
    {
        // Swaps carbine into container 0. For example, (snipe, carbine, autocannon) becomes
        // (carbine, snipe, autocannon). When carbine is already in container 0, the map is
        // unchanged.
        if (awardType == 1)
        {
            EN_WeaponTakeType wpType = GetWeaponTypeByContainer(EN_WeaponContainer.e_CurrentBig);
            m_containWeaponData[(int)GetContainerTypeByWeaponType(EN_WeaponTakeType.e_Carbine)] = wpType;
            m_containWeaponData[0] = EN_WeaponTakeType.e_Carbine;
            // While set, GetCurWeaponType returns the level weapon; changeWeaponFinish clears it.
            m_IsGuideGun = true;
            CrossHailChangeFinish();
        }
        else if (awardType == 2)
        {
            m_IsGuideGun = true;
        }
    }

    void UIChangeWeapon()
    {
        // Handler for UICHANGEWEAPON: records the press, reorders the slots, and plays the button
        // sound.
        DataReportManager.instance.RecordFightButton("换枪");
        ChangeWeaponBySystem();
        AudioMusicManager.PlayEffectByID("UI_button");
    }

    void WeaponChangeFinish()
    {
        // Handler for CHANGEWEAPONFINISH: passes the type of the weapon now in hand to the battle
        // UI and to the reload button.
        m_BattleUIManager.SweaponWeapon((int)m_BattleWeapons[GetCurWeaponIndex()].m_weaponType);
        m_addBulletScript.changeWeaponBullet((int)m_BattleWeapons[GetCurWeaponIndex()].m_weaponType);
        
        m_BattleUIManager.ChangeWeapon();
    }

    void changeWeaponFinish()
    {
        // End of the 0.2 s lock set in ChangeWeaponBySystem.
        m_isChangeWeaponFinish = true;
        m_IsGuideGun = false;

    }

    /// <summary>
    /// 获取战斗中现在使用的武器
    /// </summary>
    /// <returns></returns>
    public EN_WeaponTakeType GetCurWeaponType()
    {
        // In a golden level, or while the guide flag is set, the answer comes from player data: a
        // 1-based wpn_type minus 1 gives the enum value.
        if (GlobalLevelData.Instance.IsGolden() || m_IsGuideGun)
        {
            //返回这一关武器
            return (EN_WeaponTakeType)((int)m_playerData.WeaponData.wpn_type - 1);
        }
        else
        {
            if (m_BattleWeapons != null)
            {
                //返回当前选中的武器
                if (GameModeManager.Instance.IsSniperMode())
                {
                    // Sniper mode always reports snipe and hides the fire crosshair as a side
                    // effect.
                    m_fireCrossHair.gameObject.SetActive(false);
                    return EN_WeaponTakeType.e_Snipe;
                }

                return m_BattleWeapons[GetCurWeaponIndex()].m_weaponType;
            }
        }
        // Reached only when m_BattleWeapons is still null, before Start has run.
        return EN_WeaponTakeType.e_Carbine;
    }
    /// <summary>
    /// 拿到当前容器中的武器类型
    /// </summary>
    /// <param name="containerType"></param>
    /// <returns></returns>
    EN_WeaponTakeType GetWeaponTypeByContainer(EN_WeaponContainer containerType)
    {
        return m_containWeaponData[(int)containerType];
    }
    /// <summary>
    /// 拿到点击的容器号
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    EN_WeaponContainer GetContainerTypeByClick(int id)
    {
        // 1 gives the left container and 2 the right; any other id gives the current big
        // container.
        EN_WeaponContainer e = EN_WeaponContainer.e_CurrentBig;
        if (id == 1)
        {
            e = EN_WeaponContainer.e_LeftSmall;
        }
        if (id == 2)
        {
            e = EN_WeaponContainer.e_RightSmall;
        }
        return e;
    }
    /// <summary>
    /// 通过武器类型返回容器类型
    /// </summary>
    /// <param name="weaponType"></param>
    /// <returns></returns>
    EN_WeaponContainer GetContainerTypeByWeaponType(EN_WeaponTakeType weaponType)
    {
        // Returns the first container holding the type. If none holds it, the current big
        // container is returned.
        for (int i = 0; i <= 2; i++)
        {
            if (m_containWeaponData[i] == weaponType)
            {
                return (EN_WeaponContainer)i;
            }
        }
        return EN_WeaponContainer.e_CurrentBig;
    }
    /// <summary>
    /// The null check skips calls that arrive before Start has found the crosshairs.
    /// </summary>
    private void openSnipeCamera(bool isOpen)
    {
        if (m_snipeCrossHair == null)
        {
            return;
        }
        if (isOpen)
        {
            m_fireCrossHair.gameObject.SetActive(false);
            m_snipeCrossHair.gameObject.SetActive(true);
        }
        else
        {
            // Closing only hides the sniper crosshair; the fire crosshair is not shown again here.
            m_snipeCrossHair.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides by alpha 0 rather than deactivating, so the objects stay active and can still be found
    /// by name. Each call searches the scene for all six images.
    /// </summary>
    public void SetButtonStatus(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;
        Color alpha;
        if (m_isShowButton)
        {
            alpha = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            alpha = new Color(1f, 1f, 1f, 0f);
        }
        
        GameObject.Find("wp_change_1").GetComponent<Image>().color = alpha;
        GameObject.Find("wp_change_2").GetComponent<Image>().color = alpha;
        GameObject.Find("wp_change_3").GetComponent<Image>().color = alpha;
        GameObject.Find("weapon_1").GetComponent<Image>().color = alpha;
        GameObject.Find("weapon_2").GetComponent<Image>().color = alpha;
        GameObject.Find("weapon_3").GetComponent<Image>().color = alpha;
    }
}

using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The player's saved state (role, weapon package, items, money, settings, statistics) and the
/// data built from it for play (hero and equipped weapon values).
/// </summary>
public class PlayerDataManager
{
    private static PlayerDataManager m_instance;

    public GameDefine.P_RoleData P_playerData;
    public GameDefine.P_WeaponData[] P_weaponData = new GameDefine.P_WeaponData[3];
    public GameDefine.P_ItemData[] P_itemData = new GameDefine.P_ItemData[3];
    public GameDefine.P_PlayerInfo P_playerinfo;
    public GameDefine.P_GameData P_gameData;

    public HeroData m_playerData = new HeroData();
    public WeaponData[] m_weaponData = new WeaponData[3] { new WeaponData(), new WeaponData(), new WeaponData() };

    public GameDefine.E_GameState m_gameState = GameDefine.E_GameState.E_UI;
    public bool m_IsGameOver;
    public bool m_IsPlayerShoot;
    public bool m_SaveIsAssistAaim;
    public bool IsAssistAim { get; set; }

    public int m_battlebuffID;
    public float m_battlebuffValue;

    private const int DEFAULT_ROLE = 301;
    private const int DEFAULT_WEAPON = 1101001;

    /// <summary>
    /// The music and sound switches of the settings (SwitchManager) send MUSIC and EFFECT with the
    /// new "closed" state: the audio manager follows it and the setting is saved at once; the
    /// scene's music (SingleAudioSource) stops or plays again through MUSICSTOP.
    /// </summary>
    private PlayerDataManager()
    {
        vp_GlobalEvent<bool>.Register(EventName.MUSIC, OnMusicSwitch);
        vp_GlobalEvent<bool>.Register(EventName.EFFECT, OnEffectSwitch);
    }

    private void OnMusicSwitch(bool close)
    {
        P_playerinfo.m_IsMusicClose = close;
        AudioMusicManager.IsMusicClose = close;
        SaveManager.Instance.SavePlayerInfo(P_playerinfo);
        vp_GlobalEvent<bool>.Send(EventName.MUSICSTOP, close);
    }

    private void OnEffectSwitch(bool close)
    {
        P_playerinfo.m_IsEffectclose = close;
        AudioMusicManager.IsEffectClose = close;
        SaveManager.Instance.SavePlayerInfo(P_playerinfo);
    }

    public static PlayerDataManager GetInstance()
    {
        if (m_instance == null)
        {
            m_instance = new PlayerDataManager();
        }
        return m_instance;
    }

    public int Diamonds
    {
        get { return P_playerinfo.m_Diamonds; }
    }

    public int GoldMoney
    {
        get { return P_playerinfo.m_GoldMoney; }
    }

    /// <summary>
    /// Adds (or with a negative value spends) diamonds and tells the screens (PLAYERDATACHANGE);
    /// false and no change when there are not enough.
    /// </summary>
    public bool DiamondsChange(int num)
    {
        int now = P_playerinfo.m_Diamonds;
        if (now + num < 0)
        {
            return false;
        }
        P_playerinfo.m_Diamonds = System.Math.Min(now + num, GameDefine.MONEY_UP_LINE);
        SaveManager.Instance.SavePlayerInfo(P_playerinfo);
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        return true;
    }

    public bool MoneyChange(int num)
    {
        int now = P_playerinfo.m_GoldMoney;
        if (now + num < 0)
        {
            return false;
        }
        P_playerinfo.m_GoldMoney = System.Math.Min(now + num, GameDefine.MONEY_UP_LINE);
        SaveManager.Instance.SavePlayerInfo(P_playerinfo);
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        return true;
    }

    /// <summary>
    /// Data of a new player: the first role at level 1, one rifle in the first slot.
    /// </summary>
    public void initDefaultData()
    {
        P_playerData = default(GameDefine.P_RoleData);
        P_playerData.m_equipID = new ObscuredInt[5];
        P_playerData.m_roleID = DEFAULT_ROLE;
        P_playerData.m_level = 1;
        P_playerData.m_curExp = 0;

        P_weaponData = new GameDefine.P_WeaponData[3];
        P_weaponData[0].m_weaponID = DEFAULT_WEAPON;
        P_weaponData[0].m_weaponStar = 1;
        P_weaponData[0].m_level = 1;

        P_itemData = new GameDefine.P_ItemData[3];
        P_playerinfo = default(GameDefine.P_PlayerInfo);
        P_gameData = default(GameDefine.P_GameData);
        SavePlayerData();
    }

    public void LoadPlayerData()
    {
        P_playerData = SaveManager.Instance.LoadPlayerData();
        P_weaponData = SaveManager.Instance.LoadWeapondata();
        P_itemData = SaveManager.Instance.LoadItemData();
        P_playerinfo = SaveManager.Instance.LoadPlayerInfo();
        P_gameData = SaveManager.Instance.LoadGameData();
    }

    public void SavePlayerData()
    {
        SaveManager.Instance.SavePlayerData(P_playerData);
        SaveManager.Instance.SaveWeaponData(P_weaponData);
        SaveManager.Instance.SaveItemData(P_itemData);
        SaveManager.Instance.SavePlayerInfo(P_playerinfo);
        SaveManager.Instance.SaveGameData(P_gameData);
    }

    /// <summary>
    /// Settings read once after loading, then the play data built from the save.
    /// </summary>
    public void Init()
    {
        m_SaveIsAssistAaim = SaveManager.Instance.GetAssistAim();
        IsAssistAim = m_SaveIsAssistAaim;
        if (P_playerData.m_equipID == null)
        {
            P_playerData.m_equipID = new ObscuredInt[5];
        }
        initPlayerData();
        initWeapenData();
    }

    public void SetPlayerData(GameDefine.P_RoleData data)
    {
        P_playerData = data;
        initPlayerData();
    }

    public void initPlayerData()
    {
        m_playerData = GetHeroDataByLevel(P_playerData.m_level);
    }

    public HeroData GetHeroDataByLevel(int level)
    {
        HeroData data = new HeroData();
        data.LoadDataById(((int)P_playerData.m_roleID * 1000 + level).ToString());
        return data;
    }

    /// <summary>
    /// One WeaponData for each slot of the package; an empty slot keeps wpn_ID 0. A slot holds
    /// the weapon id (1101) or, in older saves, the id with its level (1101001).
    /// </summary>
    public void initWeapenData()
    {
        for (int i = 0; i < m_weaponData.Length; i++)
        {
            m_weaponData[i] = new WeaponData();
            int weaponID = P_weaponData[i].m_weaponID;
            if (weaponID > 10000)
            {
                weaponID /= 1000;
            }
            if (weaponID > 0)
            {
                m_weaponData[i].LoadDataById(weaponID.ToString());
                m_weaponData[i].gunData = GunDataManager.Instance.QueryGun(P_weaponData[i].m_UniqueID);
            }
        }
    }

    /// <summary>
    /// The weapon of a slot as id with level (1101001).
    /// </summary>
    private int GetWeaponWithLevelId(int index)
    {
        int weaponID = P_weaponData[index].m_weaponID;
        if (weaponID <= 0 || weaponID > 10000)
        {
            return weaponID;
        }
        return weaponID * 1000 + 1;
    }

    public bool IsEquipedWeapon(int weaponWithLevelId)
    {
        for (int i = 0; i < P_weaponData.Length; i++)
        {
            if (GetWeaponWithLevelId(i) == weaponWithLevelId)
            {
                return true;
            }
        }
        return false;
    }

    public void ChangeWeaponInPackage(int index, int weaponWithLevelId, int star)
    {
        P_weaponData[index].m_weaponID = weaponWithLevelId;
        P_weaponData[index].m_weaponStar = star;
        SaveManager.Instance.SaveWeaponData(P_weaponData);
        initWeapenData();
    }

    public int GetFirstWeaponIDs()
    {
        return GetWeaponWithLevelId(0);
    }

    public int GetSecondWeaponIDs()
    {
        return GetWeaponWithLevelId(1);
    }

    public int GetThirdWeaponIDs()
    {
        return GetWeaponWithLevelId(2);
    }

    public int GetPlayerLevel()
    {
        return P_playerData.m_level;
    }

    /// <summary>
    /// Power as the detail board sums it: equipped weapons, suit bonus and level bonus.
    /// </summary>
    public int AllPower()
    {
        float power = 0f;
        for (int i = 0; i < m_weaponData.Length; i++)
        {
            if (m_weaponData[i].wpn_ID > 0)
            {
                power += m_weaponData[i].Weapon_all_combat;
            }
        }
        if (m_playerData.hero_ID != 0)
        {
            power += m_playerData.hero_Equip_combat_add;
        }
        power += hero_up.Instance().getIntById((m_playerData.hero_ID * 1000 + m_playerData.hero_cur_level).ToString(), "hero_combat_add");
        return (int)power;
    }

    /// <summary>
    /// Aim assist off (false) while aiming a grenade or rocket; on again only when the saved
    /// setting has it on. With save the setting itself changes.
    /// </summary>
    public void SetIsAssistAim(bool isAssist, bool save)
    {
        if (save)
        {
            m_SaveIsAssistAaim = isAssist;
            SaveManager.Instance.SaveAssistAim(isAssist);
        }
        IsAssistAim = isAssist && m_SaveIsAssistAaim;
    }

    public bool GetIsGameOver()
    {
        return m_IsGameOver;
    }

    public void GameBegin()
    {
        m_IsGameOver = false;
        m_IsPlayerShoot = false;
        m_gameState = GameDefine.E_GameState.E_GamePlay;
        IsAssistAim = m_SaveIsAssistAaim;
    }

    public void BattleOver()
    {
        m_IsGameOver = true;
        m_gameState = GameDefine.E_GameState.E_GameOver;
        SavePlayerData();
    }
}

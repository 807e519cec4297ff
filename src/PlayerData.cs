using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The player's data in battle, on the player object with RoleController (which answers
/// GETPLAYERDATA with it): the hero of the player's level, the weapon in hand, the three battle
/// items (grenade 401, RPG 402, first aid 403), current health and shield, and the movement state
/// RoleController keeps between covers.
/// </summary>
public class PlayerData : MonoBehaviour
{
    /// <summary>
    /// wpn_type of a weapon (1-based, see ChangeWeapon.EN_WeaponTakeType).
    /// </summary>
    public enum E_WEAPONTYPE
    {
        ASSAULT_RIFLE = 1,
        SNIPER = 2,
        SUBMACHINEGUN = 3,
        SHOTGUN = 4,
    }

    /// <summary>
    /// The warning icons of RPGANDGRENDALERT (a grenade is 4).
    /// </summary>
    public enum EXTRAGUNTYPE
    {
        RPG = 3,
    }

    /// <summary>
    /// The weapon skill in use: its kind and how long it lasts.
    /// </summary>
    public class SkillInfo
    {
        public GameDefine.SkillType m_skill_type;
        public ObscuredFloat m_skill_duration;
    }

    public const int c_grenadeItemID = 401;
    public const int c_rpgItemID = 402;
    public const int c_hpItemID = 403;

    public GameDefine.P_RoleData P_playerdata;
    public GameDefine.P_WeaponData[] P_weapondata;

    public HeroData HeroData1;
    public HeroWeaponData WeaponData;
    public ItemUseData ItemData1;           //手雷
    public ItemUseData ItemData2;           //RPG
    public ItemUseData ItemData3;           //医疗包
    public SkillInfo m_skillinfo;

    public ObscuredInt Hero_CurHP;
    public ObscuredInt hero_CurShield;

    public HitPoint HitPoint;
    public BodyPoint BodyPoint;
    public PlayerRootController PlayerRoot;

    public bool m_IsFirst;
    public bool m_ShouldStop;
    public Vector3 m_TarAngle;
    public Vector3 m_TargetPos;
    public Vector3 m_cureentOrAngles;
    public GameDefine.RoleActionType m_actionState;

    void Awake()
    {
        HitPoint = GetComponentInChildren<HitPoint>();
        BodyPoint = GetComponentInChildren<BodyPoint>();
        GameObject root = GameObject.Find("Player");
        if (root)
        {
            PlayerRoot = root.GetComponent<PlayerRootController>();
        }
    }

    /// <summary>
    /// Takes the player's saved hero, weapons and items for the battle, with full health and the
    /// weapon of the first slot in hand. The battle takes its own copy of the weapons, so what it
    /// changes in them (the sniper rule, the tutorial's gun) stays out of the save.
    /// </summary>
    public void initAll(GameDefine.P_RoleData _roleData, GameDefine.P_WeaponData[] _weaponData, GameDefine.P_ItemData[] _itemData)
    {
        P_playerdata = _roleData;
        P_weapondata = _weaponData == null ? null : (GameDefine.P_WeaponData[])_weaponData.Clone();

        HeroData1 = PlayerDataManager.GetInstance().GetHeroDataByLevel((int)_roleData.m_level);
        if (P_weapondata != null && P_weapondata.Length > 0 && (int)P_weapondata[0].m_weaponID > 0)
        {
            HeroData1.hero_cur_weaponID = (int)P_weapondata[0].m_weaponID;
            HeroData1.hero_cur_weaponStar = (int)P_weapondata[0].m_weaponStar;
        }
        WeaponData = new HeroWeaponData();
        WeaponData.LoadDataById(((int)HeroData1.hero_cur_weaponID).ToString());

        ItemData1 = LoadItem(c_grenadeItemID);
        ItemData2 = LoadItem(c_rpgItemID);
        ItemData3 = LoadItem(c_hpItemID);

        Hero_CurHP = HeroData1.GetHeroMaxHP();
        hero_CurShield = 0;
        m_skillinfo = null;
        m_IsFirst = false;
        m_actionState = GameDefine.RoleActionType.E_Crouch;
    }

    private ItemUseData LoadItem(int _itemID)
    {
        ItemUseData item = new ItemUseData();
        item.LoadDataById(_itemID.ToString());
        item.AddFactor += HeroData1.hero_total_item_power;
        return item;
    }

    /// <summary>
    /// Changes health by _value (a heal is positive), kept between 0 and full health.
    /// </summary>
    public void ChangeHp(ObscuredInt _value)
    {
        int hp = Mathf.Clamp((int)Hero_CurHP + (int)_value, 0, HeroData1.GetHeroMaxHP());
        Hero_CurHP = hp;
        vp_GlobalEvent<float>.Send(EventName.UPDATEPROGRESS, (float)hp);
    }

    /// <summary>
    /// Takes up the weapon of package slot _slot.
    /// </summary>
    public void ChangeWeapon(int _slot)
    {
        if (P_weapondata == null || _slot < 0 || _slot >= P_weapondata.Length)
        {
            return;
        }
        ChangeWeaponByID((int)P_weapondata[_slot].m_weaponID, (int)P_weapondata[_slot].m_weaponStar);
    }

    public void ChangeWeaponByID(int _id, int _star)
    {
        HeroData1.hero_cur_weaponID = _id;
        HeroData1.hero_cur_weaponStar = _star;
        WeaponData = new HeroWeaponData();
        WeaponData.LoadDataById(_id.ToString());
    }

    /// <summary>
    /// Revived: full health again, no shield.
    /// </summary>
    public void ResurgenceInit()
    {
        Hero_CurHP = HeroData1.GetHeroMaxHP();
        hero_CurShield = 0;
        vp_GlobalEvent<float>.Send(EventName.UPDATEPROGRESS, (float)((int)Hero_CurHP));
    }

    /// <summary>
    /// The battle is over for the player: no skill runs any more.
    /// </summary>
    public void DataGameOver()
    {
        m_skillinfo = null;
        m_ShouldStop = true;
    }
}

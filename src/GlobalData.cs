/*
 * Holds process-wide game state in static fields: effect and music switches, flags that route the
 * return from battle, PvP and bounty mode choices, player stats, and reward multipliers. Many of
 * these fields use the anti-cheat obscured types. The Instance getter creates the single stored
 * object on first use. On Android, that getter also reads the current Unity activity and fills the
 * FunctionSwitch identifiers from it. GetDropCount and GetExpCount scale raw amounts by
 * m_dropRatio and m_expRatio. The static properties only wrap their backing fields.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class GlobalData
{
    public AndroidJavaObject jaro;

    public static bool m_firtloading = true;

    private static GlobalData m_instance;

    public static string PayPlatform = string.Empty;
    //是否显示招募社区，客服图标
    public static bool m_isAttenderShow = false;
    //角色解锁相关
    public static string m_lastversion = string.Empty;

    public static bool m_isCloseEffect;

    public static bool m_isCloseMusic;

    public static int m_LoadingAddCount;

    public static bool m_isExitFormBattle = false;

    public static int m_ExitToFrom = 0;

    public static bool m_exitToEquip = false;

    public static bool m_exitToWeapon = false;

    public static bool m_exitToShop = false;

    /// <summary>
    /// Read from ObscuredPrefs when the class's static fields are initialised, and false if the key
    /// has never been saved.
    /// </summary>
    public static bool m_haveNewFrag = ObscuredPrefs.GetBool("have_new_frag", false);

    public static bool m_isNewPlayer = false;

    public static int m_totalBattleFaile = 0;

    public static bool m_firstLogin = true;

    public static bool isKingRun = false;

    public static bool m_inGame = true;

    public static bool m_weaponExchangePop = true;

    public static bool m_collectionActivityIsOpen = false;

    public static bool m_springActIsOpen = false;

    public static bool m_turnActivityIsOpen = false;

    public static bool m_qqActivityIsOpen = false;

    public static bool m_weakSpotAttack = false;

    public static int m_weakSpotIndex = -1;

    public static bool m_weakSpotMove = true;

    public static bool m_shotAirborne = false;

    public static bool m_isPvpCoeMatch = false;

    public static int m_pvpEnemyIndex = 0;

    public static ObscuredFloat m_pvpPlayerHp = 0f;

    public static bool m_guideGrenadePause = false;

    public static GameDefine.PVP_MODE CurPvpMode = GameDefine.PVP_MODE.P_null;

    public static GameDefine.PVP_TYPE CurPvpType = GameDefine.PVP_TYPE.T_null;

    public static GameDefine.GOLDEN_MODE CurGoldenMode = GameDefine.GOLDEN_MODE.g_null;

    public static GameDefine.GOLDEN_MODE_DIFFICULTY CurGoldenModeDifficulty = GameDefine.GOLDEN_MODE_DIFFICULTY.g_null;

    public static ObscuredInt CurAdvMode = -1;

    public static List<RankData> InfiniteRankData = new List<RankData>();

    public static ObscuredString m_playername = string.Empty;
    public static ObscuredInt m_playerLevel = 1;

    public static ObscuredInt m_playerHp = 100;

    public static ObscuredInt m_goldNum = 100;

    public static ObscuredFloat m_dropRatio = 1.0f;

    public static ObscuredFloat m_expRatio = 1f;

    public static LoadingImage.Background m_LoadingImageId = LoadingImage.Background.Default;

    public void Init()
    {
        // Only resets the first-loading flag; every other static field keeps its current value.
        m_firtloading = true;
    }

    /// <summary>
    /// Multiplies by the drop ratio and rounds down, e.g. 7 × 1.5 = 10.5 gives 10; a ratio of 1.0
    /// returns count unchanged, and negative products round away from zero (-10.5 gives -11).
    /// </summary>
    public static ObscuredInt GetDropCount(int count)
    {
        return (int)Mathf.Floor(count * (float)m_dropRatio);
    }

    /// <summary>
    /// Same rounding as GetDropCount, but the result stays a float, e.g. 9 × 1.5 = 13.5 gives 13.
    /// </summary>
    public static ObscuredFloat GetExpCount(ObscuredFloat exp)
    {
        return Mathf.Floor(exp * (float)m_expRatio);
    }

    public static GlobalData Instance
    {
        get
        {
            // Later calls return the object created here, so the Android lookups below run only
            // once.
            if (m_instance == null)
            {
                m_instance = new GlobalData();
                // On other platforms jaro stays null and the FunctionSwitch values are not set
                // here.
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    m_instance.jaro = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    // Each value comes from a separate call of the activity's Java "request"
                    // method with a string key; the call returns the result as a string.
                    FunctionSwitch.UID = m_instance.jaro.Call<string>("request", "getuid");
                    FunctionSwitch.CHANNEL = m_instance.jaro.Call<string>("request", "getchannelid");
                    FunctionSwitch.MAC_ADDRESS = m_instance.jaro.Call<string>("request", "getmacaddress");
                    FunctionSwitch.BUGLYID = m_instance.jaro.Call<string>("request", "getbuglyappid");
                    FunctionSwitch.DATAEYEID = m_instance.jaro.Call<string>("request", "getdataeyeappid");
                    FunctionSwitch.TALKINGGAMEID = m_instance.jaro.Call<string>("request", "gettgaappid");
                    FunctionSwitch.VERSION = m_instance.jaro.Call<string>("request", "getgameversion");
                    FunctionSwitch.CHANNEL_NAME = m_instance.jaro.Call<string>("request", "getchannelname");
                }
            }

            return m_instance;
        }
    }

    public static bool isCloseEffect
    {
        get { return m_isCloseEffect; }
        set { m_isCloseEffect = value; }
    }

    public static bool isCloseMusic
    {
        get { return m_isCloseMusic; }
        set { m_isCloseMusic = value; }
    }


    public static int LoadingAddCount
    {
        get { return m_LoadingAddCount; }
        set { m_LoadingAddCount = value; }
    }

    public static LoadingImage.Background LoadingImageId
    {
        get { return m_LoadingImageId; }
        set { m_LoadingImageId = value; }
    }


    /// <summary>
    /// Until CurrentTime is assigned, this holds the default DateTime value.
    /// </summary>
    private static System.DateTime m_CurrentTime;

    /// <summary>
    /// The setter of CurrentTime does not change this flag, so callers set the two separately.
    /// </summary>
    public static bool isCurrentTime = false;

    public static System.DateTime CurrentTime
    {
        get { return m_CurrentTime; }
        set { m_CurrentTime = value; }
    }
    
}

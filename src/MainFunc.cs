using UnityEngine;

/// <summary>
/// Menu navigation of the main scene. It sits on the menu root, finds the menus below it by
/// name, and keeps them in static fields for the menus' own scripts. Switching plays the menu
/// animation (when there is one) and swaps the old menu for the new at its end; back() returns
/// to the main menu. The mode buttons of the main menu send MAINUI_ANIM with the mode to open.
/// Menus made on demand (weapon, item, shop, mission, activity) come from MainSceneControl.
/// </summary>
public class MainFunc : MonoBehaviour
{
    public static GameObject m_mainMenu;
    public static GameObject m_currentMenu;
    public static GameObject m_lastMenu;
    public static GameObject m_playerUi;
    public static GameObject m_imageSelect;
    public static GameObject m_effectMainButton;
    public static GameObject m_gunUi;
    public static GameObject m_equipMenu;
    public static GameObject m_weponMenu;
    public static GameObject m_itemMenu;
    public static GameObject m_shopMenu;
    public static GameObject m_missionMenu;
    public static GameObject m_activityMenu;
    public static GameObject m_adventureMenu;
    public static GameObject m_levelMenu;
    public static GameObject m_baseMenu;
    public static GameObject m_rankCanvas;
    public static GameObject m_roleCanvas;
    public static GameObject m_PVPCanvas;
    public static GameObject m_droneCanvas;
    public static GameObject m_turnActCanvas;
    public static GameObject GoldenCanvas;
    public static GameObject HonorShop;
    public static GameObject TurnCanvas;
    public static AnimationPosition m_animPos;

    private void Awake()
    {
        m_mainMenu = FindMenu("MainMenu");
        m_playerUi = FindMenu("PlayerUI");
        m_imageSelect = FindMenu("ImageSelect");
        m_effectMainButton = FindMenu("EffectMainButton");
        m_gunUi = FindMenu("GunUI");
        m_equipMenu = FindMenu("EquipMenu");
        m_adventureMenu = FindMenu("AdventureMenu");
        m_levelMenu = FindMenu("LevelMenu");
        m_baseMenu = FindMenu("BaseMenu");
        m_rankCanvas = FindMenu("RankCanvas");
        m_roleCanvas = FindMenu("RoleCanvas");
        m_PVPCanvas = FindMenu("PVPCanvas");
        m_droneCanvas = FindMenu("DroneCanvas");
        m_turnActCanvas = FindMenu("TurnActCanvas");
        GoldenCanvas = FindMenu("GoldenCanvas");
        HonorShop = FindMenu("HonorShop");
        TurnCanvas = FindMenu("TurnCanvas");
        m_animPos = GetComponentInChildren<AnimationPosition>();
        m_weponMenu = null;
        m_itemMenu = null;
        m_shopMenu = null;
        m_missionMenu = null;
        m_activityMenu = null;
        m_currentMenu = m_mainMenu;
        m_lastMenu = m_mainMenu;
        vp_GlobalEvent<EN_MODETYPE>.Register(EventName.MAINUI_ANIM, OnModeMenu);
    }

    private void OnDestroy()
    {
        vp_GlobalEvent<EN_MODETYPE>.Unregister(EventName.MAINUI_ANIM, OnModeMenu);
    }

    /// <summary>
    /// A menu is a child of this object or a root of the scene (a canvas of its own, such as
    /// GoldenCanvas, whose boards reach it by transform.root); null when the scene has none.
    /// </summary>
    private GameObject FindMenu(string name)
    {
        foreach (Transform child in transform)
        {
            if (child.name == name)
            {
                return child.gameObject;
            }
        }
        foreach (GameObject root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
        {
            if (root.name == name)
            {
                return root;
            }
        }
        return null;
    }

    /// <summary>
    /// Opens the entrance of a game mode: adventure map, endless (rank) board, golden modes or PVP.
    /// </summary>
    private void OnModeMenu(EN_MODETYPE mode)
    {
        switch (mode)
        {
            case EN_MODETYPE.E_Adventure:
                SwitchTo(m_adventureMenu);
                break;
            case EN_MODETYPE.E_Infinite:
                SwitchTo(m_rankCanvas);
                break;
            case EN_MODETYPE.E_PVP:
            case EN_MODETYPE.E_PvpAsyn:
                SwitchTo(m_PVPCanvas);
                break;
            default:
                SwitchTo(GoldenCanvas);
                break;
        }
    }

    private static void SwitchTo(GameObject menu)
    {
        SwitchTo(menu, true);
    }

    /// <summary>
    /// Makes menu the current one. Leaving the main menu plays its exit animation first (when
    /// animate); coming back is animated by the main menu itself (CHANGEBUTTONTOBACK 1).
    /// </summary>
    private static void SwitchTo(GameObject menu, bool animate)
    {
        if (menu == null)
        {
            return;
        }
        if (m_currentMenu != null && m_currentMenu != menu)
        {
            m_lastMenu = m_currentMenu;
        }
        m_currentMenu = menu;
        if (m_playerUi != null)
        {
            m_playerUi.SetActive(menu == m_mainMenu || menu == m_equipMenu);
        }
        if (animate && m_animPos != null && m_lastMenu != m_currentMenu)
        {
            m_animPos.Play(OnUIAnimationFinish);
        }
        else
        {
            OnUIAnimationFinish();
        }
    }

    /// <summary>
    /// End of the switch animation: the old menu goes, the new one shows.
    /// </summary>
    public static void OnUIAnimationFinish()
    {
        if (m_lastMenu != null && m_lastMenu != m_currentMenu)
        {
            m_lastMenu.SetActive(false);
        }
        if (m_currentMenu != null)
        {
            m_currentMenu.SetActive(true);
        }
    }

    public static void back()
    {
        SwitchTo(m_mainMenu, false);
        vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 1);
    }

    public static void gotoEquip()
    {
        vp_GlobalEvent.Send(EventName.GOTOEQUIPUIMODEL);
        SwitchTo(m_equipMenu);
        vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
    }

    /// <summary>
    /// Opens the weapon menu on a weapon id (four digits); a smaller number is a weapon kind
    /// (0 rifles, 1 sniper rifles, 2 machine guns) and opens its first gun.
    /// </summary>
    public static void gotoWeapon(int weaponId)
    {
        m_weponMenu = MainSceneControl.Instance.InstantiateWeapon();
        SwitchTo(m_weponMenu);
        WeaponCanvasUI weaponUi = m_weponMenu != null ? m_weponMenu.GetComponent<WeaponCanvasUI>() : null;
        if (weaponId < 1000)
        {
            weaponId = 1000 + (weaponId + 1) * 100 + 1;
        }
        if (weaponUi != null)
        {
            weaponUi.ShowGun(1, weaponId);
        }
        vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);
        vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
    }

    /// <summary>
    /// Opens the weapon menu on gun number index (from 0) of a weapon kind (0 rifles, 1 sniper
    /// rifles, 2 machine guns): weapon id 1000 + (kind + 1) * 100 + index + 1.
    /// </summary>
    public static void gotoWeapon(int kind, int index)
    {
        gotoWeapon(1000 + (kind + 1) * 100 + index + 1);
    }

    public static void gotoShop(GameDefine.EN_GoodType type)
    {
        GotoShopGood(type, BuyManager.EN_KindType.e_Null);
    }

    /// <summary>
    /// Opens the shop on the page of this good type, centred on the good (e_Null: the page start).
    /// </summary>
    public static void GotoShopGood(GameDefine.EN_GoodType type, BuyManager.EN_KindType kindId)
    {
        m_shopMenu = MainSceneControl.Instance.InstantiateShop();
        SwitchTo(m_shopMenu);
        vp_GlobalEvent<int, BuyManager.EN_KindType>.Send(EventName.LOCATIONGOODS, (int)type, kindId);
        vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
    }

    public static void GotoTurn()
    {
        SwitchTo(TurnCanvas);
        vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
    }

    public static void GotoDrone()
    {
        SwitchTo(m_droneCanvas);
        vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
    }

    public static void gotoRank()
    {
        SwitchTo(m_rankCanvas);
        vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
    }

    /// <summary>
    /// The rank board opened on its power-stage awards.
    /// </summary>
    public static void gotoRankPowerStage()
    {
        gotoRank();
    }
}

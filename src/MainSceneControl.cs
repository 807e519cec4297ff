using UnityEngine;

/// <summary>
/// On the main scene's "Code" object. Makes the menus that are built on demand (weapon, backpack,
/// shop, mission, activity center) from their prefabs under "PreLoadUI/" the first time, under the
/// menu canvas, and shows the one already made afterwards. ShowShieldPanel blocks touches for a
/// while.
/// </summary>
public class MainSceneControl : MonoBehaviour
{
    public static MainSceneControl Instance;

    private GameObject m_weapon;
    private GameObject m_item;
    private GameObject m_shop;
    private GameObject m_mission;
    private GameObject m_activity;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public GameObject InstantiateWeapon()
    {
        return Show(ref m_weapon, "PreLoadUI/WeaponCanvas");
    }

    public GameObject InstantiateItem()
    {
        return Show(ref m_item, "PreLoadUI/ItemCanvas");
    }

    public GameObject InstantiateShop()
    {
        return Show(ref m_shop, "PreLoadUI/ShopCanvas");
    }

    public GameObject InstantiateMission()
    {
        return Show(ref m_mission, "PreLoadUI/MissionCanvas");
    }

    public GameObject InstantiateActivity()
    {
        return Show(ref m_activity, "PreLoadUI/ActivityCanvas");
    }

    private GameObject Show(ref GameObject _menu, string _path)
    {
        if (_menu == null)
        {
            _menu = Instantiate(Resources.Load(_path)) as GameObject;
            if (_menu == null)
            {
                return null;
            }
            if (MainFunc.TurnCanvas != null)
            {
                _menu.transform.SetParent(MainFunc.TurnCanvas.transform.parent, false);
            }
        }
        _menu.SetActive(true);
        return _menu;
    }

    /// <summary>
    /// Touches are blocked for _time seconds.
    /// </summary>
    public void ShowShieldPanel(float _time)
    {
        GuideSystem.ShieldTouch();
        TimerUtil.In(_time, GuideSystem.NoShieldTouch);
    }
}

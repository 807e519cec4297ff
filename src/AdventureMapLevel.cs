/*
 * Shows one level button on a map page. Awake caches the status image, mode icon, name text and
 * button by child path and hooks the click. AdventureMapData calls RefreshData with one
 * MapLevelData, which stores the 1-based level number and picks the lock state, icons and mode
 * label from the mode found for that level. On click, ChooseLevel works out the level's slot on
 * its page and asks the page two parents up to highlight it. It then stores and broadcasts the
 * level number.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class AdventureMapLevel : MonoBehaviour
{
    /// <summary>
    /// Holds the 1-based level number, set in RefreshData from data.level + 1. ChooseLevel reads
    /// it.
    /// </summary>
    public ObscuredInt m_levelNum = 0;
    Image m_image = null;
    Image m_modeImage = null;
    Button m_button = null;
    Text m_modeName = null;

    /// <summary>
    /// 获得所有组件
    /// </summary>
    void Awake()
    {
        m_image = transform.Find("Status").GetComponent(typeof(Image)) as Image;
        m_modeImage = transform.Find("Icon/Image").GetComponent(typeof(Image)) as Image;
        m_button = transform.GetComponent(typeof(Button)) as Button;
        m_modeName = transform.Find("Name").GetComponent(typeof(Text)) as Text;

        m_button.onClick.AddListener(ChooseLevel);
    }

    /// <summary>
    /// 销毁时清空UI控件事件
    /// </summary>
    void OnDestory()
    {
        // Clears the click listener added in Awake.
        m_button.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// 刷新关卡信息
    /// </summary>
    public void RefreshData(AdventureUIManager.MapLevelData _data)
    {
        // RefreshData can run before Awake has run, so an unset image triggers the component
        // lookup on demand.
        if (m_image == null) //Awake失效
        {
            Awake();
        }

        m_levelNum = _data.level + 1;
        // Only the LOCK status counts as locked. Any other status shows the unlocked sprites and,
        // further down, makes the button clickable.
        m_image.sprite = (_data.status != AdventureUIManager.E_STATUS.LOCK) ? AdventureUIManager.UnlockIcon : AdventureUIManager.LockIcon;

        // The mode is looked up by the same 1-based level number stored above.
        GameModeManager.E_MODE gameMode = (GameModeManager.E_MODE)AdventureUIManager.GetLevelModeById(_data.level + 1);

        switch (gameMode)
        {
            case GameModeManager.E_MODE.BUST:
                m_modeImage.sprite = (_data.status != AdventureUIManager.E_STATUS.LOCK) ? AdventureUIManager.BustIcon : AdventureUIManager.BustLockIcon;
                m_modeName.text = "爆破";
                break;
            case GameModeManager.E_MODE.SAVE_PEOPLE:
                m_modeImage.sprite = (_data.status != AdventureUIManager.E_STATUS.LOCK) ? AdventureUIManager.HostageIcon : AdventureUIManager.HostageLockIcon;
                m_modeName.text = "人质";
                break;
            case GameModeManager.E_MODE.BOSS:
                m_modeImage.sprite = (_data.status != AdventureUIManager.E_STATUS.LOCK) ? AdventureUIManager.BossIcon : AdventureUIManager.BossLockIcon;
                m_modeName.text = "BOSS";
                break;
            case GameModeManager.E_MODE.PARKOUR:
                m_modeImage.sprite = (_data.status != AdventureUIManager.E_STATUS.LOCK) ? AdventureUIManager.TrainIcon : AdventureUIManager.TrainLockIcon;
                m_modeName.text = "列车";
                break;
            case GameModeManager.E_MODE.SURVIVE:
                m_modeImage.sprite = (_data.status != AdventureUIManager.E_STATUS.LOCK) ? AdventureUIManager.SurviveIcon : AdventureUIManager.SurviveLockIcon;
                m_modeName.text = "生存";
                break;
            case GameModeManager.E_MODE.SNIPER:
                m_modeImage.sprite = (_data.status != AdventureUIManager.E_STATUS.LOCK) ? AdventureUIManager.SniperIcon : AdventureUIManager.SniperLockIcon;
                m_modeName.text = "狙击";
                break;
            // PVP reuses the boss icons and label.
            case GameModeManager.E_MODE.PVP:
                m_modeImage.sprite = (_data.status != AdventureUIManager.E_STATUS.LOCK) ? AdventureUIManager.BossIcon : AdventureUIManager.BossLockIcon;
                m_modeName.text = "BOSS";
                break;
            // Any mode not listed falls back to the normal icons.
            default:
                m_modeImage.sprite = (_data.status != AdventureUIManager.E_STATUS.LOCK) ? AdventureUIManager.NormalIcon : AdventureUIManager.NormalLockIcon;
                m_modeName.text = "杀戮";
                break;
        }

        m_button.interactable = (_data.status == AdventureUIManager.E_STATUS.LOCK) ? false : true;

        // Resizes both images to the pixel size of their newly assigned sprites.
        m_image.SetNativeSize();
        m_modeImage.SetNativeSize();
    }

    /// <summary>
    /// 选择关卡
    /// </summary>
    void ChooseLevel()
    {
        // Clicking level 1 also reports the click to the guide system along with the button's
        // path.
        if (m_levelNum == 1)
        {
            vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "MapPanel1/level/level_1");
        }
        AudioMusicManager.PlayEffectByID("UI_button");
        // Maps the level number to a slot index on its page. With five levels per page, level 7
        // gives 7 % 5 - 1 = 1, the second slot. Level 10 gives -1, which becomes 4, the fifth
        // slot.
        int num = m_levelNum % AdventureUIManager.c_maxLevelNumPerPage - 1;
        if (num == -1)
        {
            num = 4;
        }
        // The page object is assumed to sit two levels above this button, under its "level" child.
        // It registered SHOW_MAP_EFFECT on its own transform.
        vp_TargetEvent<ObscuredInt>.Send(transform.parent.parent.transform, EventName.SHOW_MAP_EFFECT, num, vp_TargetEventOptions.DontRequireReceiver);
        // Stores the selected level globally before REFRESH_LEVEL is broadcast, so listeners
        // reading GlobalLevelData already see the new value.
        GlobalLevelData.Instance.levelNum = m_levelNum;
        vp_GlobalEvent<ObscuredInt>.Send(EventName.REFRESH_LEVEL, m_levelNum);
    }
}

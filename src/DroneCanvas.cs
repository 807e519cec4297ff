using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The drone screen (MainFunc.m_droneCanvas, opened by the main menu's drone button): the current
/// drone (101 until another is picked) with its model (uac_prefab) on the preview that dragging
/// turns, its level, the price of the next level, the level-up button and the perk slots
/// (DronePerk). Opening it unlocks the first drone (SaveManager.UnlockFirstDrone); the level is
/// kept by SaveManager.SaveDroneData.
/// </summary>
public class DroneCanvas : MonoBehaviour
{
    private Text m_levelText;
    private Text m_goldText;
    private Button m_levelUpButton;
    private DronePerk[] m_perks;
    private Transform m_preview;
    private GameObject m_model;
    private int m_droneID;
    private int m_droneLevel;

    void Awake()
    {
        m_levelText = transform.Find("root/levelText").GetComponent<Text>();
        m_goldText = transform.Find("root/levelUpButton/goldText").GetComponent<Text>();
        m_levelUpButton = transform.Find("root/levelUpButton").GetComponent<Button>();
        m_perks = transform.Find("root/perks").GetComponentsInChildren<DronePerk>();
        m_preview = transform.Find("root/drone");
    }

    void OnEnable()
    {
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, BackFromDrone);
        m_levelUpButton.onClick.AddListener(LevelUp);
        SaveManager.Instance.UnlockFirstDrone();
        RefreshUI();
    }

    void OnDisable()
    {
        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, BackFromDrone);
        m_levelUpButton.onClick.RemoveAllListeners();
    }

    private void RefreshUI()
    {
        m_droneID = SaveManager.Instance.CurDrone() != 0 ? SaveManager.Instance.CurDrone() : (int)GameDefine.DRONE.D_1;
        m_droneLevel = SaveManager.Instance.LoadDroneData(m_droneID);
        if (m_model == null)
        {
            m_model = Instantiate(Resources.Load(uac.Instance().getById(m_droneID.ToString(), "uac_prefab"))) as GameObject;
            m_model.transform.SetParent(m_preview, false);
        }
        m_levelText.text = "Lv." + m_droneLevel;
        m_goldText.text = DroneLevelManager.Instance.GetDroneLevelData(m_droneLevel).NeedGold.ToString();
        for (int i = 0; i < m_perks.Length; i++)
        {
            m_perks[i].getData(m_droneID, m_droneLevel, i + 1);
        }
    }

    /// <summary>
    /// The next level for gold and materials, which succeeds at the level's rate.
    /// </summary>
    private void LevelUp()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        ST_DroneLevel data = DroneLevelManager.Instance.GetDroneLevelData(m_droneLevel);
        if (!DroneLevelManager.Instance.IsMaterEnough(data))
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "点击材料图标可以查看获取途径", "升级材料不足");
            return;
        }
        if (!DroneLevelManager.Instance.IsGoldEnough(data.NeedGold))
        {
            PresentModel.m_isDeficiency = true;
            PopUiManager.GetInstance().ShowGoldGift();
            return;
        }
        DroneLevelManager.Instance.CostMater(data);
        if (Random.value <= data.Success)
        {
            SaveManager.Instance.SaveDroneData(m_droneID, m_droneLevel + 1);
            AudioMusicManager.PlayEffectByID("UI_levelup_wpn");
        }
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        RefreshUI();
    }

    private void BackFromDrone()
    {
        MainFunc.back();
    }
}

/*
 * Fills a role detail board with the hero's combat power, total attributes and play statistics
 * each time it is enabled. It also switches between a property panel and a statistics panel. Awake
 * caches every Text by its path under roleInfoBoard, so the scene hierarchy must match those paths
 * exactly. UpdateUI reads PlayerDataManager, SaveManager and the hero_up and level tables, then
 * always returns the view to the property panel through ShowCurInfo(0).
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerDetail : MonoBehaviour
{

    /// <summary>
    /// Holds the last id passed to ShowCurInfo. 0 means the property panel and 1 means the
    /// statistics panel.
    /// </summary>
    private int curInfoId = 0;

    private Transform m_properPanel;
    private Transform m_statisPanel;

    private Text m_fightInfoText;

    private Text m_hpGreenInfo;
    private Text m_defenseGreenInfo;
    private Text m_speedGreenInfo;
    private Text m_criGreenInfo;
    private Text m_weapenGreenInfo;
    private Text m_itemPowerGreenInfo;
    private Text m_itemCdGreenInfo;

    private Text m_killGreenInfo;
    private Text m_headShootGreenInfo;
    private Text m_levelStarGreenInfo;
    private Text m_passLevelGreenInfo;
    private Text m_maxLevelGreenInfo;
    private Text m_levelFailGreenInfo;
    private Text m_maxKillGreenInfo;

    private void Awake()
    {
        
        m_properPanel = transform.Find("roleInfoBoard/PanelPropertyInfo");
        m_statisPanel = transform.Find("roleInfoBoard/PanelStatisInfo");

        m_fightInfoText = transform.Find("roleInfoBoard/fightInfoText").GetComponent<Text>();

        m_hpGreenInfo = transform.Find("roleInfoBoard/PanelPropertyInfo/TextHp/hpInfoPanel/greenInfo").GetComponent<Text>();
        m_defenseGreenInfo = transform.Find("roleInfoBoard/PanelPropertyInfo/TextDef/defenseInfoPanel/greenInfo").GetComponent<Text>();

        m_speedGreenInfo = transform.Find("roleInfoBoard/PanelPropertyInfo/TextSpeed/moveInfoPanel/greenInfo").GetComponent<Text>();

        m_criGreenInfo = transform.Find("roleInfoBoard/PanelPropertyInfo/TextCri/criInfoPanel/greenInfo").GetComponent<Text>();

        m_weapenGreenInfo = transform.Find("roleInfoBoard/PanelPropertyInfo/TextWapenHurt/weapenhurtPanel/greenInfo").GetComponent<Text>();

        m_itemPowerGreenInfo = transform.Find("roleInfoBoard/PanelPropertyInfo/TextItemPower/itemPowerPanel/greenInfo").GetComponent<Text>();

        m_itemCdGreenInfo = transform.Find("roleInfoBoard/PanelPropertyInfo/TextItemCd/itemCdPanel/greenInfo").GetComponent<Text>();

        m_killGreenInfo = transform.Find("roleInfoBoard/PanelStatisInfo/TextKill/killInfoPanel/greenInfo").GetComponent<Text>();
        m_headShootGreenInfo = transform.Find("roleInfoBoard/PanelStatisInfo/TextHeadShoot/headShootInfoPanel/greenInfo").GetComponent<Text>();
        m_levelStarGreenInfo = transform.Find("roleInfoBoard/PanelStatisInfo/TextLevelStar/levelStarInfoPanel/greenInfo").GetComponent<Text>();
        m_passLevelGreenInfo = transform.Find("roleInfoBoard/PanelStatisInfo/TextPassLevel/passLeveltPanel/greenInfo").GetComponent<Text>();
        m_maxLevelGreenInfo = transform.Find("roleInfoBoard/PanelStatisInfo/TextMaxLevel/maxLevelPanel/greenInfo").GetComponent<Text>();
        m_levelFailGreenInfo = transform.Find("roleInfoBoard/PanelStatisInfo/TextLevelFail/levelFailPanel/greenInfo").GetComponent<Text>();
        m_maxKillGreenInfo = transform.Find("roleInfoBoard/PanelStatisInfo/TextMaxKill/maxKillPanel/greenInfo").GetComponent<Text>();

    }

    /// <summary>
    /// OnEnable runs after Awake, so the cached fields are ready, and the board is refreshed every
    /// time it opens.
    /// </summary>
    private void OnEnable()
    {
        UpdateUI();
    }

    public void UpdateUI()
    {
        PlayerDataManager playerDataManager = PlayerDataManager.GetInstance();
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

        // m_weaponData must hold at least three entries. A weapon slot counts only when its wpn_ID
        // is positive, and the suit bonus counts only when hero_ID is non-zero. The level bonus
        // from hero_up is always added.
        float fightPower = 0f;
        if (PlayerDataManager.GetInstance().m_weaponData[0].wpn_ID > 0) fightPower += PlayerDataManager.GetInstance().m_weaponData[0].Weapon_all_combat; //第一把武器战力
        if (PlayerDataManager.GetInstance().m_weaponData[1].wpn_ID > 0) fightPower += PlayerDataManager.GetInstance().m_weaponData[1].Weapon_all_combat; //第二把武器战力
        if (PlayerDataManager.GetInstance().m_weaponData[2].wpn_ID > 0) fightPower += PlayerDataManager.GetInstance().m_weaponData[2].Weapon_all_combat; //第三把武器战力

        if (PlayerDataManager.GetInstance().m_playerData.hero_ID != 0) fightPower += PlayerDataManager.GetInstance().m_playerData.hero_Equip_combat_add; //套装战力

        // The hero_up key packs the level into the lowest three digits. For example, hero 2 at
        // level 15 gives "2015". A level of 1000 or more would run into the next hero's keys.
        string sHero = (PlayerDataManager.GetInstance().m_playerData.hero_ID * 1000 + PlayerDataManager.GetInstance().m_playerData.hero_cur_level).ToString(); //玩家ID和等级
        fightPower += hero_up.Instance().getIntById(sHero, "hero_combat_add"); //玩家等级战力
        m_fightInfoText.text = fightPower.ToString();
        
        m_hpGreenInfo.text = playerDataManager.m_playerData.hero_total_HP.ToString();
        m_defenseGreenInfo.text = playerDataManager.m_playerData.hero_total_def.ToString();
        m_speedGreenInfo.text = playerDataManager.m_playerData.hero_total_speed.ToString();

        // Each ratio is multiplied by 100 and given a percent sign, so a crit of 0.15 shows "15%".
        // The builder is emptied with Remove(0, Length) before each reuse.
        stringBuilder.AppendFormat((playerDataManager.m_playerData.hero_total_crit * 100f).ToString());
        stringBuilder.Append("%");
        m_criGreenInfo.text = stringBuilder.ToString();
        stringBuilder.Remove(0, stringBuilder.Length);

        stringBuilder.Append((playerDataManager.m_playerData.hero_total_wpn * 100f).ToString());
        stringBuilder.Append("%");
        m_weapenGreenInfo.text = stringBuilder.ToString();
        stringBuilder.Remove(0, stringBuilder.Length);

        stringBuilder.Append((playerDataManager.m_playerData.hero_total_item_power * 100f).ToString());
        stringBuilder.Append("%");
        m_itemPowerGreenInfo.text = stringBuilder.ToString();

        // Item cooldown is shown as an absolute value with no percent sign, so -0.2 and 0.2 both
        // display "0.2".
        float total_item_cool = playerDataManager.m_playerData.hero_total_item_cool;
        if (total_item_cool < 0) { total_item_cool *= -1f; }
        stringBuilder.Remove(0, stringBuilder.Length);
        stringBuilder.Append(total_item_cool.ToString());
        m_itemCdGreenInfo.text = stringBuilder.ToString();

        m_killGreenInfo.text = playerDataManager.P_gameData.m_KillNum.ToString();
        m_headShootGreenInfo.text = playerDataManager.P_gameData.m_HeadShootNum.ToString();
        m_levelStarGreenInfo.text = SaveManager.Instance.GetAllStarCount().ToString();
        m_passLevelGreenInfo.text = SaveManager.loadSuccessNum().ToString();

        //统计 从后往前遍历关卡列表,找到第一个不为0即代表玩家已通过者
        int maxLevelId=0;
        // loadLevelStatus must return at least 40 entries. If every entry is zero, maxLevelId
        // stays 0 and is still passed to GetAdventrureLevelId.
        int[] m_iLevelStatus = SaveManager.Instance.loadLevelStatus();
        for (int i = 39; i >= 0; i--)
        {
            if (m_iLevelStatus[i] != 0)
            {
                maxLevelId = i + 1;
                break;
            }
        }
        // The level name is cut at its first space, so "1-8 Something" becomes "1-8". A name with
        // no space is shown whole.
        string maxLevel=level.Instance().getById(
            GlobalLevelData.GetAdventrureLevelId(maxLevelId),
            "name");
        int maxLevelTitlePos= maxLevel.IndexOf(' ');
        if (maxLevelTitlePos >= 0)
        {
            maxLevel=maxLevel.Remove(maxLevelTitlePos);
        }
        m_maxLevelGreenInfo.text = maxLevel;
        

        m_levelFailGreenInfo.text = SaveManager.loadFailNum().ToString();
        m_maxKillGreenInfo.text = SaveManager.loadCommboNum().ToString();

        ShowCurInfo(0);
    }

    /// <summary>
    /// Any id other than 0 or 1 is stored in curInfoId but leaves both panels as they were.
    /// </summary>
    public void ShowCurInfo(int id)
    {
        curInfoId = id;

        switch (curInfoId)
        {
            case 0:
                m_properPanel.gameObject.SetActive(true);
                m_statisPanel.gameObject.SetActive(false);
                break;
            case 1:
                m_statisPanel.gameObject.SetActive(true);
                m_properPanel.gameObject.SetActive(false);
                break;
        }
    }
}

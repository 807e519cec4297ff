/*
 * Debug overlay that fills one PvpDebugRoleData row per member of the player and enemy teams from
 * PVPData. A button toggles the panel and its label. The data is read once in Start, so later
 * changes to the teams are not shown.
 */
using UnityEngine;
using UnityEngine.UI;
public class PvpDebugPanel : MonoBehaviour {
    
    private Transform m_playerTeamRoot;
    private Transform m_enemyTeamRoot;

    private GameObject m_panel;
    private Button m_button;
    private Text m_text;
    private bool m_active = false;
    
    void Awake()
    {
        m_playerTeamRoot = transform.Find("Panel/PlayerTeam");
        m_enemyTeamRoot = transform.Find("Panel/EnemyTeam");
        m_panel = transform.Find("Panel").gameObject;
        m_button = transform.Find("Button").GetComponent<Button>();
        m_text = transform.Find("Button/Text").GetComponent<Text>();

        m_button.onClick.AddListener(SwitchStatus);
    }
    
	void Start () {
        RefreshData();
        // Filled while still active and then hidden; the first button press shows it.
        m_panel.SetActive(false);
	}

    void OnDestory()
    {
        m_button.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Child i under each team root shows team member i, so each root needs at least as many
    /// children as its team has members.
    /// </summary>
    void RefreshData()
    {
        for (int i = 0; i < PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.PlayerTeam].Count; i++)
        {
            PvpDebugRoleData tRole = m_playerTeamRoot.GetChild(i).GetComponent<PvpDebugRoleData>();
            tRole.RefreshData(PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.PlayerTeam][i]);
        }

        for (int i = 0; i < PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.EnemyTeam].Count; i++)
        {
            PvpDebugRoleData tRole = m_enemyTeamRoot.GetChild(i).GetComponent<PvpDebugRoleData>();
            tRole.RefreshData(PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.EnemyTeam][i]);
        }
    }

    /// <summary>
    /// Each press flips the panel, and the label switches between the open and close texts to
    /// match.
    /// </summary>
    void SwitchStatus()
    {
        m_active = !m_active;
        m_panel.SetActive(m_active);
        m_text.text = m_active ? "关闭PVP面板" : "打开PVP面板";
    }
}

/*
 * Shows one timed reward row. CreateAward clones a hidden award template into a horizontal grid,
 * once per reward that RankManager returns. UpdateUI chooses which of three buttons and the time
 * label are visible for an activity state, and UpdateTime writes a countdown only while the state
 * is Begin. A click on the claim button runs GetAward, which grants the stored rewards, saves this
 * entry's online state as 3 and passes that saved state back through UpdateUI. CreateAward must
 * run before a claim, because GetAward reads the reward array it fills.
 */
using UnityEngine;
using UnityEngine.UI;


public class ActivityItem : MonoBehaviour {
    private AwardItem m_item;
    private Text m_timeText;
    private Transform m_trans;
    private HorizontalLayoutGroup m_grid;
    private Button m_ungetButton;
    private Button m_waitButton;
    private Button m_getButton;

    private EN_ACTIVITYSTATE m_state;
    private int m_awardID;
    private int m_id;

    private GameDefine.ObjectInfo[] m_awards;
    private GameObject go;

    /// <summary>
    /// Children are found by fixed names, and every button starts hidden until UpdateUI picks one.
    /// </summary>
    private void Awake()
    {
        m_trans = transform;
        m_item = m_trans.Find("awardItem").GetComponent<AwardItem>();
        m_item.gameObject.SetActive(false);
        m_timeText = m_trans.Find("TimeText").GetComponent<Text>();
        m_grid = m_trans.Find("Grid").GetComponent<HorizontalLayoutGroup>();
        m_ungetButton = m_trans.Find("UnGetButton").GetComponent<Button>();
        m_waitButton = m_trans.Find("WaitButton").GetComponent<Button>();
        m_getButton = m_trans.Find("GetButton").GetComponent<Button>();
        m_ungetButton.gameObject.SetActive(false);
        m_getButton.gameObject.SetActive(false);
        m_waitButton.gameObject.SetActive(false);
        m_timeText.text = string.Format("未开始");
    }

    /// <summary>
    /// Each call appends one clone per reward to the grid and does not remove earlier clones. The
    /// template stays inactive, so only the clones show. Local position, rotation and scale are
    /// reset after reparenting so each clone sits in the layout at template size.
    /// </summary>
    public void CreateAward(int award_id)
    {
        m_awardID = award_id;
        m_awards = RankManager.Instance.GetReward(m_awardID);
        for (int i = 0; i < m_awards.Length; ++i)
        {
            m_item.gameObject.SetActive(false);
            go = (GameObject)Object.Instantiate(m_item.gameObject);
            go.SetActive(true);
            go.transform.parent = m_grid.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            AwardItem awardtiem = go.GetComponent<AwardItem>();
            awardtiem.UpdateUI(m_awards[i]);
        }
    }

    /// <summary>
    /// A call with the state already held returns at once, and m_id is not updated either.
    /// Otherwise every button and the label are hidden first, so each case only has to switch on
    /// what it shows. CanGet shows the button wired to GetAward and also broadcasts
    /// PLAYERDATACHANGE.
    /// </summary>
    public void UpdateUI(int state, int id)
    {
        if (m_state == (EN_ACTIVITYSTATE)state)
        {
            return;
        }
        m_waitButton.gameObject.SetActive(false);
        m_ungetButton.gameObject.SetActive(false);
        m_getButton.gameObject.SetActive(false);
        m_timeText.gameObject.SetActive(false);

        m_state = (EN_ACTIVITYSTATE)state;
        m_id = id;
        switch (m_state)
        {
            case EN_ACTIVITYSTATE.UnBegin:
                m_waitButton.gameObject.SetActive(false);
                m_timeText.gameObject.SetActive(true);
                m_timeText.text = string.Format("未开始");
                break;
            case EN_ACTIVITYSTATE.Begin:
                m_waitButton.gameObject.SetActive(true);
                m_timeText.gameObject.SetActive(true);
                break;
            case EN_ACTIVITYSTATE.CanGet:
                m_ungetButton.gameObject.SetActive(true);
                vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE); 
                m_timeText.gameObject.SetActive(false);
                break;
            case EN_ACTIVITYSTATE.GetOver:
                m_getButton.gameObject.SetActive(true);
                m_timeText.gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Example: a time of 125.7 gives min 2 and second 5, shown as 02:05. Fractions are truncated,
    /// not rounded.
    /// </summary>
    public void UpdateTime(float time)
    {
        if (m_state != EN_ACTIVITYSTATE.Begin) { return; }
        int min = (int)(time / 60);
        int second = (int)(time % 60);
        m_timeText.text = string.Format("剩余时间: <color=#00FF00>{0}:{1}</color>", min.ToString("00"), second.ToString("00"));
    }

    /// <summary>
    /// The state is saved before UpdateUI reads it back, so the row switches to whatever state 3
    /// maps to. If the rewards include a weapon, a weapon tip is shown instead of the generic
    /// success popup.
    /// </summary>
    private void GetAward()
    {
        DataReportManager.instance.RecordFightButton("在线奖励" + m_id + "领取");

        for (int i = 0; i < m_awards.Length; ++i)
        {
            AddObjectManager.Instance.AddObjectByObjectInfo(m_awards[i], 11);
        }

        SaveManager.Instance.SetOnlineStates(m_id, 3);
        UpdateUI((int)SaveManager.Instance.OnlineStates[m_id], m_id);

        AudioMusicManager.PlayEffectByID("UI_button");
        int[] weaponGunID = BuyManager.GetInstance().GoodIsHaveWeapon(m_awards);

        if (weaponGunID.Length > 0)
        {
            PushManager.PushWeaponTip(weaponGunID, EN_WEAPONTIPTYPE.e_GetSuccess);
        }
        else
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomGet, "领取成功", false);
        }

        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }

    /// <summary>
    /// The listener is added on enable and all listeners are removed on disable, so enabling the
    /// row again never stacks GetAward calls.
    /// </summary>
    private void OnEnable()
    {
        m_ungetButton.onClick.AddListener(GetAward);
    }

    private void OnDisable()
    {
        m_ungetButton.onClick.RemoveAllListeners();
    }
}

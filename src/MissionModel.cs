/*
 * Shows one mission's data on a row and passes claims upward. RefreshSingleMission fills the texts
 * and the button from the content and keeps that content. On a click, the handler checks the kept
 * content again, then sends it with the row itself as a targeted event to the nearest
 * MissionUIManager ancestor. GetButtonDisClick and GetButtonCanClick let the receiver lock the
 * button while a claim is handled, then restore it from the kept content.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the mission page: name, description, progress and the claim button. A claim is
/// sent to the MissionUIManager above the row (MISSIONRECEIVEAWARD with the mission and the row).
/// </summary>
public class MissionModel : MonoBehaviour
{
    private Text m_name;
    private Text m_describe;
    private Text m_progress;
    private Button m_button;
    private GameObject m_got;
    private MissionDataManager.STR_MissionContent m_content;

    void Awake()
    {
        // Children are found by exact name, so Awake throws if the prefab lacks any of them.
        m_name = transform.Find("Name").GetComponent<Text>();
        m_describe = transform.Find("Describe").GetComponent<Text>();
        m_progress = transform.Find("Progress").GetComponent<Text>();
        m_button = transform.Find("ReceiveButton").GetComponent<Button>();
        m_got = transform.Find("Got").gameObject;
        m_button.onClick.AddListener(OnClickReceive);
    }

    public void RefreshSingleMission(MissionDataManager.STR_MissionContent content)
    {
        // A null button means Awake has not run yet, for example on an inactive row. The refresh
        // then runs it so that the fields exist.
        if (m_button == null)
        {
            Awake();
        }
        m_content = content;
        m_name.text = content.name;
        m_describe.text = content.describe;
        // The shown value is capped at the goal, so curValue 7 against a condition of 5 shows
        // "5/5".
        int cur = Mathf.Min(content.curValue, content.condition.conditionValue);
        m_progress.text = string.Format("{0}/{1}", cur, content.condition.conditionValue);
        m_got.SetActive(content.isGet);
        m_button.gameObject.SetActive(!content.isGet);
        // An unclaimed mission always shows the button, but it stays greyed until the mission is
        // complete.
        m_button.interactable = content.isComplete && !content.isGet;
    }

    public void GetButtonDisClick()
    {
        m_button.interactable = false;
    }

    public void GetButtonCanClick()
    {
        m_button.interactable = m_content != null && m_content.isComplete && !m_content.isGet;
    }

    void OnClickReceive()
    {
        // This re-checks the kept content so that a click on a row that is not ready, or is
        // already claimed, sends nothing.
        if (m_content == null || !m_content.isComplete || m_content.isGet)
        {
            return;
        }
        AudioMusicManager.PlayEffectByID("UI_button");
        MissionUIManager ui = GetComponentInParent<MissionUIManager>();
        if (ui != null)
        {
            vp_TargetEvent<MissionDataManager.STR_MissionContent, MissionModel>.Send(ui.transform, EventName.MISSIONRECEIVEAWARD, m_content, this);
        }
    }
}

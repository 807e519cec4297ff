/*
 * Shows up to three mission targets for an adventure level on the loading screen. The loading
 * screen calls RefreshTargetInfo with the level number, and the lines start hidden each time the
 * object is enabled or disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingTask : MonoBehaviour
{

    private Text m_targetTextOne;
    private Text m_targetTextTwo;
    private Text m_targetTextThree;
    void Awake()
    {
        m_targetTextOne = transform.Find("Panel/LoadingTask/targetTextOne").GetComponent<Text>();
        m_targetTextTwo = transform.Find("Panel/LoadingTask/targetTextTwo").GetComponent<Text>();
        m_targetTextThree = transform.Find("Panel/LoadingTask/targetTextThree").GetComponent<Text>();

    }

    void Start()
    {
    }

    void OnEnable()
    {
        // Hidden on enable and disable so that targets from an earlier level never show before
        // RefreshTargetInfo runs.
        m_targetTextOne.gameObject.SetActive(false);
        m_targetTextTwo.gameObject.SetActive(false);
        m_targetTextThree.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        m_targetTextOne.gameObject.SetActive(false);
        m_targetTextTwo.gameObject.SetActive(false);
        m_targetTextThree.gameObject.SetActive(false);
    }
	
    void Update()
    {
    }
    public void RefreshTargetInfo(int levelNum)
    {
        if (GlobalLevelData.Instance.CurModeType != EN_MODETYPE.E_Adventure)
            return;
        m_targetTextOne.text = MissionInfo.GetMissionInfo(levelNum, 1);
        m_targetTextTwo.text = MissionInfo.GetMissionInfo(levelNum, 2);
        m_targetTextThree.text = MissionInfo.GetMissionInfo(levelNum, 3);

        // Lines of two characters or fewer count as empty and stay hidden; in other modes the
        // method returns before this point, leaving all three hidden.
        if (m_targetTextOne.text.Length > 2)
        {
            m_targetTextOne.gameObject.SetActive(true);
        }
        if (m_targetTextTwo.text.Length > 2)
        {
            m_targetTextTwo.gameObject.SetActive(true);
        }
        if (m_targetTextThree.text.Length > 2)
        {
            m_targetTextThree.gameObject.SetActive(true);
        }
    }
}

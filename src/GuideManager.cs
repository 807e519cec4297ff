using UnityEngine;

/// <summary>
/// The step-by-step guide over the "guide" table. The current step waits for GUIDE_START with its
/// conditions_start number, then shows the guide overlay (prefab common/GuideEffect: its
/// GuideEffectManager, two levels below the root beside the closeUp rig, reads the step from
/// here); GUIDE_FINISH with the step's conditions_finish number closes it and moves on to the next
/// row. The reached step is kept in PlayerPrefs.
/// </summary>
public class GuideManager
{
    public enum GuideType
    {
        GUIDE_NONE = 0,
    }

    private const string SAVE_STEP = "GuideManagerStep";
    private const string SAVE_MODE_STATUS = "GuideModeStatus";
    private const string GUIDE_PREFAB = "common/GuideEffect";

    /// <summary>True while a step is shown.</summary>
    public static bool is_guideing = false;
    /// <summary>Set by a debug build to skip the guide.</summary>
    public static bool is_guide_debug = false;
    /// <summary>True while a step blocks the back button.</summary>
    public static bool is_pb = false;
    /// <summary>Seconds of continuous fire in the fire guide; -1 when not timing.</summary>
    public static float m_fireAllTime = -1f;
    /// <summary>Seconds of fire after which the fire guide counts as done.</summary>
    public static float m_fireTime = 3f;

    private static GuideManager m_instance;

    private int m_currentID;
    private GameObject m_guideObject;

    private GuideManager()
    {
        m_currentID = PlayerPrefs.GetInt(SAVE_STEP, 1);
        vp_GlobalEvent<int>.Register("GUIDE_START", OnGuideStart);
        vp_GlobalEvent<int>.Register("GUIDE_FINISH", OnGuideFinish);
    }

    public static GuideManager Instance()
    {
        if (m_instance == null)
        {
            m_instance = new GuideManager();
        }
        return m_instance;
    }

    public int GetCurrentID()
    {
        return m_currentID;
    }

    public int getCurrStartType()
    {
        return guide.Instance().getIntById(m_currentID.ToString(), "conditions_start");
    }

    private int getCurrFinishType()
    {
        return guide.Instance().getIntById(m_currentID.ToString(), "conditions_finish");
    }

    private void OnGuideStart(int type)
    {
        if (is_guide_debug || !FunctionSwitch.m_isGuide || is_guideing || type == (int)GuideType.GUIDE_NONE)
        {
            return;
        }
        if (type != getCurrStartType())
        {
            return;
        }
        Object prefab = Resources.Load(GUIDE_PREFAB);
        if (prefab != null)
        {
            is_guideing = true;
            m_guideObject = (GameObject)Object.Instantiate(prefab);
            GuideEffectManager effect = m_guideObject.GetComponentInChildren<GuideEffectManager>();
            if (effect != null)
            {
                effect.showGuide();
            }
        }
    }

    private void OnGuideFinish(int type)
    {
        if (!is_guideing || type != getCurrFinishType())
        {
            return;
        }
        HideGuide();
        m_currentID++;
        PlayerPrefs.SetInt(SAVE_STEP, m_currentID);
    }

    public void HideGuide()
    {
        if (m_guideObject != null)
        {
            GuideEffectManager effect = m_guideObject.GetComponentInChildren<GuideEffectManager>();
            if (effect != null)
            {
                effect.backGuidePause();
            }
            Object.Destroy(m_guideObject);
            m_guideObject = null;
        }
        is_guideing = false;
        is_pb = false;
    }

    /// <summary>
    /// A new battle starts with no step shown and no fire timing.
    /// </summary>
    public void clearSaveStep()
    {
        m_guideObject = null;
        is_guideing = false;
        is_pb = false;
        m_fireAllTime = -1f;
    }

    /// <summary>
    /// Records how far the player got in the weapon guide (1 upgraded, 3 bought the guide gun).
    /// </summary>
    public void SetGuideModeStatus(int status)
    {
        PlayerPrefs.SetInt(SAVE_MODE_STATUS, status);
    }

    /// <summary>
    /// Activity notices are not shown over a guide step.
    /// </summary>
    public bool isShowActivity()
    {
        return !is_guideing;
    }
}

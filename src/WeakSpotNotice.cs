/*
 * Pop-up panel describing a boss's weak spot. init fills the name, skill and key-point text from
 * the enemy and boss_ui tables by id, turns the camera toward the boss and pauses the game. Close
 * resumes play, hands the boss to WeakSpotManager through INITIATE_WEAKSPOT and sends
 * MODE_DESCRIBE one second later.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 弱点提示
/// </summary>
public class WeakSpotNotice : MonoBehaviour
{
    private Text m_name;
    private Text m_skill;
    private Text m_notice;
    private Button m_closeButton;
    private GameObject m_obj;
    private Quaternion m_cameraRota = new Quaternion();
    private CameraRootController m_camera;

    void Awake()
    {
        m_name = transform.Find("Name").GetComponent<Text>();
        m_skill = transform.Find("Skill").GetComponent<Text>();
        m_notice = transform.Find("Notice").GetComponent<Text>();
        m_closeButton = transform.Find("CloseButton").GetComponent<Button>();
        // Removing before adding keeps a single Close listener when init calls Awake again.
        m_closeButton.onClick.RemoveListener(Close);
        m_closeButton.onClick.AddListener(Close);
    }

    void OnDestory()
    {
        m_closeButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// 初始化属性
    /// </summary>
    public void init(GameObject _obj, string _id)
    {
        // m_weakSpotMove stays false while the panel is open and is set back to true in Close.
        GlobalData.m_weakSpotMove = false;
        if (m_name == null)
        {
            Awake();
        }
        m_name.text = enemy.Instance().getById(_id, "enemy_name");
        // '&' in the table text marks a line break.
        m_skill.text = boss_ui.Instance().getById(_id, "skill_des").Replace("&", "\n");
        m_notice.text = boss_ui.Instance().getById(_id, "keypoint_des").Replace("&", "\n");
        m_obj = _obj;
        m_camera = vp_GlobalEventReturn<CameraRootController>.Send(EventName.GETCAMARE);
        m_camera.transform.LookAt(_obj.transform);
        PauseGameManager.Instance().PauseGame();
    }

    void Close()
    {
        if (m_obj != null)
        {
            vp_GlobalEvent<GameObject>.Send(EventName.INITIATE_WEAKSPOT, m_obj);
        }
        gameObject.SetActive(false);
        PauseGameManager.Instance().ResumeGame();
        AudioMusicManager.RecoverEffectByID("Boss_Helicopter_Propeller");
        GlobalData.m_weakSpotMove = true;

        TimerUtil.In(1f, () =>
        {
            vp_GlobalEvent.Send(EventName.MODE_DESCRIBE);
        });
    }
}

/*
 * Counts consecutive enemy kills as a combo, driven by the ENEMYDEAD_SHOW event. Each kill raises
 * the count, tracks a separate run of head kills, restarts a 15-second timer and passes the
 * enriched kill on as ENEMYDEAD_SHOW2. FixedUpdate drains the timer into a fill bar. When it runs
 * out, the counts reset and the combo UI goes fully transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommboStatus : MonoBehaviour {
    private bool m_isCommboTimeStart;
    private float m_maxCommboTime;
    private float m_commboTime;
    private int m_headCount;
    private int m_commboCount;
    private Text m_commboText;
    private Image m_commboProgress;
    private Image m_image;
    private ParticleSystem ef_kill_guanxiao;
    private Animator m_animator;

    public float m_audioRandom = 0.5f;
    private string[] m_commbos = new string[] { "combo_1", "combo_2", "combo_4", "combo_5" };

    void Awake()
    {
        vp_GlobalEvent<EnemyModel, int>.Register(EventName.ENEMYDEAD_SHOW, commboShow);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<EnemyModel, int>.Unregister(EventName.ENEMYDEAD_SHOW, commboShow);
    }
    // Use this for initialization
    void Start () {
        m_isCommboTimeStart = false;
        // Combo window in seconds; each kill refills the timer to this value.
        m_maxCommboTime = 15f;
        m_commboTime = m_maxCommboTime;
        m_commboCount = 0;
        m_headCount = 0;
        m_animator = GetComponent<Animator>();
        m_image = GetComponent<Image>();
        m_commboText = GameObject.Find("comboText").GetComponent<Text>();
        m_commboProgress = GameObject.Find("commboProgress").GetComponent<Image>();
        ef_kill_guanxiao = transform.Find("commboProgress/ef_kill_guangxiao").particleSystem;
    }
	
	void FixedUpdate () {
        if (m_isCommboTimeStart)
        {
            showCommboProgress();
        }
    }

    private void commboShow(EnemyModel model, int head)
    {
        // The first kill makes the count 1. A head kill (head == 1) extends the head run, and any
        // other kill resets it to 0.
        if (m_commboTime > 0f)
        {
            m_commboCount++;
            if (head == 1)
            {
                m_headCount++;
            }
            else
            {
                m_headCount = 0;
            }
        }
        m_commboTime = m_maxCommboTime;
        m_isCommboTimeStart = true;

        if (m_commboCount > 0)
        {
            GameStatistics.setMaxCommboCount(m_commboCount);
            showCommboCount(m_commboCount);
            // Head kills take priority in the forwarded count. For example, head, head, body gives
            // combo counts 1, 2, 3 and head runs 1, 2, 0, so the values sent are 1, 2, 3.
            int count = m_commboCount;
            if (m_headCount > 0)
            {
                count = m_headCount;
            }
            vp_GlobalEvent<EnemyModel, int, int>.Send(EventName.ENEMYDEAD_SHOW2, model, head, count);
        }
    }

    private void showCommboProgress()
    {
        // Called from FixedUpdate, where Time.deltaTime is the fixed step. With 7.5 s left the bar
        // fill is 7.5 / 15 = 0.5.
        m_commboTime -= Time.deltaTime;
        m_commboProgress.fillAmount = m_commboTime / m_maxCommboTime;
        if (m_commboTime <= 0)
        {
            m_isCommboTimeStart = false;
            disableCommboCount();
            m_commboProgress.color = new Color(1f, 1f, 1f, 0f);
        }
    }

    void showCommboCount(int commboCount)
    {
        // When the object is inactive, nothing is shown and ResetAni is not scheduled.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        switch (commboCount)
        {
            case 1:
                break;
            default:
                // From the second kill onward, there is a m_audioRandom chance to play one of the
                // four clips; the integer Range excludes its upper bound, so the index is 0..3.
                float random = UnityEngine.Random.Range(0f, 1f);
                if (random < m_audioRandom && m_commbos.Length > 1)
                {
                    int index = UnityEngine.Random.Range(0, m_commbos.Length);
                    AudioMusicManager.PlayEffectByID(m_commbos[index], audio, 0.25f, false, false);
                }
                break;
        }   
        m_image.color = new Color(1f, 1f, 1f, 1f);
        m_commboProgress.color = new Color(1f, 1f, 1f, 1f);
        m_commboText.color = new Color(1f, 1f, 1f, 1f);
        m_commboText.text = commboCount.ToString();
        m_animator.enabled = true;
        m_animator.SetBool("combo", true);
        ef_kill_guanxiao.Play();
        // Hands ResetAni to TimerUtil.In with a 2-second argument.
        TimerUtil.In(2f, ResetAni);

    }

    private void ResetAni()
    {
        // The combo flag is skipped if the object is inactive or if disableCommboCount has already
        // turned the animator off.
        if (gameObject.activeInHierarchy && m_animator.enabled)
        {
            m_animator.SetBool("combo", false);
        }
    }

    /// <summary>
    /// Also refills the timer, so the next kill starts a new combo at 1.
    /// </summary>
    private void disableCommboCount()
    {
        m_headCount = 0;
        m_commboCount = 0;
        m_commboTime = m_maxCommboTime;
        m_commboText.color = new Color(1f, 1f, 1f, 0f);
        m_image.color = new Color(1f, 1f, 1f, 0f);
        m_commboProgress.color = new Color(1f, 1f, 1f, 0f);
        m_animator.enabled = false;
    }
}

/*
 * Shows the player's fight capital in a text label and, when a FIGHTNUMCHANGE event arrives,
 * counts the shown value toward the new total in steps instead of jumping to it. Start shows the
 * value at startup. The event handler records the target, shows an up or down arrow sprite and
 * starts a repeating tick. Each tick moves the shown number closer and hides the arrow once the
 * two match.
 */
using UnityEngine;
using UnityEngine.UI;

public class FightCapitalManager : MonoBehaviour
{
    private int m_newFightNum;
    private int m_curFightNum;
    private Text m_valueNum;
    private GameObject m_fightStatus;
    public Sprite m_addPic;
    public Sprite m_minPic;

    void Awake()
    {
        m_valueNum = transform.Find("valueNum").GetComponent<Text>();
        m_fightStatus = transform.Find("fightStatus").gameObject;
    }

    void OnEnable()
    {
        vp_GlobalEvent.Register(EventName.FIGHTNUMCHANGE, ChangeFightVisible);
    }

    void Start()
    {
        RefreshFightVisible();
    }

    /// <summary>
    /// The listener is removed on disable and registered again in OnEnable, so after re-enabling this
    /// object keeps getting changes.
    /// </summary>
    void OnDisable()
    {
        vp_GlobalEvent.Unregister(EventName.FIGHTNUMCHANGE, ChangeFightVisible);
    }

    void RefreshFightVisible()
    {
        m_curFightNum = PVP_PublicMethod.GetFightCapital();
        m_valueNum.text = m_curFightNum.ToString();
    }

    /// <summary>
    /// If a tick is already running, only the target changes, so the running count simply heads
    /// toward the newest value.
    /// </summary>
    void ChangeFightVisible()
    {
        m_newFightNum = PVP_PublicMethod.GetFightCapital();
        
        if (m_curFightNum != m_newFightNum)
        {
            if (m_curFightNum > m_newFightNum)
            {
                m_fightStatus.GetComponent<Image>().sprite = m_minPic;
                m_fightStatus.SetActive(true);
            }
            else if (m_curFightNum < m_newFightNum)
            {
                m_fightStatus.GetComponent<Image>().sprite = m_addPic;
                m_fightStatus.SetActive(true);
            }
			if(!IsInvoking("UpdateFightNum"))
            	InvokeRepeating("UpdateFightNum", 0.01f, 0.05f);
        }
    }

    void UpdateFightNum()
    {
        if (m_curFightNum != m_newFightNum)
        {
            int temp;

            // Step size shrinks with the remaining gap, so it never overshoots. From 1000 to 1234,
            // the gap of 234 gives steps of 50 up to 1150. The gap of 84 then gives steps of 5 up
            // to 1225, and the last nine are steps of 1.
            if (Mathf.Abs((m_newFightNum - m_curFightNum)) > 10000)
            {
                temp = 5000;
            }
            else if (Mathf.Abs((m_newFightNum - m_curFightNum)) > 1000)
            {
                temp = 500;
            }
            else if (Mathf.Abs((m_newFightNum - m_curFightNum)) > 100)
            {
                temp = 50;
            }
            else if (Mathf.Abs((m_newFightNum - m_curFightNum)) > 10)
            {
                temp = 5;
            }
            else
            {
                temp = 1;
            }
            if (m_curFightNum < m_newFightNum)
            {
                m_curFightNum += temp;
            }
            else
            {
                m_curFightNum -= temp;
            }
            m_valueNum.text = m_curFightNum.ToString();
        }
        else
        {
            CancelInvoke("UpdateFightNum");
            m_fightStatus.SetActive(false);
        }

        
    }
}

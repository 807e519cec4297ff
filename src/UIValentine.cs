using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Valentine sign-in panel ("PreLoadUI/valentine_ui"), driven by ValentineMgr: one slot per
/// day with the reward's picture and name and a "got" mark, the yellow get button (today is
/// still open) or the gray one (today is claimed), and a close button. OnUIDestroy tells the
/// manager the panel is gone.
/// </summary>
public class UIValentine : MonoBehaviour
{
    public enum EN_VALENTINEDAY
    {
        e_Day1 = 0,
        e_Day2,
        e_Day3,
        e_Day4,
        e_Day5,
        e_Day6,
        e_Day7,
        e_Max,
    }

    public Button btnGetAwardYellow;
    public Button btnGetAwardGray;
    public event Action OnUIDestroy;

    private Image[] m_icons;
    private Text[] m_names;
    private GameObject[] m_gotMarks;

    void Awake()
    {
        Transform trans = transform;
        btnGetAwardYellow = trans.Find("Board/btnGetAwardYellow").GetComponent<Button>();
        btnGetAwardGray = trans.Find("Board/btnGetAwardGray").GetComponent<Button>();
        trans.Find("Board/btnClose").GetComponent<Button>().onClick.AddListener(Close);

        int count = (int)EN_VALENTINEDAY.e_Max;
        m_icons = new Image[count];
        m_names = new Text[count];
        m_gotMarks = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            Transform day = trans.Find("Board/Days/day" + (i + 1));
            m_icons[i] = day.Find("icon").GetComponent<Image>();
            m_names[i] = day.Find("name").GetComponent<Text>();
            m_gotMarks[i] = day.Find("got").gameObject;
            m_gotMarks[i].SetActive(false);
        }
    }

    public int GetItemCount()
    {
        return m_icons.Length;
    }

    public void SetAwardByDay(EN_VALENTINEDAY day, string picName, string rewardName)
    {
        int i = (int)day;
        m_icons[i].sprite = IconManager.Instance.GetSpriteByImgName(picName);
        m_names[i].text = rewardName;
    }

    public void SetAwardState(EN_VALENTINEDAY day, bool isGot)
    {
        m_gotMarks[(int)day].SetActive(isGot);
    }

    private void Close()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        if (OnUIDestroy != null)
        {
            OnUIDestroy();
        }
    }
}
